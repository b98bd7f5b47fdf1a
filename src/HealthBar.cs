using UnityEngine;

/// <summary>
/// Life gauge of width by height inside a dark frame border wide, centred on the node; the bar
/// fills from the left to percentage (0 to 1) of the width.
/// </summary>
public class HealthBar : FContainer
{
    protected FSprite _bar;
    protected FSprite _bg;
    protected float _percentage = 1f;
    protected float _width;

    public HealthBar(float height, float border, float width)
    {
        _width = width;

        _bg = new FSprite("Futile_White");
        _bg.color = new Color(0f, 0f, 0f, 0.5f);
        _bg.scaleX = (width + 2 * border) / _bg.textureRect.width;
        _bg.scaleY = (height + 2 * border) / _bg.textureRect.height;
        AddChild(_bg);

        _bar = new FSprite("Futile_White");
        _bar.color = new Color(0.2f, 0.9f, 0.2f);
        _bar.scaleY = height / _bar.textureRect.height;
        AddChild(_bar);

        percentage = 1f;
    }

    public float percentage
    {
        get { return _percentage; }
        set
        {
            _percentage = value;
            _bar.scaleX = _width * _percentage / _bar.textureRect.width;
            _bar.x = -_width * 0.5f + _width * _percentage * 0.5f;
        }
    }
}
