/*
 * A full-screen dimming layer made from a black button stretched over the screen. It forwards taps
 * to an action only after an activation delay, and it can cut a hole in itself with a holes-shader
 * sprite. Adding it to the stage schedules activation; removing it cancels a pending activation
 * and turns taps off again.
 */
using System;
using UnityEngine;

public class Veil : FContainer
{
	/// <summary>
	/// The action that taps actually call; while it is null, taps are ignored.
	/// </summary>
	protected System.Action<Veil> _inTappedAction;
	private FButton _veil = new FButton("Futile_White", "Futile_White");
	protected FSprite _spriteHole;

	public System.Action<Veil> tappedAction;

	public float defaultTapOutActiveDelay = 1f;

	protected float oldHeight;
	protected float oldWidth;

	public Veil(float alpha = 0.5f)
	{
		_veil.SetColors(new Color(0f, 0f, 0f), new Color(0f, 0f, 0f));
		_veil.alpha = alpha;
		_veil.SignalRelease += HandleTap;

		this.tappedAction = new Action<Veil>(PopupManager.Instance.OutsideTap);

		AddChild(_veil);

		Update();
	}

	protected void ActivateTapOutside()
	{
		// Copies tappedAction at activation time, so later changes to tappedAction take effect
		// only at the next activation.
		_inTappedAction = tappedAction;
	}

	public void ForceActivateTapOutside(float delay)
	{
		// Passing the current default does nothing; any other value replaces the pending
		// activation, and 0 or less activates at once.
		if(delay != defaultTapOutActiveDelay)
		{
			defaultTapOutActiveDelay = delay;
			Futile.instance.StopDelayedCall(ActivateTapOutside);
			if(delay <= 0)
			{
				ActivateTapOutside();
			}
			else
			{
				Futile.instance.StartDelayedCallback(ActivateTapOutside, delay);
			}
		}
	}

	public override void HandleAddedToStage()
	{
		Futile.screen.SignalResize += HandleResize;

		base.HandleAddedToStage();

		Futile.instance.StartDelayedCallback(ActivateTapOutside, defaultTapOutActiveDelay);

		HandleResize(false);
	}

	public override void HandleRemovedFromStage()
	{
		Futile.screen.SignalResize -= HandleResize;
		// Cancels the activation only if it has not fired yet, then clears taps so that a re-added
		// veil waits out the delay again.
		if(_inTappedAction ==null)
		{
			Futile.instance.StopDelayedCall(ActivateTapOutside);
		}
		_inTappedAction = null;

		if (_veil.sprite.shader is FSpriteHolesShader)
		{	// disable shader if needed
			(_veil.sprite.shader as FSpriteHolesShader).UpdateEveryFrameHole0(false);
		}


		base.HandleRemovedFromStage();
	}

	protected void HandleResize(bool wasOrientationChange)
	{
		// Rescales only when the screen size has changed; oldWidth and oldHeight start at 0.
		if (oldWidth != Futile.screen.width || oldHeight != Futile.screen.height)
		{
			oldWidth = Futile.screen.width;
			oldHeight = Futile.screen.height;
			Update();
		}
	}

	protected void HandleTap(FButton button)
	{
		if (_inTappedAction != null)
		{
			_inTappedAction(this);
		}
	}

	public void SetHole(FSprite sprite)
	{
		if (_spriteHole != null)
		{
			_spriteHole.RemoveFromContainer();
		}

		if (sprite == null)
		{	// remove hole
			_spriteHole = null;
			if (_veil.sprite.shader is FSpriteHolesShader)
			{	// disable shader if needed
				(_veil.sprite.shader as FSpriteHolesShader).UpdateEveryFrameHole0(false);
				_veil.sprite.shader = FShader.Basic;
			}
		}
		else
		{	// add new hole
			_spriteHole = sprite;
			// Alpha 0 hides the hole sprite; it only gives the hole shape to a new holes shader.
			sprite.alpha = 0f;

			FSpriteHolesShader shader = new FSpriteHolesShader();
			shader.SetHole0(sprite);
			_veil.sprite.shader = shader;

			if(sprite.container == null)
			{
				AddChild(sprite);
			}
		}
	}

	public FSprite spriteHole
	{
		get { return _spriteHole; }
	}

	public bool TapActivated()
	{
		return (_inTappedAction != null);
	}

	protected void Update()
	{
		// For example, a 16-wide texture rect on a 1024-wide screen gives scaleX 64.
		_veil.scaleX = Futile.screen.width / _veil.sprite.textureRect.width;
		_veil.scaleY = Futile.screen.height / _veil.sprite.textureRect.height;
	}
}
