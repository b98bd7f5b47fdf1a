using UnityEngine;

/// <summary>
/// An H-tree: a bar size long (a tenth as thick), horizontal or vertical, with at each end a
/// perpendicular FractalElement 1/sqrt(2) as long, depth levels down.
/// </summary>
public class FractalElement : FContainer
{
    protected FSprite _bar;
    protected FractalElement _end0;
    protected FractalElement _end1;

    public FractalElement(float size, bool horizontal, int depth)
    {
        _bar = new FSprite("Futile_White");
        _bar.scaleX = (horizontal ? size : size * 0.1f) / _bar.textureRect.width;
        _bar.scaleY = (horizontal ? size * 0.1f : size) / _bar.textureRect.height;
        AddChild(_bar);
        if (depth > 0)
        {
            Vector2 end = horizontal ? new Vector2(size * 0.5f, 0f) : new Vector2(0f, size * 0.5f);
            _end0 = new FractalElement(size * 0.7071f, !horizontal, depth - 1);
            _end0.SetPosition(end);
            AddChild(_end0);
            _end1 = new FractalElement(size * 0.7071f, !horizontal, depth - 1);
            _end1.SetPosition(-end);
            AddChild(_end1);
        }
    }

    public void SetColor(Color color)
    {
        _bar.color = color;
        if (_end0 != null)
        {
            _end0.SetColor(color);
            _end1.SetColor(color);
        }
    }
}
