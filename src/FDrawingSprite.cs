using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lines drawn with a pen, as in Flash: MoveTo starts a line, LineTo extends it, Loop closes it
/// back to its start and Flush ends it. Each line keeps the pen as it was at its MoveTo: thickness,
/// colour, joint style and the borders pushed on its top and bottom sides (innermost first). The
/// renderer stand-in draws no strokes; the lines are kept as they were drawn.
/// </summary>
public class FDrawingSprite : FSprite
{
    protected class Border
    {
        public float thickness;
        public Color color;
        public bool antialiased;
    }

    protected class Line
    {
        public List<Vector2> points = new List<Vector2>();
        public bool closed;
        public float thickness;
        public Color color;
        public FTDrawingJointStyle jointStyle;
        public List<Border> topBorders;
        public List<Border> bottomBorders;
    }

    protected List<Border> _bottomBorders = new List<Border>();
    protected Line _currentLine;
    protected FTDrawingJointStyle _jointStyle;
    protected List<Line> _lines = new List<Line>();
    protected Color _lineColor = Color.white;
    protected float _lineThickness = 1f;
    protected List<Border> _topBorders = new List<Border>();

    public FDrawingSprite(string elementName) : base(elementName)
    {
    }

    public void Flush()
    {
        _currentLine = null;
    }

    /// <summary>
    /// A line not started with MoveTo starts at the origin.
    /// </summary>
    public void LineTo(float x, float y)
    {
        if (_currentLine == null)
        {
            MoveTo(0f, 0f);
        }
        _currentLine.points.Add(new Vector2(x, y));
    }

    public void Loop()
    {
        if (_currentLine != null)
        {
            _currentLine.closed = true;
            _currentLine = null;
        }
    }

    public void MoveTo(float x, float y)
    {
        _currentLine = new Line
        {
            thickness = _lineThickness,
            color = _lineColor,
            jointStyle = _jointStyle,
            topBorders = new List<Border>(_topBorders),
            bottomBorders = new List<Border>(_bottomBorders)
        };
        _currentLine.points.Add(new Vector2(x, y));
        _lines.Add(_currentLine);
    }

    public void PushBorder(float thickness, Color color)
    {
        PushTopBorder(thickness, color, false);
        PushBottomBorder(thickness, color, false);
    }

    public void PushBottomBorder(float thickness, Color color, bool antialiased)
    {
        _bottomBorders.Add(new Border { thickness = thickness, color = color, antialiased = antialiased });
    }

    public void PushTopBorder(float thickness, Color color, bool antialiased = false)
    {
        _topBorders.Add(new Border { thickness = thickness, color = color, antialiased = antialiased });
    }

    public void SetLineColor(Color color)
    {
        _lineColor = color;
    }

    public void SetLineJointStyle(FTDrawingJointStyle jointStyle)
    {
        _jointStyle = jointStyle;
    }

    public void SetLineThickness(float thickness)
    {
        _lineThickness = thickness;
    }
}
