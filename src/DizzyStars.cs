/*
 * Animates a ring of star sprites circling on a flat ellipse, faded in and out with Go tweens.
 * Start builds the sprites on first use, sizes the ellipse, subscribes HandleUpdate to the frame
 * signal and fades in. Each frame advances the angle, repositions the stars and counts down the
 * remaining time. At zero, Stop fades out, after which StopHandleUpdate unsubscribes and, if
 * asked, removes the container.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class DizzyStars : FSizedContainer {

	protected int _count;
	protected List<FSprite> _sprites;
	protected FNode _globalFollowNode = null;
	protected Vector2 _globalFollowNodeOffset;
	protected GoTween _fading = null;
	protected float _fadeDuration;
	protected float _anlgeGap;
	protected float _angle;
	protected float _xRadius;
	protected float _yRadius;
	protected float _yLimit;
	protected float _remainingTime;
	protected bool _running = false;
	protected bool _inited = false;
	protected bool _removeAfter = false;
	
	public DizzyStars(int count) : base() {
		_count = count;
		_inited = false;
		// Stars are evenly spaced around the ring: 4 stars sit π/2 apart.
		_anlgeGap = 2 * Mathf.PI / _count;
	}

	protected void FadingInEnd (AbstractGoTween tween) {
		_fading = null;
	}

	/// <summary>
	/// Unsubscribes when leaving the stage, so the handler does not keep firing off-stage, and
	/// stops the run so a later Start begins a new one.
	/// </summary>
	public override void HandleRemovedFromStage() {
		Futile.instance.SignalUpdate -= HandleUpdate;
		_running = false;
		base.HandleRemovedFromStage();
	}
	
	protected void HandleUpdate () {
		// The ring turns at 5 radians per second.
		_angle += Time.deltaTime * 5;
		Update();
		_remainingTime -= Time.deltaTime;
		if (_remainingTime <= 0) {
			Stop();
		}
	}

	/// <summary>
	/// Sorts a copy by y, highest first, then moves each star to the front in that order, so the
	/// lowest star ends up front-most; y values 5, -3 and 1 give back-to-front order 5, 1, -3.
	/// </summary>
	protected void Reorder () {
		List<FSprite> sorted = new List<FSprite>(_sprites);
		
		int i = sorted.Count;
		while (i-- > 0) {
			int j = i;
			while (j-- > 0) {
				if (sorted[j].y < sorted[i].y) {
					FSprite swap = sorted[i];
					sorted[i] = sorted[j];
					sorted[j] = swap;
				}
			}
		}
		
		i = 0;
		while (i < sorted.Count) {
			sorted[i].MoveToFront();
			i++;
		}
	}

	protected void Setup () {
		_sprites = new List<FSprite>();
		
		for (int i = 0; i < _count; i++) {
			FSprite star = new FSprite("pstar");
			AddChild(star);
			_sprites.Add(star);
		}

		Update();
		Reorder();
		
		_inited = true;
	}

	public void Start (float size, float duration, float fadeDuration, bool removeAfter) {
		Start(size, duration, fadeDuration, removeAfter, null, Vector2.zero);
	}
	
	public void Start (float size, float duration, float fadeDuration, bool removeAfter, FNode globalFollowNode, Vector2 globalFollowNodeOffset) {
		if (!_running) {
			if (!_inited) {
				Setup();
				// Starting at alpha 0 lets the first fade-in rise from invisible; later calls to
				// Start fade in from whatever alpha remains.
				alpha = 0;
			}
			_fadeDuration = fadeDuration;
			_globalFollowNode = globalFollowNode;
			_globalFollowNodeOffset = globalFollowNodeOffset;
			
			_width = size;
			// Example: size 100 gives height 25, radii 50 and 12.5, and a y limit of 10.
			_height = _width * 0.25f;
			_xRadius = _width / 2;
			_yRadius = _height / 2;
			_yLimit = _yRadius * 0.8f;
			
			_remainingTime = duration;
			// Duration is raised to fit both fades plus 0.1: a fade of 0.5 with a duration of 0.3
			// runs for 1.1.
			if (_remainingTime < 2f * _fadeDuration + 0.1f) {
				_remainingTime = 2f * _fadeDuration + 0.1f;
			}
			_removeAfter = removeAfter;
			
			_running = true;
			// A fade-out still running has left the handler subscribed: it is subscribed once.
			Futile.instance.SignalUpdate -= HandleUpdate;
			Futile.instance.SignalUpdate += HandleUpdate;
			
			// Destroying the running alpha tween keeps two fades from driving alpha at once.
			if (_fading != null) {
				_fading.destroy();
			}
			GoTweenConfig fadingIn = new GoTweenConfig()
				.floatProp("alpha", 1)
					.onComplete(FadingInEnd);
			_fading = Go.to(this, fadeDuration, fadingIn);

			GoTweenConfig rotationConfig = new GoTweenConfig()
				.oscillateFloatProp("rotation", 45, 0.25f, true, 1);
			Go.to(this, _remainingTime, rotationConfig);
		}
	}
	
	public void Stop () {
		if (_running) {
			_running = false;
			
			if (_fading != null) {
				_fading.destroy();
			}
			GoTweenConfig fadingOut = new GoTweenConfig()
					.floatProp("alpha", 0)
					.onComplete(StopHandleUpdate);
			// HandleUpdate stays subscribed until this fade-out completes, so the stars keep
			// circling while they fade.
			_fading = Go.to(this, _fadeDuration, fadingOut);
		}
	}

	protected void StopHandleUpdate (AbstractGoTween tween) {
		_fading = null;
		Futile.instance.SignalUpdate -= HandleUpdate;
		if (_removeAfter) {
			RemoveFromContainer();
		}
	}

	protected void Update () {
		float angle = _angle;
		for (int i = 0; i < _count; i++) {
			FSprite star = _sprites[i];
			star.x = _xRadius * Mathf.Cos(angle);
			star.y = _yRadius * Mathf.Sin(angle);
			// Stars near the bottom are brought to the front and those near the top sent to the
			// back; the child-index checks skip stars that are already in place.
			if (star.y < -_yLimit) {
				if (star != GetChildAt(_count - 1)) {
					star.MoveToFront();
				}
			}
			else if (star.y > _yLimit) {
				if (star != GetChildAt(0)) {
					star.MoveToBack();
				}
			}
			// Scale runs from 1 at the bottom (y = −yRadius) to 0.7 at the top (y = yRadius),
			// since height equals twice yRadius.
			star.scale = 1 - 0.3f * (star.y + _yRadius) / (_height);
			angle += _anlgeGap;
		}
		if (_globalFollowNode != null && _globalFollowNode.container != null) {
			SetPosition(_globalFollowNode.LocalToGlobal(_globalFollowNodeOffset));
		}
	}
}
