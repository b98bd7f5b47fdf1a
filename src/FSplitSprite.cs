using UnityEngine;

/// <summary>
/// Sprite cut across at splitRatio of its height (0 at the bottom, 1 at the top): the part below
/// the cut shows in the bottom colour and alpha, the part above in the top ones, like a gauge.
/// </summary>
public class FSplitSprite : FBicolorSprite
{
    protected float _splitRatio;

    public FSplitSprite(string elementName) : base(elementName)
    {
    }

    public float splitRatio
    {
        get { return _splitRatio; }
        set { _splitRatio = value; }
    }
}
