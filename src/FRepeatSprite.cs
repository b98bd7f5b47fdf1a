using UnityEngine;

/// <summary>
/// Sprite of any width and height filled with its element repeated, scrolled sideways by scrollX
/// points. Drawing the repeats is the renderer's; the sprite keeps its size and scroll.
/// </summary>
public class FRepeatSprite : FSprite
{
    protected float _height;
    protected float _width;

    public float scrollX;

    public FRepeatSprite(string elementName, float width, float height) : base(elementName)
    {
        _width = width;
        _height = height;
    }

    public float height
    {
        get { return _height; }
        set { _height = value; }
    }

    public float width
    {
        get { return _width; }
        set { _width = value; }
    }

    public override Rect textureRect
    {
        get { return new Rect(-_anchorX * _width, -_anchorY * _height, _width, _height); }
    }
}
