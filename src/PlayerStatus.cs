/*
 * Shows a 90 by 90 status block with a sun or moon gauge and a kill counter. SetDayNight swaps the
 * gauge icon when the day flag changes and sets its split ratio to 1 minus the given ratio. It
 * either sets the ratio at once or tweens it over 0.33 s with an ExpoOut ease, first destroying
 * any tween still held. Layout pins the gauge to the bottom-right corner and the counter to the
 * top-left corner.
 */
using System;
using UnityEngine;

public class PlayerStatus : FLayoutContainer {
    private bool _day = true;

    private FSplitSprite _dayNight = new FSplitSprite("sun");

    private FIconAndLabel _kills;

    protected GoTween _splitRatioAnim;

    public PlayerStatus() {
      this._dayNight.bottomColor = Color.white;
      this._dayNight.topColor = Color.white;
      this._dayNight.bottomAlpha = 0.15f;
      this._dayNight.topAlpha = 0.75f;
      this.AddChild(this._dayNight);
      // Here _day is already true, so the icon stays "sun" and only the split ratio is set to 0,
      // without animation.
      this.SetDayNight(true, 1f, false);
      this._kills = new FIconAndLabel(new FSprite("grave"), 2f, new FLabel("helvetica48", "0", Config.textParams), 2f, 0.75f, 100f);
      this.AddChild(this._kills);
      this._width = 90f;
      this._height = 90f;
    }

    public void CleanBeforeExit() { }

    protected void HandleSplitRatioAnimDone(AbstractGoTween tween) {
      this._splitRatioAnim = null;
    }

    public override bool Layout() {
      // Sizes the gauge to 60% of the block width, e.g. 54 units for the 90-unit block.
      this._dayNight.scale = this._width * 0.6f / this._dayNight.textureRect.width;
      // Aligns the gauge's right edge with the block's right edge: 45 minus half of 54 gives x =
      // 18.
      this._dayNight.x = this._width * 0.5f - this._dayNight.textureRect.width * this._dayNight.scaleX * 0.5f;
      this._dayNight.y = -this._height * 0.5f + this._dayNight.textureRect.height * this._dayNight.scaleY * 0.5f;
      // Keeps the counter's scaled text 1 unit inside the block's left and top edges.
      this._kills.x = -this._width * 0.5f + this._kills.textRect.width * this._kills.scaleX * 0.5f + 1f;
      this._kills.y = this._height * 0.5f - this._kills.textRect.height * this._kills.scaleY * 0.5f - 1f;
      base.Layout();
      return false;
    }

    public void SetDayNight(bool day, float ratio, bool animated = true) {
      if (this._day != day) {
        this._day = day;
        if (this._day)
          this._dayNight.SetElementByName("sun");
        else
          this._dayNight.SetElementByName("moon");
      }
      // Destroys a held tween so it cannot keep pulling the ratio toward an older target.
      if (this._splitRatioAnim != null)
        this._splitRatioAnim.destroy();
      // The stored ratio is inverted, so ratio 1 maps to splitRatio 0; an exact match needs no
      // change.
      if (1f - ratio == this._dayNight.splitRatio)
        return;
      if (animated) {
        GoTweenConfig config = new GoTweenConfig();
        config.floatProp("splitRatio", 1f - ratio, false).onComplete(new Action<AbstractGoTween>(this.HandleSplitRatioAnimDone)).setEaseType(GoEaseType.ExpoOut);
        this._splitRatioAnim = Go.to(this._dayNight, 0.33f, config);
      } else
        this._dayNight.splitRatio = 1f - ratio;
    }

    public void SetKills(int k) {
      this._kills.text = k.ToString() + string.Empty;
    }
}
