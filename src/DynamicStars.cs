/*
 * Holds fifty twinkling stars. Their container alpha follows a colour path over day progress,
 * transparent at the first three stops and opaque at the last two. HandleUpdate is subscribed to
 * the Futile update signal only while the container is visible, and it makes each star twinkle.
 */
using UnityEngine;
using System;

public class DynamicStars : FContainer {
	public static int STARS_COUNT = 50;
	protected ColorPath _colorPath;
	protected float _dayProgress;
	protected float _h;
	protected float _w;

	public DynamicStars() {
		Color[] palette = new Color[5] {
			new Color(1f, 1f, 1f, 0f),
			new Color(1f, 1f, 1f, 0f),
			new Color(1f, 1f, 1f, 0f),
			new Color(1f, 1f, 1f),
			new Color(1f, 1f, 1f)
		};
		_colorPath = new ColorPath(palette);
		// The stars must be the first STARS_COUNT children, since updates and Resize fetch them by
		// index and cast.
		for (int i = 0; i < STARS_COUNT; i++) {
			DynamicStar element = new DynamicStar();
			AddChild(element);
		}
		UpdateColors();
	}

	public override void HandleAddedToStage() {
		// Twinkling stopped by the removal starts again while the stars are visible; the
		// unsubscribe first keeps a handler added while off-stage from being added twice.
		if (_isVisible) {
			Futile.instance.SignalUpdate -= HandleUpdate;
			Futile.instance.SignalUpdate += HandleUpdate;
		}
		base.HandleAddedToStage();
	}

	public override void HandleRemovedFromStage() {
		// Removal unsubscribes whether or not twinkling was active.
		Futile.instance.SignalUpdate -= HandleUpdate;
		base.HandleRemovedFromStage();
	}

	protected void HandleUpdate() {
		for (int i = 0; i < STARS_COUNT; i++) {
			(GetChildAt(i) as DynamicStar).HandleUpdate();
		}
	}

	public void Resize(float w, float h) {
		_w = w;
		_h = h;
		// Stars are scattered at random over the Futile screen bounds, so every resize gives a new
		// layout.
		for (int i = 0; i < STARS_COUNT; i++) {
			(GetChildAt(i) as DynamicStar).SetPosition(new Vector2(RXRandom.Range(0f - Futile.screen.halfWidth, Futile.screen.halfWidth), RXRandom.Range(0f - Futile.screen.halfHeight, Futile.screen.halfHeight)));
		}
	}

	protected void UpdateColors() {
		Color color = _colorPath.SetProgress(_dayProgress);
		alpha = color.a;
		// Visibility and the twinkle subscription change together, only when alpha crosses zero,
		// so the handler is added once per transition.
		bool visible = alpha > 0f;
		if (visible != _isVisible) {
			isVisible = visible;
			if (_isVisible) {
				Futile.instance.SignalUpdate += HandleUpdate;
			} else {
				Futile.instance.SignalUpdate -= HandleUpdate;
			}
		}
	}

	public virtual float dayProgress {
		get {
			return _dayProgress;
		}
		set {
			// Progress is wrapped to its fractional part, as in the sky.
			float progress = value - (float)Math.Floor(value);
			if (_dayProgress != progress) {
				_dayProgress = progress;
				UpdateColors();
			}
		}
	}
}
