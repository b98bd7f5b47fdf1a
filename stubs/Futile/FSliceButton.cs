// Stands in for Futile's FSliceButton (outside code) with the game's additions (labelA, AddLabelA,
// SetLabelColors, SetSizeOrScale), written from their callers in src/. Only the drawing is not
// rebuilt.
using UnityEngine;

/// <summary>
/// A button drawn with a slice sprite of any size; its hit rect is that size, centred. A touch that
/// begins inside presses it, one that ends inside releases it.
/// </summary>
public class FSliceButton : FContainer, FSingleTouchableInterface
{
    public delegate void FSliceButtonSignalDelegate(FSliceButton button);

    public event FSliceButtonSignalDelegate SignalRelease;

    protected const float Inset = 16f;

    protected FSliceSprite _sprite;
    protected FAtlasElement _upElement;
    protected FAtlasElement _downElement;
    protected Color _upColor;
    protected Color _downColor;
    protected string _clickSoundName;
    protected float _width;
    protected float _height;
    protected bool _isEnabled = true;
    protected bool _isTouchDown;
    protected FLabel _labelA;
    protected Color _labelUpColor;
    protected Color _labelDownColor;

    protected float _expansionAmount = 10f;

    public FSliceButton(float width, float height, string upElementName, string downElementName, Color upColor, Color downColor) : this(width, height, upElementName, downElementName, upColor, downColor, null)
    {
    }

    public FSliceButton(float width, float height, string upElementName, string downElementName, Color upColor, Color downColor, string clickSoundName)
    {
        _upElement = Futile.atlasManager.GetElementWithName(upElementName);
        _downElement = Futile.atlasManager.GetElementWithName(downElementName);
        _upColor = upColor;
        _downColor = downColor;
        _clickSoundName = clickSoundName;
        _sprite = new FSliceSprite(upElementName, width, height, Inset, Inset, Inset, Inset);
        _sprite.color = upColor;
        AddChild(_sprite);
        SetSizeOrScale(width, height);
        EnableSingleTouch();
    }

    public FSliceSprite sprite
    {
        get { return _sprite; }
    }

    public FLabel labelA
    {
        get { return _labelA; }
    }

    /// <summary>
    /// Setting a side resizes the button as SetSizeOrScale does.
    /// </summary>
    public float width
    {
        get { return _width; }
        set { SetSizeOrScale(value, _height); }
    }

    public float height
    {
        get { return _height; }
        set { SetSizeOrScale(_width, value); }
    }

    public virtual bool isEnabled
    {
        get { return _isEnabled; }
        set { _isEnabled = value; }
    }

    public void AddLabelA(string fontName, string text, FTextParams textParams, float offsetX, float offsetY, Color color)
    {
        _labelA = new FLabel(fontName, text, textParams);
        _labelA.x = offsetX;
        _labelA.y = offsetY;
        _labelA.color = color;
        _labelUpColor = color;
        _labelDownColor = color;
        AddChild(_labelA);
    }

    public void SetLabelColors(Color upColor, Color downColor)
    {
        _labelUpColor = upColor;
        _labelDownColor = downColor;
        _labelA.color = _isTouchDown ? downColor : upColor;
    }

    /// <summary>
    /// The button becomes w by h. The sprite keeps each side at least two insets long, keeping the
    /// aspect ratio, and is scaled down to that size.
    /// </summary>
    public void SetSizeOrScale(float w, float h)
    {
        _width = w;
        _height = h;
        float minSize = Inset * 2f;
        float spriteWidth = w;
        float spriteHeight = h;
        if (spriteWidth < minSize)
        {
            spriteWidth = minSize;
            spriteHeight = h * spriteWidth / w;
        }
        if (spriteHeight < minSize)
        {
            spriteHeight = minSize;
            spriteWidth = w * spriteHeight / h;
        }
        _sprite.width = spriteWidth;
        _sprite.height = spriteHeight;
        _sprite.scale = w / spriteWidth;
    }

    protected Rect GetHitRect()
    {
        return new Rect(-_width * 0.5f, -_height * 0.5f, _width, _height);
    }

    public virtual bool HandleSingleTouchBegan(FTouch touch)
    {
        _isTouchDown = false;
        if (!IsAncestryVisible() || !GetHitRect().Contains(GetLocalTouchPosition(touch)))
        {
            return false;
        }
        if (_isEnabled)
        {
            ShowState(true);
            if (_clickSoundName != null)
            {
                FSoundManager.PlaySound(_clickSoundName);
            }
            _isTouchDown = true;
        }
        return true;
    }

    public virtual void HandleSingleTouchMoved(FTouch touch)
    {
        if (_isTouchDown && !GetHitRect().CloneWithExpansion(_expansionAmount).Contains(GetLocalTouchPosition(touch)))
        {
            ShowState(false);
            _isTouchDown = false;
        }
    }

    public virtual void HandleSingleTouchEnded(FTouch touch)
    {
        if (!_isTouchDown)
        {
            return;
        }
        _isTouchDown = false;
        ShowState(false);
        if (GetHitRect().CloneWithExpansion(_expansionAmount).Contains(GetLocalTouchPosition(touch)) && SignalRelease != null)
        {
            SignalRelease(this);
        }
    }

    public virtual void HandleSingleTouchCanceled(FTouch touch)
    {
        _isTouchDown = false;
        ShowState(false);
    }

    private void ShowState(bool down)
    {
        _sprite.element = down ? _downElement : _upElement;
        _sprite.color = down ? _downColor : _upColor;
        if (_labelA != null)
        {
            _labelA.color = down ? _labelDownColor : _labelUpColor;
        }
    }
}
