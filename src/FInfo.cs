/*
 * Shows a banner along one screen edge: a tinted stretched button of the given thickness, with an
 * optional node centred on it. The banner starts invisible at alpha 0. Show fades it in.
 * Show(false) fades it out and hides it but keeps it in the tree. HideAndRemove fades it out and
 * removes it from its container. `_transitionTween` holds the only active fade and is destroyed
 * before a new one starts, so a stale completion cannot hide or remove a banner that was shown
 * again. ShowInfo is the usual entry point.
 */
using UnityEngine;
using System.Security.Cryptography.X509Certificates;

public class FInfo : FContainer
{
    protected FButton _bg;
    protected bool _bye;
    protected FNode _node;
    protected bool _removeOnTouch;
    protected FInfoPosition _side;
    protected float _thickness;
    protected GoTween _transitionTween;
    public float inDuration = 0.25f;
    public float outDuration = 0.2f;

    public FInfo(FInfoPosition side, float thickness, FNode node, Color bgColor, float bgAlpha, bool removeOnTouch = false)
    {
        _side = side;
        _removeOnTouch = removeOnTouch;
        _thickness = thickness;
        _bg = new FButton("Futile_White", "Futile_White");
        _bg.sprite.color = bgColor;
        _bg.sprite.alpha = bgAlpha;
        // When removal on touch is enabled, a press on the background removes the banner.
        if(_removeOnTouch) {
            _bg.SignalPress += HandleTouch;
        }
        AddChild(_bg);
        _node = node;
        if(_node != null) {
            // The node is detached from any earlier parent before it becomes this banner's child.
            if(_node.container != null) {
                _node.RemoveFromContainer();
            }
            AddChild(_node);
        }
        isVisible = false;
        alpha = 0f;
        Layout();
    }

    public Vector2 GetNodeGlobalPosition()
    {
        // Returns the background button's position, which Layout also gives the node.
        return _bg.GetPosition();
    }

    protected void HandleTouch(FButton button)
    {
        if(_removeOnTouch) {
            HideAndRemove();
        }
    }

    protected void HandleTransitionOutCompleted(AbstractGoTween tween)
    {
        alpha = 0;
        isVisible = false;
    }

    public void HideAndRemove()
    {
        // `_bye` makes repeated calls start only one removal fade. Show clears it again.
        if(!_bye) {
            _bye = true;
            if(_transitionTween != null) {
                _transitionTween.destroy();
            }
            GoTweenConfig lpConfig = new GoTweenConfig().floatProp("alpha", 0f, false).onComplete(FxHelper.Instance.RemoveFromContainer);
            _transitionTween = Go.to(this, outDuration, lpConfig);
        }
    }

    public void Layout()
    {
        switch(_side)
        {
                case FInfoPosition.Left:
                // Each side stretches the background across the full screen on one axis and
                // `_thickness` on the other, then moves it to the edge. For example, Left with
                // thickness 100 on a 1024-wide screen gives centre x = -512 + 50 = -462.
                _bg.scaleX = _thickness / _bg.hitRect.width;
                _bg.scaleY = Futile.screen.height / _bg.hitRect.height;
                _bg.x = -Futile.screen.halfWidth + _thickness * 0.5f;
                _bg.y = 0;
                break;
                case FInfoPosition.Right:
                _bg.scaleX = _thickness / _bg.hitRect.width;
                _bg.scaleY = Futile.screen.height / _bg.hitRect.height;
                _bg.x = Futile.screen.halfWidth - _thickness * 0.5f;
                _bg.y = 0;
                break;
                case FInfoPosition.Top:
                _bg.scaleY = _thickness / _bg.hitRect.height;
                _bg.scaleX = Futile.screen.width / _bg.hitRect.width;
                _bg.y = Futile.screen.halfHeight - _thickness * 0.5f;
                _bg.x = 0;
                break;
                case FInfoPosition.Bottom:
                _bg.scaleY = _thickness / _bg.hitRect.height;
                _bg.scaleX = Futile.screen.width / _bg.hitRect.width;
                _bg.y = -Futile.screen.halfHeight + _thickness * 0.5f;
                _bg.x = 0;
                break;
        }
        if(_node != null) {
            _node.x = _bg.x;
            _node.y = _bg.y;
        }
    }

    public void SetNode(FNode node)
    {
        // Passing the current node does nothing.
        if(node != _node) {
            FNode lpNode = _node;
            _node = node;
            if(_node != null) {
                if(_node.container != null) {
                    _node.RemoveFromContainer();
                }
                AddChild(_node);
            }
            // A node that has no predecessor is centred by Layout. A replacement node takes the
            // old node's position instead, and the old node is then detached.
            if(lpNode == null) {
                if(_node != null) {
                    Layout();
                }
            }
            else {
                if(_node != null) {
                    _node.x = lpNode.x;
                    _node.y = lpNode.y;
                }
                if(lpNode.container != null) {
                    lpNode.RemoveFromContainer();
                }
            }
        }
    }

    public void SetSidePositionAndThickness(FInfoPosition side, float thickness)
    {
        _side = side;
        _thickness = thickness;
        Layout();
    }

    public void Show()
    {
        Show(true);
    }

    public void Show(bool visible)
    {
        // Cancelling the previous fade also cancels a pending HideAndRemove, so showing again
        // keeps the banner in the tree.
        if(_transitionTween != null) {
            _transitionTween.destroy();
        }
        if(visible) {
            _bye = false;
            isVisible = true;
            GoTweenConfig lpConfig = new GoTweenConfig().floatProp("alpha", 1f, false);
            _transitionTween = Go.to(this, inDuration, lpConfig);
        }
        else {
            GoTweenConfig lpConfig = new GoTweenConfig().floatProp("alpha", 0f, false).onComplete(HandleTransitionOutCompleted);
            // The hide fade uses a fixed 0.15s rather than `outDuration`, and afterwards isVisible
            // is cleared.
            _transitionTween = Go.to(this, 0.15f, lpConfig);
        }
    }

    public static void ShowInfo(FInfo info, float duration)
    {
        Main.instance.popupsContainer.AddChild(info);
        // Show runs after a 0.01s delay, once the banner is in the container. A duration of zero
        // or less leaves it up until it is removed some other way.
        Futile.instance.StartDelayedCallback(info.Show, 0.01f);
        if(duration > 0) {
            Futile.instance.StartDelayedCallback(info.HideAndRemove, duration);
        }
    }
}
