using UnityEngine;

/// <summary>
/// Sized container laid out lazily: SetNeedLayout marks it, and Layout runs once, at the next
/// update while it is on the stage, or as soon as it is added to the stage. A Layout that returns
/// true (its size changed) marks the layout container holding it in turn.
/// </summary>
public class FLayoutContainer : FSizedContainer
{
    protected LayoutNeedType _layoutNeed = LayoutNeedType.NO;
    protected bool _layoutScheduled;
    protected float _sideMargin = 10f;

    public FLayoutContainer()
    {
    }

    protected void DoLayout()
    {
        UnscheduleLayout();
        bool animated = (_layoutNeed == LayoutNeedType.ANIMATED);
        _layoutNeed = LayoutNeedType.NO;

        if (Layout())
        {
            FLayoutContainer layoutContainer = container as FLayoutContainer;
            if (layoutContainer != null)
            {
                layoutContainer.SetNeedLayout(animated);
            }
        }
    }

    public override void HandleAddedToStage()
    {
        base.HandleAddedToStage();

        if (_layoutNeed != LayoutNeedType.NO)
        {
            DoLayout();
        }
    }

    public override void HandleRemovedFromStage()
    {
        UnscheduleLayout();
        base.HandleRemovedFromStage();
    }

    /// <summary>
    /// Places the children for the current size; returns true when the size changed.
    /// </summary>
    public virtual bool Layout()
    {
        return false;
    }

    /// <summary>
    /// An animated need is kept until the layout runs, whatever is asked after it.
    /// </summary>
    public void SetNeedLayout(bool animated)
    {
        if (_layoutNeed != LayoutNeedType.ANIMATED)
        {
            _layoutNeed = animated ? LayoutNeedType.ANIMATED : LayoutNeedType.YES;
        }

        if (_isOnStage && !_layoutScheduled)
        {
            _layoutScheduled = true;
            Futile.instance.SignalUpdate += DoLayout;
        }
    }

    protected void UnscheduleLayout()
    {
        if (_layoutScheduled)
        {
            _layoutScheduled = false;
            Futile.instance.SignalUpdate -= DoLayout;
        }
    }
}
