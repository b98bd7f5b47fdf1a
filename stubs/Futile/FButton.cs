// Stands in for Futile's FButton (outside code), written from its callers and from the in-tree
// subclasses FEmptyButton and FPageGameButton. Only the drawing is not rebuilt.
using UnityEngine;

/// <summary>
/// A sprite that takes single touches inside its hit rect (the sprite's textureRect unless one is
/// set): a touch that begins inside presses it, one that ends inside the rect grown by
/// expansionAmount releases it, and one that moves out of that rect lets it go.
/// </summary>
public class FButton : FContainer, FSingleTouchableInterface
{
    public delegate void ButtonSignalDelegate(FButton button);

    public event ButtonSignalDelegate SignalPress;
    public event ButtonSignalDelegate SignalRelease;
    public event ButtonSignalDelegate SignalReleaseOutside;

    protected FAtlasElement _upElement;
    protected FAtlasElement _downElement;
    protected FAtlasElement _overElement;
    protected FSprite _sprite;
    protected string _clickSoundName;
    protected bool _isEnabled = true;
    protected bool _isTouchDown;
    protected bool _supportsOver;
    protected bool _shouldUseCustomColors;
    protected Color _upColor = Color.white;
    protected Color _downColor = Color.white;
    protected Color _overColor = Color.white;
    protected bool _shouldUseCustomHitRect;
    protected Rect _hitRect;
    protected FDelayedCallback _longPressCallback;

    public float expansionAmount = 10f;

    /// <summary>
    /// A disabled button refuses the touches it would take instead of absorbing them.
    /// </summary>
    public bool letTouchesIfNotEnabled;

    public FButton(string upElementName, string downElementName) : this(upElementName, downElementName, null, null)
    {
    }

    public FButton(string upElementName, string downElementName, string overElementName, string clickSoundName)
    {
        _clickSoundName = clickSoundName;
        _sprite = new FSprite(upElementName);
        AddChild(_sprite);
        SetElements(upElementName, downElementName, overElementName);
        EnableSingleTouch();
    }

    public FSprite sprite
    {
        get { return _sprite; }
    }

    public Rect hitRect
    {
        get { return _shouldUseCustomHitRect ? _hitRect : _sprite.textureRect; }
        set
        {
            _hitRect = value;
            _shouldUseCustomHitRect = true;
        }
    }

    public virtual bool isEnabled
    {
        get { return _isEnabled; }
        set { _isEnabled = value; }
    }

    public float anchorX
    {
        get { return _sprite.anchorX; }
        set { _sprite.anchorX = value; }
    }

    public float anchorY
    {
        get { return _sprite.anchorY; }
        set { _sprite.anchorY = value; }
    }

    /// <summary>
    /// The sprite shows up then, down while pressed. The over colour is the up colour.
    /// </summary>
    public void SetColors(Color upColor, Color downColor)
    {
        _shouldUseCustomColors = true;
        _upColor = upColor;
        _downColor = downColor;
        _overColor = upColor;
        _sprite.color = _isTouchDown ? _downColor : _upColor;
    }

    /// <summary>
    /// A null over element means the button has no over state.
    /// </summary>
    public void SetElements(string upElementName, string downElementName, string overElementName)
    {
        _upElement = Futile.atlasManager.GetElementWithName(upElementName);
        _downElement = Futile.atlasManager.GetElementWithName(downElementName);
        _supportsOver = overElementName != null;
        _overElement = _supportsOver ? Futile.atlasManager.GetElementWithName(overElementName) : null;
        _sprite.element = _isTouchDown ? _downElement : _upElement;
    }

    /// <summary>
    /// Hook for subclasses that start _longPressCallback.
    /// </summary>
    protected virtual void HandleLongPressEnd()
    {
    }

    public virtual bool HandleSingleTouchBegan(FTouch touch)
    {
        _isTouchDown = false;

        if (!IsAncestryVisible())
        {
            return false;
        }

        if (!_shouldUseCustomHitRect)
        {
            _hitRect = _sprite.textureRect;
        }

        if (!_hitRect.Contains(GetLocalTouchPosition(touch)))
        {
            return false;
        }

        if (!_isEnabled)
        {
            return !letTouchesIfNotEnabled;
        }

        ShowDown();

        if (_clickSoundName != null)
        {
            FSoundManager.PlaySound(_clickSoundName);
        }

        if (SignalPress != null)
        {
            SignalPress(this);
        }

        _isTouchDown = true;
        return true;
    }

    public virtual void HandleSingleTouchMoved(FTouch touch)
    {
        if (_isTouchDown)
        {
            if (_hitRect.CloneWithExpansion(expansionAmount).Contains(GetLocalTouchPosition(touch)))
            {
                ShowDown();
            }
            else
            {
                ShowUp();
                _isTouchDown = false;
            }
        }
    }

    public virtual void HandleSingleTouchEnded(FTouch touch)
    {
        if (!_isTouchDown)
        {
            return;
        }

        _isTouchDown = false;
        ShowUp();

        Vector2 localTouchPosition = GetLocalTouchPosition(touch);
        if (_hitRect.CloneWithExpansion(expansionAmount).Contains(localTouchPosition))
        {
            if (SignalRelease != null)
            {
                SignalRelease(this);
            }

            if (_supportsOver && _hitRect.Contains(localTouchPosition))
            {
                _sprite.element = _overElement;
                if (_shouldUseCustomColors)
                {
                    _sprite.color = _overColor;
                }
            }
        }
        else if (SignalReleaseOutside != null)
        {
            SignalReleaseOutside(this);
        }
    }

    public virtual void HandleSingleTouchCanceled(FTouch touch)
    {
        _isTouchDown = false;
        ShowUp();

        if (SignalReleaseOutside != null)
        {
            SignalReleaseOutside(this);
        }
    }

    private void ShowUp()
    {
        _sprite.element = _upElement;
        if (_shouldUseCustomColors)
        {
            _sprite.color = _upColor;
        }
    }

    private void ShowDown()
    {
        _sprite.element = _downElement;
        if (_shouldUseCustomColors)
        {
            _sprite.color = _downColor;
        }
    }
}
