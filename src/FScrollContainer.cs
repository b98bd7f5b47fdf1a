using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Window of width by height, centred on the node, onto a content of its own size laid out around
/// contentContainer's origin. The content moves so that the window never leaves it (a content
/// smaller than the window stays centred). A touch that begins in the window drags the content; on
/// release the content settles on the nearest magnet (a content position), if there is any.
/// Touches taken first by nodes inside the content, such as buttons, do not drag it.
/// </summary>
public class FScrollContainer : FContainer, FSingleTouchableInterface
{
    protected FContainer _contentContainer;
    protected float _contentHeight;
    protected float _contentWidth;
    protected float _height;
    protected bool _isDragging;
    protected Vector2 _lastTouchPosition;
    protected GoTween _moveTween;
    protected float _width;

    public List<Vector2> magnets = new List<Vector2>();

    public FScrollContainer(float width, float height)
    {
        _contentContainer = new FContainer();
        AddChild(_contentContainer);
        SetSize(width, height);
        EnableSingleTouch();
    }

    public FContainer contentContainer
    {
        get { return _contentContainer; }
    }

    protected Vector2 ClampContentPosition(Vector2 position)
    {
        float limitX = Mathf.Max(0f, (_contentWidth - _width) * 0.5f);
        float limitY = Mathf.Max(0f, (_contentHeight - _height) * 0.5f);
        return new Vector2(Mathf.Max(-limitX, Mathf.Min(limitX, position.x)), Mathf.Max(-limitY, Mathf.Min(limitY, position.y)));
    }

    public bool HandleSingleTouchBegan(FTouch touch)
    {
        Vector2 position = GetLocalTouchPosition(touch);
        if (!IsAncestryVisible() || !new Rect(-_width * 0.5f, -_height * 0.5f, _width, _height).Contains(position))
        {
            return false;
        }

        StopMove();
        _isDragging = true;
        _lastTouchPosition = position;
        return true;
    }

    public void HandleSingleTouchCanceled(FTouch touch)
    {
        HandleSingleTouchEnded(touch);
    }

    /// <summary>
    /// Ends the drag on the nearest magnet.
    /// </summary>
    public void HandleSingleTouchEnded(FTouch touch)
    {
        if (!_isDragging)
        {
            return;
        }

        _isDragging = false;
        if (magnets.Count > 0)
        {
            Vector2 position = _contentContainer.GetPosition();
            Vector2 nearest = magnets[0];
            foreach (Vector2 magnet in magnets)
            {
                if ((magnet - position).sqrMagnitude < (nearest - position).sqrMagnitude)
                {
                    nearest = magnet;
                }
            }
            MoveContentTo(nearest, 0.3f);
        }
    }

    public void HandleSingleTouchMoved(FTouch touch)
    {
        if (_isDragging)
        {
            Vector2 position = GetLocalTouchPosition(touch);
            _contentContainer.SetPosition(ClampContentPosition(_contentContainer.GetPosition() + position - _lastTouchPosition));
            _lastTouchPosition = position;
        }
    }

    public void MoveContentBy(Vector2 delta, float duration)
    {
        MoveContentTo(_contentContainer.GetPosition() + delta, duration);
    }

    /// <summary>
    /// Moves at once for a duration of 0.
    /// </summary>
    protected void MoveContentTo(Vector2 position, float duration)
    {
        StopMove();
        position = ClampContentPosition(position);
        if (duration <= 0)
        {
            _contentContainer.SetPosition(position);
        }
        else
        {
            _moveTween = Go.to(_contentContainer, duration, new GoTweenConfig().floatProp("x", position.x).floatProp("y", position.y).setEaseType(GoEaseType.ExpoOut));
        }
    }

    /// <summary>
    /// Moves the content the least that brings the zone (in content space) inside the window.
    /// </summary>
    public void MoveToMakeContentZoneVisible(Rect zone, float duration)
    {
        Vector2 position = _contentContainer.GetPosition();
        if (zone.x + position.x < -_width * 0.5f)
        {
            position.x = -_width * 0.5f - zone.x;
        }
        else if (zone.x + zone.width + position.x > _width * 0.5f)
        {
            position.x = _width * 0.5f - zone.x - zone.width;
        }
        if (zone.y + position.y < -_height * 0.5f)
        {
            position.y = -_height * 0.5f - zone.y;
        }
        else if (zone.y + zone.height + position.y > _height * 0.5f)
        {
            position.y = _height * 0.5f - zone.y - zone.height;
        }
        MoveContentTo(position, duration);
    }

    public void SetContentSize(float width, float height)
    {
        _contentWidth = width;
        _contentHeight = height;
        _contentContainer.SetPosition(ClampContentPosition(_contentContainer.GetPosition()));
    }

    public void SetSize(float width, float height)
    {
        _width = width;
        _height = height;
        _contentContainer.SetPosition(ClampContentPosition(_contentContainer.GetPosition()));
    }

    protected void StopMove()
    {
        if (_moveTween != null)
        {
            _moveTween.destroy();
            _moveTween = null;
        }
    }
}
