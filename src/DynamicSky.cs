/*
 * Colours a two-colour gradient sprite from two colour paths, driven by a day progress wrapped
 * into 0 to 1 and darkened by 15 percent in bad weather. Flash sets its start colours at once and
 * tweens linearly back to the colours in place when it was called. While a flash runs, progress
 * changes are stored but applied only when the flash completes.
 */
using UnityEngine;
using System;

public class DynamicSky : FBicolorSprite {
	protected bool _badWeather;
	protected ColorPath _bottomColorPath;
	protected float _dayProgress;
	protected ColorPath _topColorPath;
	protected GoTween badWheatherAnim;
	protected GoTween flashing;

	public DynamicSky(FAtlasElement element) : base(element) {
		Color[] palette = new Color[5] {
			new Color(0.9607843f, 0.7843137f, 0.07843138f),
			new Color(0.5450981f, 0.8784314f, 0.9411765f),
			new Color(0.5450981f, 0.8784314f, 0.9411765f),
			new Color(0.2509804f, 0.4352941f, 0.454902f),
			new Color(0.0627451f, 0.1137255f, 0.1647059f)
		};
		_bottomColorPath = new ColorPath(palette);
		palette = new Color[5] {
			new Color(0.5843138f, 0.9176471f, 0.9411765f),
			new Color(0.7411765f, 0.9568627f, 0.9803922f),
			new Color(0.7411765f, 0.9568627f, 0.9803922f),
			new Color(0.0627451f, 0.1137255f, 0.1647059f),
			new Color(0.0627451f, 0.1137255f, 0.1647059f)
		};
		_topColorPath = new ColorPath(palette);
		UpdateColors();
	}

	public DynamicSky(string elementName) : this(Futile.atlasManager.GetElementWithName(elementName)) {
	}

	public virtual void Flash(float duration, Color startBottomColor, Color startTopColor) {
		// A new flash replaces the running one and returns to the colours of that moment, which
		// may be mid-flash; completion then recomputes them from the progress.
		if (flashing != null) {
			flashing.destroy();
		}
		Color topColor = _topColor;
		Color bottomColor = _bottomColor;
		this.bottomColor = startBottomColor;
		this.topColor = startTopColor;
		GoTweenConfig goTweenConfig = new GoTweenConfig().colorProp("topColor", topColor).colorProp("bottomColor", bottomColor)
			.onComplete(HandleFlashingDone);
		goTweenConfig.setEaseType(GoEaseType.Linear);
		flashing = Go.to(this, duration, goTweenConfig);
	}

	public virtual void FlashBlack() {
		Flash(0.5f, new Color(0f, 0f, 0f), new Color(0f, 0f, 0f));
	}

	public virtual void FlashRed() {
		Flash(0.5f, new Color(0.5f, 0f, 0f), new Color(0.75f, 0f, 0f));
	}

	public virtual void FlashWhite() {
		Flash(0.4f, Futile.white, Futile.white);
	}

	protected void HandleFlashingDone(AbstractGoTween tween) {
		flashing = null;
		UpdateColors();
	}

	protected void UpdateColors() {
		// Multiplying by brightness scales alpha too, so alpha is reset to 1 afterwards.
		float brightness = (!_badWeather) ? 1f : 0.85f;
		Color newBottom = _bottomColorPath.SetProgress(_dayProgress) * brightness;
		newBottom.a = 1f;
		Color newTop = _topColorPath.SetProgress(_dayProgress) * brightness;
		newTop.a = 1f;
		bottomColor = newBottom;
		topColor = newTop;
	}

	public virtual bool badWeather {
		get {
			return _badWeather;
		}
		set {
			if (_badWeather != value) {
				_badWeather = value;
				// The colours before the change are kept so that clearing bad weather can fade
				// from the darker ones to the recomputed ones.
				Color topColor = this.topColor;
				Color bottomColor = this.bottomColor;
				UpdateColors();
				if (_badWeather) {
					FlashWhite();
				} else {
					Flash(0.5f, bottomColor, topColor);
				}
			}
		}
	}

	public virtual float dayProgress {
		get {
			return _dayProgress;
		}
		set {
			// Only the fractional part is kept; for example, 1.25 becomes 0.25 and -0.25 becomes
			// 0.75.
			float wrapped = value - (float)Math.Floor(value);
			if (_dayProgress != wrapped) {
				_dayProgress = wrapped;
				if (flashing == null) {
					UpdateColors();
				}
			}
		}
	}
}
