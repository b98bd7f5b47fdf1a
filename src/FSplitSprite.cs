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

    /// <summary>
    /// Kept within 0 and 1.
    /// </summary>
    public float splitRatio
    {
        get { return _splitRatio; }
        set { _splitRatio = Mathf.Max(0f, Mathf.Min(1f, value)); }
    }
}
