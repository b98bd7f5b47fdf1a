/*
 * Turns the base button into an invisible touch area whose size is set by SetSize. The
 * _isTouchDown flag is shared by the began, moved, ended and canceled handlers and decides whether
 * the release events can fire. A long-press timer starts on press only when a long-press listener
 * exists, and ending, canceling or dragging out of the press stops it. When the timer fires, the
 * touch is first canceled, which also raises the release-outside event, and then the long-press
 * event is raised.
 */
using System;
using UnityEngine;

public class FEmptyButton : FButton {
	public FEmptyButton (float width, float height, string clickSoundName) : base("Futile_White", "Futile_White", null, clickSoundName) {
		// The sprite is only detached from its container; it still holds the up, down and over
		// element and colour state that the handlers switch.
		_sprite.RemoveFromContainer();

		SetSize(width, height);
	}

	public event FButton.ButtonSignalDelegate SignalLongPress;
	public event FButton.ButtonSignalDelegate SignalPress;
	public event FButton.ButtonSignalDelegate SignalRelease;
	public event FButton.ButtonSignalDelegate SignalReleaseOutside;

	protected override void HandleLongPressEnd () {
		_longPressCallback = null;

		if (_isTouchDown && SignalLongPress != null) {
			// Canceling first clears _isTouchDown, so the later touch end raises no release event.
			HandleSingleTouchCanceled(new FTouch());

			SignalLongPress(this);
		}
	}

	public override bool HandleSingleTouchBegan (FTouch touch) {
		// Cleared first so that a rejected touch leaves the moved and ended handlers inert.
		_isTouchDown = false;

		if (IsAncestryVisible() == false) {
			return false;
		}

		if (_shouldUseCustomHitRect == false) {
			_hitRect = _sprite.textureRect;
		}

		Vector2 localTouchPosition = GetLocalTouchPosition(touch);

		if (_hitRect.Contains(localTouchPosition) == false) {
			return false;
		}

		if (_isEnabled) {
			_sprite.element = _downElement;

			if (_shouldUseCustomColors) {
				_sprite.color = _downColor;
			}

			if (_clickSoundName != null) {
				FSoundManager.PlaySound(_clickSoundName);
			}

			if (SignalPress != null) {
				SignalPress(this);
			}

			_isTouchDown = true;

			if (_longPressCallback != null) {
				Futile.instance.StopDelayedCall(_longPressCallback);
				_longPressCallback = null;
			}

			if (SignalLongPress != null) {
				// Any earlier timer was stopped just above, so at most one long-press callback is
				// pending.
				_longPressCallback = Futile.instance.StartDelayedCallback(HandleLongPressEnd, 1);
			}
		}

		return true; // Always return true so that the event gets absorbed - otherwise touches seem to go through the button
	}

	public override void HandleSingleTouchCanceled (FTouch touch) {
		_isTouchDown = false;

		if (_longPressCallback != null) {
			Futile.instance.StopDelayedCall(_longPressCallback);
			_longPressCallback = null;
		}

		_sprite.element = _upElement;

		if (_shouldUseCustomColors) {
			_sprite.color = _upColor;
		}

		if (SignalReleaseOutside != null) {
			SignalReleaseOutside(this);
		}
	}

	public override void HandleSingleTouchEnded (FTouch touch) {
		if (_isTouchDown) {
			_isTouchDown = false;

			if (_longPressCallback != null) {
				Futile.instance.StopDelayedCall(_longPressCallback);
				_longPressCallback = null;
			}

			_sprite.element = _upElement;

			if (_shouldUseCustomColors) {
				_sprite.color = _upColor;
			}

			Vector2 localTouchPosition = GetLocalTouchPosition(touch);

			// A release counts inside the hit rect grown by expansionAmount, while the over look
			// needs the unexpanded rect.
			if (_hitRect.CloneWithExpansion(expansionAmount).Contains(localTouchPosition)) {
				if (SignalRelease != null) {
					SignalRelease(this);
				}

				if (_supportsOver && _hitRect.Contains(localTouchPosition)) {
					_sprite.element = _overElement;

					if (_shouldUseCustomColors) {
						_sprite.color = _overColor;
					}
				}
			} else {
				if (SignalReleaseOutside != null) {
					SignalReleaseOutside(this);
				}
			}
		}
	}

	public override void HandleSingleTouchMoved (FTouch touch) {
		if (_isTouchDown) {
			Vector2 localTouchPosition = GetLocalTouchPosition(touch);

			// After the touch leaves the expanded rect, _isTouchDown stays false, so moving back
			// in does not press the button again.
			if (_hitRect.CloneWithExpansion(expansionAmount).Contains(localTouchPosition)) {
				_sprite.element = _downElement;

				if (_shouldUseCustomColors) {
					_sprite.color = _downColor;
				}

				_isTouchDown = true;
			} else {
				_sprite.element = _upElement;

				if (_shouldUseCustomColors) {
					_sprite.color = _upColor;
				}

				_isTouchDown = false;

				if (_longPressCallback != null) {
					Futile.instance.StopDelayedCall(_longPressCallback);
					_longPressCallback = null;
				}
			}
		}
	}
	
	public void SetSize(float width, float height) {
		// SetSize(100, 40) gives a rect from (-50, -20) that is 100 by 40, centred on the node.
		hitRect = new Rect(-width*0.5f, -height*0.5f, width, height);
	}
}
