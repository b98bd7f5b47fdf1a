// Stands in for Futile's FTouchManager (outside code), written from its callers in src/.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Turns Unity's touches into FTouches in stage points and hands them on. A touch that begins is
/// offered to the single-touch targets by descending touchPriority until one takes it; that one
/// then gets the finger's Moved (also for Stationary), Ended and Canceled. The multi-touch targets
/// get every frame's touches together.
/// </summary>
public class FTouchManager
{
    protected List<FSingleTouchableInterface> _singleTouchables = new List<FSingleTouchableInterface>();
    protected List<FMultiTouchableInterface> _multiTouchables = new List<FMultiTouchableInterface>();
    protected Dictionary<int, FSingleTouchableInterface> _touchTargetsByFinger = new Dictionary<int, FSingleTouchableInterface>();

    public void AddMultiTouchTarget(FMultiTouchableInterface target)
    {
        if (!_multiTouchables.Contains(target))
        {
            _multiTouchables.Add(target);
        }
    }

    public void RemoveMultiTouchTarget(FMultiTouchableInterface target)
    {
        _multiTouchables.Remove(target);
    }

    internal void AddSingleTouchTarget(FSingleTouchableInterface target)
    {
        if (!_singleTouchables.Contains(target))
        {
            _singleTouchables.Add(target);
        }
    }

    /// <summary>
    /// A target that leaves gets no more of the touches it had taken.
    /// </summary>
    internal void RemoveSingleTouchTarget(FSingleTouchableInterface target)
    {
        _singleTouchables.Remove(target);
        foreach (int fingerId in new List<int>(_touchTargetsByFinger.Keys))
        {
            if (_touchTargetsByFinger[fingerId] == target)
            {
                _touchTargetsByFinger.Remove(fingerId);
            }
        }
    }

    /// <summary>
    /// point = pixel / displayScale - origin * screen size in points.
    /// </summary>
    internal static FTouch ToFTouch(Touch touch)
    {
        FTouch fTouch = new FTouch();
        fTouch.fingerId = touch.fingerId;
        fTouch.position = new Vector2(
            touch.position.x / Futile.displayScale - Futile.screen.origin.x * Futile.screen.width,
            touch.position.y / Futile.displayScale - Futile.screen.origin.y * Futile.screen.height);
        fTouch.deltaPosition = touch.deltaPosition / Futile.displayScale;
        fTouch.deltaTime = touch.deltaTime;
        fTouch.tapCount = touch.tapCount;
        fTouch.phase = touch.phase;
        return fTouch;
    }

    internal void Update()
    {
        Touch[] touches = Input.touches;
        if (touches.Length == 0)
        {
            return;
        }
        FTouch[] fTouches = new FTouch[touches.Length];
        for (int i = 0; i < touches.Length; i++)
        {
            fTouches[i] = ToFTouch(touches[i]);
        }

        foreach (FTouch touch in fTouches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                OfferTouch(touch);
                continue;
            }
            FSingleTouchableInterface target;
            if (!_touchTargetsByFinger.TryGetValue(touch.fingerId, out target))
            {
                continue;
            }
            if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                target.HandleSingleTouchMoved(touch);
            }
            else
            {
                _touchTargetsByFinger.Remove(touch.fingerId);
                if (touch.phase == TouchPhase.Ended)
                {
                    target.HandleSingleTouchEnded(touch);
                }
                else
                {
                    target.HandleSingleTouchCanceled(touch);
                }
            }
        }

        foreach (FMultiTouchableInterface target in _multiTouchables.ToArray())
        {
            target.HandleMultiTouch(fTouches);
        }
    }

    protected void OfferTouch(FTouch touch)
    {
        Futile.stage.UpdateDepths();
        // A stable sort: among equal priorities the target added first is offered first.
        List<FSingleTouchableInterface> targets = _singleTouchables.OrderByDescending(target => target.touchPriority).ToList();
        foreach (FSingleTouchableInterface target in targets)
        {
            if (_singleTouchables.Contains(target) && target.HandleSingleTouchBegan(touch))
            {
                _touchTargetsByFinger[touch.fingerId] = target;
                return;
            }
        }
    }
}
