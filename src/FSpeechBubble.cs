using System;
using UnityEngine;

/// <summary>
/// Box of width by height centred on the node, with a shadow under it and a pointer of
/// pointerLength from its side toward a point of its own space (no pointer when the length is 0 or
/// the point is inside the box). Content added to it is drawn over the box. The node follower set
/// on it is stopped when the bubble leaves the stage.
/// </summary>
public class FSpeechBubble : FContainer
{
    protected FSprite _background;
    protected Color _backgroundColor = Color.white;
    protected FDrawingSprite _border;
    protected float _height;
    protected FNodeFollower _nodeFollower;
    protected float _pointerBase;
    protected FSprite _shadow;
    protected Action<FDrawingSprite> _styleBorderAction;
    protected float _width;

    public FSpeechBubble(Action<FDrawingSprite> styleBorderAction = null, float pointerBase = 10f)
    {
        _styleBorderAction = styleBorderAction;
        _pointerBase = pointerBase;

        _shadow = new FSprite("Futile_White");
        _shadow.color = Color.black;
        AddChild(_shadow);

        _background = new FSprite("Futile_White");
        AddChild(_background);
    }

    public Color backgroundColor
    {
        get { return _backgroundColor; }
        set
        {
            _backgroundColor = value;
            _background.color = value;
        }
    }

    public float height
    {
        get { return _height; }
    }

    public FNodeFollower nodeFollower
    {
        get { return _nodeFollower; }
        set { _nodeFollower = value; }
    }

    public FSprite shadow
    {
        get { return _shadow; }
    }

    public float width
    {
        get { return _width; }
    }

    public override void HandleRemovedFromStage()
    {
        if (_nodeFollower != null)
        {
            _nodeFollower.Stop();
            _nodeFollower = null;
        }

        base.HandleRemovedFromStage();
    }

    public void SetSizeAndPointer(float width, float height, Vector2 pointTo, float pointerLength)
    {
        _width = width;
        _height = height;

        Rect rect = _background.textureRect;
        _background.scaleX = width / rect.width;
        _background.scaleY = height / rect.height;
        _shadow.scaleX = _background.scaleX;
        _shadow.scaleY = _background.scaleY;

        if (_border != null)
        {
            _border.RemoveFromContainer();
        }
        _border = new FDrawingSprite("Futile_White");
        if (_styleBorderAction != null)
        {
            _styleBorderAction(_border);
        }

        // The outline goes round the box from the top-left corner, down the left side first, and
        // takes the pointer in on the side it leaves from.
        float hw = width * 0.5f;
        float hh = height * 0.5f;
        Vector2[] corners = { new Vector2(-hw, hh), new Vector2(-hw, -hh), new Vector2(hw, -hh), new Vector2(hw, hh) };
        int pointerSide = -1;
        Vector2 pointerCenter = Vector2.zero;
        Vector2 tip = Vector2.zero;

        if (pointerLength > 0 && (Mathf.Abs(pointTo.x) > hw || Mathf.Abs(pointTo.y) > hh))
        {
            // Where the line from the centre to the point leaves the box.
            float t = Mathf.Min(pointTo.x != 0 ? hw / Mathf.Abs(pointTo.x) : float.MaxValue, pointTo.y != 0 ? hh / Mathf.Abs(pointTo.y) : float.MaxValue);
            Vector2 exit = pointTo * t;
            bool onSide = Mathf.Abs(exit.x) >= hw - 0.001f;
            pointerSide = onSide ? (exit.x < 0 ? 0 : 2) : (exit.y < 0 ? 1 : 3);
            float halfBase = _pointerBase * 0.5f;
            pointerCenter = onSide ? new Vector2(exit.x, Mathf.Max(-hh + halfBase, Mathf.Min(hh - halfBase, exit.y)))
                : new Vector2(Mathf.Max(-hw + halfBase, Mathf.Min(hw - halfBase, exit.x)), exit.y);
            Vector2 toPoint = pointTo - pointerCenter;
            tip = pointerCenter + toPoint.normalized * Mathf.Min(pointerLength, toPoint.magnitude);
        }

        _border.MoveTo(corners[0].x, corners[0].y);
        for (int i = 0; i < 4; i++)
        {
            Vector2 from = corners[i];
            Vector2 to = corners[(i + 1) % 4];
            if (i == pointerSide)
            {
                Vector2 along = (to - from).normalized * (_pointerBase * 0.5f);
                _border.LineTo(pointerCenter.x - along.x, pointerCenter.y - along.y);
                _border.LineTo(tip.x, tip.y);
                _border.LineTo(pointerCenter.x + along.x, pointerCenter.y + along.y);
            }
            if (i < 3)
            {
                _border.LineTo(to.x, to.y);
            }
        }
        _border.Loop();
        AddChildAtIndex(_border, 2);
    }
}
