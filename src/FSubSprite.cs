using UnityEngine;

/// <summary>
/// Sprite showing only a part of its element: subRect is given in fractions of the element (0 to
/// 1), from its bottom-left corner, and the sprite's size is that part's size.
/// </summary>
public class FSubSprite : FSprite
{
    protected Rect _subRect;

    public FSubSprite(string elementName, Rect subRect) : base(elementName)
    {
        _subRect = subRect;
    }

    public override Rect textureRect
    {
        get
        {
            Rect rect = base.textureRect;
            float width = rect.width * _subRect.width;
            float height = rect.height * _subRect.height;
            return new Rect(-_anchorX * width, -_anchorY * height, width, height);
        }
    }
}
