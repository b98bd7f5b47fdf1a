using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ribbon through the last positions pushed (one a frame), at most segmentsCount segments long.
/// Along it, from its oldest end (0) to its newest (1), its width and colour follow the given
/// functions. The ribbon mesh is the renderer's; the streak keeps its positions.
/// </summary>
public class FMotionStreakSprite : FSprite
{
    protected Func<float, Color> _colorFunction;
    protected List<Vector2> _positions = new List<Vector2>();
    protected int _segmentsCount;
    protected Func<float, float> _widthFunction;

    public FMotionStreakSprite(string elementName, int segmentsCount, Func<float, float> widthFunction, Func<float, Color> colorFunction) : base(elementName)
    {
        _segmentsCount = segmentsCount;
        _widthFunction = widthFunction;
        _colorFunction = colorFunction;
    }

    /// <summary>
    /// The oldest position is dropped once the ribbon is full.
    /// </summary>
    public void PushPosition(Vector2 position)
    {
        _positions.Add(position);
        if (_positions.Count > _segmentsCount + 1)
        {
            _positions.RemoveAt(0);
        }
    }
}
