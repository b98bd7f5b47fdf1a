/*
 * Runs the title screen as a timed sequence driven by delayed callbacks. The logo starts
 * invisible, fades in at 0.75 s and slowly settles; at 1.25 s it plays its idle animation and a
 * full-screen invisible button appears. If nothing is pressed, a further 3.5 s plus 1.25 s leads
 * to an automatic proceed at 6.0 s. A tap, any key or that timeout all go through HandleScreenTap
 * to fade to the game page. Layout stretches the background and button to the screen and refits
 * the logo on every resize while the page is on stage.
 */
using System;
using UnityEngine;

public class PageTitle : Page {
    protected FSprite _bg;

    protected FSizedContainer _innerContainer;

    protected FLabel _proceedLabel;

    protected FEmptyButton _screenButton;

    protected FAnimatableSprite _titleSprite;

    public PageTitle() { }

    protected override void CheckKeyboard() {
      base.CheckKeyboard();
      // Keys are ignored until DelayedRunAnimation has created the screen button, so pressing a
      // key during the intro fade cannot skip it.
      if (Input.anyKeyDown && this._screenButton != null) {
        this.HandleScreenTap((FButton) null);
      }
    }

    protected void DelayedAnimationSound() { }

    protected void DelayedFadeInAnimation() {
      FxUtils.FadeIn(this._titleSprite, 0.5f);
      // Chained timing: this fires 0.5 s after the fade starts, when the fade is complete.
      Futile.instance.StartDelayedCallback(new Action(this.DelayedRunAnimation), 0.5f);
      Futile.instance.StartDelayedCallback(new Action(this.DelayedAnimationSound), 0.99f);
      // The tween targets are captured before the shrink below, so the logo grows from 93% back to
      // its fitted scale and rises 5 units back to its laid-out position over 7 s.
      GoTweenConfig config = new GoTweenConfig().floatProp("scale", this._titleSprite.scale, false).floatProp("y", this._titleSprite.y, false);
      this._titleSprite.scale *= 0.93f;
      this._titleSprite.y -= 5f;
      Go.to(this._titleSprite, 7f, config);
    }

    protected void DelayedRunAnimation() {
      this._titleSprite.RunAnimation("idle", false);
      // The button starts at screen size; Layout rescales it through hitRect on later resizes.
      this._screenButton = new FEmptyButton(Futile.screen.width, Futile.screen.height, "menu0");
      this._screenButton.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleScreenTap);
      this.AddChild(this._screenButton);
      // Together with ShowTapToProceed's 1.25 s delay, the auto-proceed fires 4.75 s after this
      // point.
      Futile.instance.StartDelayedCallback(new Action(this.ShowTapToProceed), 3.5f);
    }

    public override void HandleAddedToStage() {
      // Subscribed only while on stage and removed in HandleRemovedFromStage, so a page off stage
      // is not laid out on resize.
      Futile.screen.SignalResize += new FScreen.ScreenResizeDelegate(this.HandleResize);
      base.HandleAddedToStage();
    }

    protected void HandleAutoProceed() {
      this.HandleScreenTap((FButton) null);
    }

    public override void HandleRemovedFromStage() {
      Futile.screen.SignalResize -= new FScreen.ScreenResizeDelegate(this.HandleResize);
      base.HandleRemovedFromStage();
    }

    public override void HandleResize(bool wasOrientationChange) {
      if (!this.HandleResizeCheck())
        return;
      this.SetNeedLayout(false);
    }

    protected void HandleScreenTap(FButton button) {
      // The tap, a key press and the auto-proceed timer can all arrive, and this guard keeps them
      // from starting a second page fade.
      if (this.exiting)
        return;
      Main.instance.FadeToPage(PageType.PageGame);
      WaveExploPostProcessing.Get(false).StartIt(Vector2.zero, 0.01f, 0.6f, 0.5f);
    }

    public override bool Layout() {
      // Stretches the background texture to fill the screen, e.g. a 1024 by 768 screen over a 32
      // by 32 texture gives scales of 32 and 24.
      this._bg.scaleX = Futile.screen.width / this._bg.textureRect.width;
      this._bg.scaleY = Futile.screen.height / this._bg.textureRect.height;
      // The rectangle is the whole screen centred on the origin, so the logo is fitted inside the
      // full screen.
      SpriteUtils.Fit(this._titleSprite, new Rect(-Futile.screen.halfWidth, -Futile.screen.halfHeight, Futile.screen.width, Futile.screen.height));
      if (this._screenButton != null) {
        this._screenButton.scaleX = Futile.screen.width / this._screenButton.hitRect.width;
        this._screenButton.scaleY = Futile.screen.height / this._screenButton.hitRect.height;
      }
      // Puts the label's bottom edge 5 units above the screen's bottom edge, using its scaled
      // height.
      this._proceedLabel.y = -Futile.screen.halfHeight + this._proceedLabel.textRect.height * this._proceedLabel.scaleY * 0.5f + 5f;
      base.Layout();
      return false;
    }

    protected void ShowTapToProceed() {
      Futile.instance.StartDelayedCallback(new Action(this.HandleAutoProceed), 1.25f);
    }

    public override void Start() {
      this._bg = new FSprite("Futile_White");
      this.AddChild(this._bg);
      this._innerContainer = new FSizedContainer();
      this.AddChild(this._innerContainer);
      this._titleSprite = new FAnimatableSprite("Anim-logo_0024_Image-12", "Animations/title");
      this._innerContainer.AddChild(this._titleSprite);
      this._titleSprite.alpha = 0.0f;
      this._proceedLabel = new FLabel("trajan", "Tap to proceed", Config.bigTextParams);
      this._proceedLabel.alpha = 0.0f;
      this._proceedLabel.color = Color.black;
      this._proceedLabel.scale = 0.6f;
      this.AddChild(this._proceedLabel);
      // Starts the intro timeline that DelayedFadeInAnimation and DelayedRunAnimation continue.
      Futile.instance.StartDelayedCallback(new Action(this.DelayedFadeInAnimation), 0.75f);
      this.HandleResize(false);
      WaveExploPostProcessing.Get(false).StartIt(Vector2.zero, 0.0f, 0.6f, 0.05f);
    }
}
