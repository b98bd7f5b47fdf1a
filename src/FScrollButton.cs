using UnityEngine;

/// <summary>
/// A button inside an FScrollContainer's content: once the finger has moved more than
/// expansionAmount from where it pressed, the press is let go and the rest of the drag goes to the
/// scroll container, which scrolls.
/// </summary>
public class FScrollButton : FButton
{
    protected FScrollContainer _passTo;
    protected Vector2 _touchStart;

    public FScrollButton(string upElementName, string downElementName, string overElementName, string clickSoundName) : base(upElementName, downElementName, overElementName, clickSoundName)
    {
    }

    public override bool HandleSingleTouchBegan(FTouch touch)
    {
        _passTo = null;
        _touchStart = touch.position;
        return base.HandleSingleTouchBegan(touch);
    }

    public override void HandleSingleTouchCanceled(FTouch touch)
    {
        if (_passTo != null)
        {
            _passTo.HandleSingleTouchCanceled(touch);
        }
        else
        {
            base.HandleSingleTouchCanceled(touch);
        }
    }

    public override void HandleSingleTouchEnded(FTouch touch)
    {
        if (_passTo != null)
        {
            _passTo.HandleSingleTouchEnded(touch);
        }
        else
        {
            base.HandleSingleTouchEnded(touch);
        }
    }

    public override void HandleSingleTouchMoved(FTouch touch)
    {
        if (_passTo != null)
        {
            _passTo.HandleSingleTouchMoved(touch);
            return;
        }
        if (_isTouchDown && (touch.position - _touchStart).magnitude > expansionAmount)
        {
            for (FNode node = container; node != null; node = node.container)
            {
                FScrollContainer scroll = node as FScrollContainer;
                if (scroll != null && scroll.HandleSingleTouchBegan(touch))
                {
                    _passTo = scroll;
                    base.HandleSingleTouchCanceled(touch);
                    return;
                }
            }
        }
        base.HandleSingleTouchMoved(touch);
    }
}
