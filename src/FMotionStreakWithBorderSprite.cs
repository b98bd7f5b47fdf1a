using System;
using UnityEngine;

/// <summary>
/// Motion streak with a border along both of its edges, whose width and colour follow their own
/// functions of the position along the ribbon.
/// </summary>
public class FMotionStreakWithBorderSprite : FMotionStreakSprite
{
    protected Func<float, Color> _borderColorFunction;
    protected Func<float, float> _borderWidthFunction;

    public FMotionStreakWithBorderSprite(string elementName, int segmentsCount, Func<float, float> widthFunction, Func<float, Color> colorFunction, Func<float, float> borderWidthFunction, Func<float, Color> borderColorFunction) : base(elementName, segmentsCount, widthFunction, colorFunction)
    {
        _borderWidthFunction = borderWidthFunction;
        _borderColorFunction = borderColorFunction;
    }
}
