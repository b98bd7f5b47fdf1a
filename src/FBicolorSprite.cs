using UnityEngine;

/// <summary>
/// Sprite shaded from its bottom colour and alpha to its top colour and alpha. The gradient is the
/// renderer's; the sprite keeps the colours (tweened by name as topColor and bottomColor).
/// </summary>
public class FBicolorSprite : FSprite
{
    protected float _bottomAlpha = 1f;
    protected Color _bottomColor = Color.white;
    protected float _topAlpha = 1f;
    protected Color _topColor = Color.white;

    public FBicolorSprite(string elementName) : base(elementName)
    {
    }

    public FBicolorSprite(FAtlasElement element) : base(element)
    {
    }

    public virtual float bottomAlpha
    {
        get { return _bottomAlpha; }
        set { _bottomAlpha = value; }
    }

    public virtual Color bottomColor
    {
        get { return _bottomColor; }
        set { _bottomColor = value; }
    }

    public virtual float topAlpha
    {
        get { return _topAlpha; }
        set { _topAlpha = value; }
    }

    public virtual Color topColor
    {
        get { return _topColor; }
        set { _topColor = value; }
    }
}
