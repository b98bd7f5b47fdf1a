/*
 * Draws a two-leaf door from the left and right halves of one sprite element, each in its own
 * container with fill sprites that Update sizes to the current screen. Close tweens the containers
 * to ±halfWidth/2, where the leaves meet at the screen centre. Open tweens them to ±1.5·halfWidth,
 * fully off screen. The result is tracked in `_state`. HandleClosed shakes the stage, fades in any
 * popup and spawns particles. In transition mode it also calls TransitionAction 0.9s later, which
 * runs the caller's action and then reopens unless a popup is shown. HandleOpened ends the
 * transition by removing the door from its container.
 */
using System;
using UnityEngine;

public class FDoor : FContainer
{
    protected float _bgOutMargin;
    protected Color _bgColor;
    protected bool _fullBg;
    private GoTween _leftAnim;
    private FSprite _leftDoor;
    private FContainer _leftSide;
    private DoorPopup _popup;
    private GoTween _rightAnim;
    private FSprite _rightDoor;
    private FContainer _rightSide;

    private FDoorState _state;

    protected bool _transition;
    protected Action<FDoor> _transitionAction;
    public bool transitionAutoOpen;

    /// <summary>
    /// Uses a default background overshoot margin of 4.
    /// </summary>
    public FDoor(string elementName, Color bgColor, bool fullBg, DoorPopup popup = null) : this(elementName, bgColor, fullBg, 4, popup)
    {
    }

    public FDoor(string elementName, Color bgColor, bool fullBg, float bgOutMargin, DoorPopup popup = null)
    {
        _bgOutMargin = bgOutMargin;
        _bgColor = bgColor;
        _fullBg = fullBg;
        _popup = popup;
        if(_popup != null) {
            // Gives the popup a reference back to this door.
            _popup.door = this;
        }
        _leftDoor = new FSubSprite(elementName, new Rect(0, 0, 0.5f, 1));
        _rightDoor = new FSubSprite(elementName, new Rect(0.5f, 0, 0.5f, 1));
        _leftSide = new FContainer();
        AddChild(_leftSide);
        _rightSide = new FContainer();
        AddChild(_rightSide);
        Update();
    }

    /// <summary>
    /// Destroying both tweens before starting a new move stops a stale HandleClosed or HandleOpened
    /// from firing after the direction has changed.
    /// </summary>
    protected void CancelAnims()
    {
        if(_leftAnim != null) {
            _leftAnim.destroy();
            _leftAnim = null;
        }
        if(_rightAnim != null) {
            _rightAnim.destroy();
            _rightAnim = null;
        }
    }

    public void Close()
    {
        // Calling this while already closing or closed does nothing, so the current tween is never
        // restarted.
        if(_state != FDoorState.Closing && _state != FDoorState.Closed) {
            CancelAnims();
            _state = FDoorState.Closing;
            // Only the left tween carries the completion handler, so HandleClosed runs once per
            // close. Both tweens share the same duration and ease.
            GoTweenConfig lpConfig = new GoTweenConfig().floatProp("x", -Futile.screen.halfWidth / 2, false).onComplete(HandleClosed);
            lpConfig.setEaseType(GoEaseType.ExpoIn);
            _leftAnim = Go.to(_leftSide, 0.5f, lpConfig);
            lpConfig = new GoTweenConfig().floatProp("x", Futile.screen.halfWidth / 2, false);
            lpConfig.setEaseType(GoEaseType.ExpoIn);
            _rightAnim = Go.to(_rightSide, 0.5f, lpConfig);
        }
    }

    protected void ClosedParticles()
    {
        // Spawns 25 sprites at the stage's x centre and a random height. Each flies left or right,
        // grows, and fades out.
        for(float lvMeteorIndex = 0f;lvMeteorIndex < 25f;lvMeteorIndex += 1f)
        {
            FSprite lpMeteor = new FSprite("pmeteor");
            lpMeteor.scale = 0f;
            lpMeteor.y = RXRandom.Range(-Futile.screen.halfHeight, Futile.screen.halfHeight);
            lpMeteor.alpha = 0.7f;
            // The angle is either 0 or -π, so each sprite travels right or left. Its rotation
            // becomes 0° or 180° to match.
            float lvAngle = (RXRandom.Float() >= 0.5f ? 0f : -3.141593f);
            lpMeteor.rotation = -lvAngle * 180f / 3.141593f;
            float lvDistance = RXRandom.Range(10f, 40f);
            // Config.tileSize must be set before the sprite's target size can be computed from it,
            // so Page.BaseSetSizes is called first when it is zero.
            if(Config.tileSize == 0) {
                Page.BaseSetSizes();
            }
            float lvScale = RXRandom.Range(Config.tileSize * 0.25f, Config.tileSize * 0.8f) / lpMeteor.textureRect.width;
            float lvDuration = RXRandom.Range(0.6f, 0.8f);
            GoTweenConfig lpConfig = new GoTweenConfig().floatProp("x", Mathf.Cos(lvAngle) * lvDistance, true).floatProp("y", Mathf.Sin(lvAngle) * lvDistance, true).floatProp("scale", lvScale, false).setEaseType(GoEaseType.ExpoOut);
            Go.to(lpMeteor, lvDuration, lpConfig);
            // The fade starts 0.1s later and lasts lvDuration - 0.1, so it ends together with the
            // movement. The completion callback then removes the sprite.
            lpConfig = new GoTweenConfig().floatProp("alpha", 0f, false).setEaseType(GoEaseType.Linear).onComplete(FxHelper.Instance.RemoveFromContainer);
            lpConfig.delay = 0.1f;
            Go.to(lpMeteor, lvDuration - lpConfig.delay, lpConfig);
            Futile.stage.AddChild(lpMeteor);
        }
    }

    /// <summary>
    /// Creates the door, puts it on the stage and starts a close-then-act-then-open sequence. The
    /// sequence starts only if the new door is in the Opened state.
    /// </summary>
    public static FDoor DoorTransition(string elementName, Color bgColor, bool fullBg, Action<FDoor> action, DoorPopup popup = null)
    {
        FDoor lpDoor = new FDoor(elementName, bgColor, fullBg, popup);
        Futile.stage.AddChild(lpDoor);
        lpDoor.StartSequenceTransition(action);
        return lpDoor;
    }

    /// <summary>
    /// Returns a rectangle in the door's local coordinates, inset from the closed leaves. The
    /// insets are 40 texture units at the sides and 80 at the top, both scaled by the leaf scale.
    /// HandleClosed centres the popup in it.
    /// </summary>
    public Rect DoorWriteZone()
    {
        float lvMarginX = 40f * _leftDoor.scaleX;
        float lvMarginTop = 80f * _leftDoor.scaleY;
        return new Rect(-_leftDoor.textureRect.width * _leftDoor.scaleX + lvMarginX, -_leftDoor.textureRect.height * 0.5f * _leftDoor.scaleY, _leftDoor.textureRect.width * _leftDoor.scaleX + _rightDoor.textureRect.width * _rightDoor.scaleX - 2 * lvMarginX, _leftDoor.textureRect.height * _leftDoor.scaleY - lvMarginTop);
    }

    protected void HandleClosed(AbstractGoTween tween)
    {
        CancelAnims();
        _state = FDoorState.Closed;
        // The shake runs once both leaves reach the centre.
        ShakeUtil.Go(Futile.stage, 0.4f, 3f);
        if(_popup != null) {
            AddChild(_popup);
            Rect lvWriteZone = DoorWriteZone();
            _popup.x = lvWriteZone.center.x;
            _popup.y = lvWriteZone.center.y;
            _popup.alpha = 0f;
            FxUtils.FadeIn(_popup, 0.25f);
        }
        if(_transition) {
            // The 0.9s delay lets the shake and particles play before the transition action runs.
            Futile.instance.StartDelayedCallback(TransitionAction, 0.9f);
        }
        ClosedParticles();
    }

    protected void HandleOpened(AbstractGoTween tween)
    {
        CancelAnims();
        _state = FDoorState.Opened;
        if(_transition) {
            _transition = false;
            // After a transition sequence, the door takes itself off the stage once it is fully
            // open.
            RemoveFromContainer();
        }
    }

    public void Open()
    {
        if(_state != FDoorState.Opening && _state != FDoorState.Opened) {
            CancelAnims();
            _state = FDoorState.Opening;
            float lvDelay = 0f;
            // A popup is faded out first, and both leaves wait 0.25s for it. The popup is cleared
            // here, so later closes show no popup.
            if(_popup != null) {
                lvDelay += 0.25f;
                FxUtils.FadeOut(_popup, 0.25f, true);
                _popup = null;
            }
            GoTweenConfig lpConfig = new GoTweenConfig().floatProp("x", (-Futile.screen.halfWidth) * 1.5f, false).onComplete(HandleOpened);
            lpConfig.setEaseType(GoEaseType.ExpoIn);
            lpConfig.delay = lvDelay;
            _leftAnim = Go.to(_leftSide, 0.5f, lpConfig);
            lpConfig = new GoTweenConfig().floatProp("x", Futile.screen.halfWidth * 1.5f, false);
            lpConfig.setEaseType(GoEaseType.ExpoIn);
            lpConfig.delay = lvDelay;
            _rightAnim = Go.to(_rightSide, 0.5f, lpConfig);
        }
    }

    public void StartSequenceTransition(Action<FDoor> action)
    {
        // The sequence is ignored while another transition is pending or the door is not fully
        // open.
        if(!_transition && _state == FDoorState.Opened) {
            _transition = true;
            _transitionAction = action;
            Close();
        }
    }

    protected void TransitionAction()
    {
        // The action receives this door. Because the flag is read after the action runs, the
        // action can set `transitionAutoOpen` to decide whether the door reopens itself. If a
        // popup is present, the door stays closed until Open is called.
        transitionAutoOpen = true;
        if(_popup != null) {
            transitionAutoOpen = false;
        }
        if(_transitionAction != null) {
            _transitionAction.Invoke(this);
            _transitionAction = null;
        }
        if(transitionAutoOpen) {
            Futile.instance.StartDelayedCallback(Open, 0.5f);
        }
    }

    /// <summary>
    /// Rebuilds the door for the current screen size. Any tween in progress is cancelled and its
    /// state jumps to its end (Closing becomes Closed, Opening becomes Opened). All children are
    /// rebuilt, and the sides are snapped to their resting positions.
    /// </summary>
    public void Update()
    {
        CancelAnims();
        if(_state == FDoorState.Closing) {
            _state = FDoorState.Closed;
        }
        else if(_state == FDoorState.Opening) {
            _state = FDoorState.Opened;
        }
        _leftSide.RemoveAllChildren();
        _rightSide.RemoveAllChildren();
        FSprite lpBg;
        float lvHalfScreenWidthOverHeight = Futile.screen.halfWidth / Futile.screen.height;
        float lvDoorWidthOverHeight = _leftDoor.textureRect.width / _leftDoor.textureRect.height;
        Color lpBgColor = _bgColor;
        float lvAlphaBg = 1f;
        // If a leaf is wider relative to its height than half the screen, the leaves are fitted to
        // the half-width, leaving gaps above and below. Otherwise they are fitted to the screen
        // height, leaving gaps at the outer sides. For example, on a 1024x768 screen (ratio
        // 512/768 ≈ 0.67), a 300x600 leaf (ratio 0.5) gets scale 1.28, which is 384 wide with a
        // 128 side gap.
        if(lvDoorWidthOverHeight > lvHalfScreenWidthOverHeight) {
            _leftDoor.scale = Futile.screen.halfWidth / _leftDoor.textureRect.width;
            _rightDoor.scale = _leftDoor.scale;
            // Places the leaf's right edge at +halfWidth/2 inside its container, so when the
            // container sits at -halfWidth/2 the edge lands on the screen centre. The right leaf
            // mirrors this.
            _leftDoor.x = Futile.screen.halfWidth * 0.5f - _leftDoor.textureRect.width * _leftDoor.scaleX * 0.5f;
            _rightDoor.x = -Futile.screen.halfWidth * 0.5f + _rightDoor.textureRect.width * _rightDoor.scaleX * 0.5f;
        }
        else {
            _leftDoor.scale = Futile.screen.height / _leftDoor.textureRect.height;
            _rightDoor.scale = _leftDoor.scale;
            _leftDoor.x = Futile.screen.halfWidth * 0.5f - _leftDoor.textureRect.width * _leftDoor.scaleX * 0.5f;
            _rightDoor.x = -Futile.screen.halfWidth * 0.5f + _rightDoor.textureRect.width * _rightDoor.scaleX * 0.5f;
        }
        if(_fullBg) {
            lpBg = new FSprite("Futile_White");
            lpBg.color = lpBgColor;
            lpBg.alpha = lvAlphaBg;
            _leftSide.AddChild(lpBg);
            // Each side's fill is halfWidth + margin wide and height + 2·margin tall, shifted
            // outward by margin/2. When closed, it spans from the screen centre to `margin` past
            // the outer edge, and `margin` past the top and bottom.
            lpBg.scaleX = (Futile.screen.halfWidth + _bgOutMargin) / lpBg.textureRect.width;
            lpBg.scaleY = (Futile.screen.height + 2f * _bgOutMargin) / lpBg.textureRect.height;
            lpBg.x = -_bgOutMargin * 0.5f;
            lpBg = new FSprite("Futile_White");
            lpBg.color = lpBgColor;
            lpBg.alpha = lvAlphaBg;
            _rightSide.AddChild(lpBg);
            lpBg.scaleX = (Futile.screen.halfWidth + _bgOutMargin) / lpBg.textureRect.width;
            lpBg.scaleY = (Futile.screen.height + 2f * _bgOutMargin) / lpBg.textureRect.height;
            lpBg.x = _bgOutMargin * 0.5f;
        }
        else if(lvDoorWidthOverHeight > lvHalfScreenWidthOverHeight) {
            // The fill height for each of the top and bottom gaps left by a width-fitted leaf. It
            // is used for four strips, two per side.
            float lvHeightLeft = (Futile.screen.height - _leftDoor.textureRect.height * _leftDoor.scaleY) * 0.5f;
            lpBg = new FSprite("Futile_White");
            lpBg.color = lpBgColor;
            lpBg.alpha = lvAlphaBg;
            _leftSide.AddChild(lpBg);
            lpBg.scaleX = Futile.screen.halfWidth / lpBg.textureRect.width;
            lpBg.scaleY = lvHeightLeft / lpBg.textureRect.height;
            lpBg.y = Futile.screen.halfHeight - lvHeightLeft * 0.5f;
            lpBg = new FSprite("Futile_White");
            lpBg.color = lpBgColor;
            lpBg.alpha = lvAlphaBg;
            _leftSide.AddChild(lpBg);
            lpBg.scaleX = Futile.screen.halfWidth / lpBg.textureRect.width;
            lpBg.scaleY = lvHeightLeft / lpBg.textureRect.height;
            lpBg.y = -Futile.screen.halfHeight + lvHeightLeft * 0.5f;
            lpBg = new FSprite("Futile_White");
            lpBg.color = lpBgColor;
            lpBg.alpha = lvAlphaBg;
            _rightSide.AddChild(lpBg);
            lpBg.scaleX = Futile.screen.halfWidth / lpBg.textureRect.width;
            lpBg.scaleY = lvHeightLeft / lpBg.textureRect.height;
            lpBg.y = Futile.screen.halfHeight - lvHeightLeft * 0.5f;
            lpBg = new FSprite("Futile_White");
            lpBg.color = lpBgColor;
            lpBg.alpha = lvAlphaBg;
            _rightSide.AddChild(lpBg);
            lpBg.scaleX = Futile.screen.halfWidth / lpBg.textureRect.width;
            lpBg.scaleY = lvHeightLeft / lpBg.textureRect.height;
            lpBg.y = -Futile.screen.halfHeight + lvHeightLeft * 0.5f;
        }
        else {
            // The outer side gap left by a height-fitted leaf. Each strip is pushed against its
            // container's outer edge.
            float lvWidthLeft = Futile.screen.halfWidth - _leftDoor.textureRect.width * _leftDoor.scaleX;
            lpBg = new FSprite("Futile_White");
            lpBg.color = lpBgColor;
            lpBg.alpha = lvAlphaBg;
            _leftSide.AddChild(lpBg);
            lpBg.scaleX = lvWidthLeft / lpBg.textureRect.width;
            lpBg.scaleY = Futile.screen.height / lpBg.textureRect.height;
            lpBg.x = -Futile.screen.halfWidth * 0.5f + lpBg.textureRect.width * lpBg.scaleX * 0.5f;
            lpBg = new FSprite("Futile_White");
            lpBg.color = lpBgColor;
            lpBg.alpha = lvAlphaBg;
            _rightSide.AddChild(lpBg);
            lpBg.scaleX = lvWidthLeft / lpBg.textureRect.width;
            lpBg.scaleY = Futile.screen.height / lpBg.textureRect.height;
            lpBg.x = Futile.screen.halfWidth * 0.5f - lpBg.textureRect.width * lpBg.scaleX * 0.5f;
        }
        // The leaves are added after the fills so they draw on top of them.
        _leftSide.AddChild(_leftDoor);
        _rightSide.AddChild(_rightDoor);
        // Other states keep the container positions they already had.
        if(_state == FDoorState.Closed) {
            _leftSide.x = -Futile.screen.halfWidth * 0.5f;
            _rightSide.x = Futile.screen.halfWidth * 0.5f;
        }
        else if(_state == FDoorState.Opened) {
            _leftSide.x = -Futile.screen.halfWidth * 1.5f;
            _rightSide.x = Futile.screen.halfWidth * 1.5f;
        }
    }
}
