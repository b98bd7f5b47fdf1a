using UnityEngine;

/// <summary>
/// Split sprite cut from left to right: splitRatio of its width from the left shows in the bottom
/// colour and alpha, the rest in the top ones.
/// </summary>
public class FLeftToRightSplitSprite : FSplitSprite
{
    public FLeftToRightSplitSprite(string elementName) : base(elementName)
    {
    }
}
