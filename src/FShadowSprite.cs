using UnityEngine;

/// <summary>
/// Sprite with a dark copy of itself drawn under it at an offset; the copy always shows the
/// sprite's current element. The copy is the renderer's; the sprite keeps its offset and colour.
/// </summary>
public class FShadowSprite : FSprite
{
    protected Color _shadowColor = new Color(0f, 0f, 0f, 0.5f);
    protected float _shadowOffsetX;
    protected float _shadowOffsetY;

    public FShadowSprite(string elementName, float shadowOffsetX, float shadowOffsetY) : base(elementName)
    {
        _shadowOffsetX = shadowOffsetX;
        _shadowOffsetY = shadowOffsetY;
    }
}
