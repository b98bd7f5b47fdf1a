// Stands in for Futile's FSliceSprite (outside code), written from its callers in src/. Only the
// drawing (the nine slices) is not rebuilt.
using UnityEngine;

/// <summary>
/// A sprite stretched to any width and height, keeping its corners (the insets) unscaled.
/// </summary>
public class FSliceSprite : FSprite
{
    protected float _width;
    protected float _height;
    protected float _insetTop;
    protected float _insetRight;
    protected float _insetBottom;
    protected float _insetLeft;

    public FSliceSprite(string elementName, float width, float height, float insetTop, float insetRight, float insetBottom, float insetLeft) : base(elementName)
    {
        _width = width;
        _height = height;
        _insetTop = insetTop;
        _insetRight = insetRight;
        _insetBottom = insetBottom;
        _insetLeft = insetLeft;
    }

    public virtual float width
    {
        get { return _width; }
        set { _width = value; }
    }

    public virtual float height
    {
        get { return _height; }
        set { _height = value; }
    }

    public override Rect textureRect
    {
        get { return new Rect(-_anchorX * _width, -_anchorY * _height, _width, _height); }
    }
}
