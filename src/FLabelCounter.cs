/*
 * Shows a numeric label that can be set or tweened as either an int or a float; the display mode
 * follows whichever property was set last. Each setter rewrites the label text and requests a
 * layout. Layout then reports the label's scaled size as the container's size.
 */
using UnityEngine;

public class FLabelCounter : FLayoutContainer
{
	/// <summary>
	/// 0 while showing valInt and 1 while showing valFloat. The setters refresh the label when the
	/// mode changes, even if the value is equal.
	/// </summary>
	protected int _displayType;
	protected FLabel _label;
	protected float _valFloat;
	protected int _valInt;
	
	public FLabelCounter(string fontFile, FTextParams textParams, float size)
	{
		_label = new FLabel(fontFile, _valInt + string.Empty, textParams);
		// Scales the label so its text height equals size. For example, a 20-unit tall rect with
		// size 40 gives scale 2.
		_label.scale = size / _label.textRect.height;
		AddChild(_label);
	}

	public void GoTo(int val, float duration)
	{
		if (duration <= 0f)
		{
			Go.killAllTweensWithTarget(this);
			valInt = val;
		}
		else
		{
			// Reassigning the current value first switches the display to int mode, so the tweened
			// property matches what is shown.
			valInt = _valInt;
			Go.killAllTweensWithTarget(this);
			GoTweenConfig config = new GoTweenConfig().intProp("valInt", val).setEaseType(GoEaseType.ExpoOut);
			Go.to(this, duration, config);
		}
	}
	
	public void GoTo(float val, float duration)
	{
		if (duration <= 0f)
		{
			Go.killAllTweensWithTarget(this);
			valFloat = val;
		}
		else
		{
			valFloat = _valFloat;
			Go.killAllTweensWithTarget(this);
			GoTweenConfig config = new GoTweenConfig().floatProp("valFloat", val).setEaseType(GoEaseType.ExpoOut);
			Go.to(this, duration, config);
		}
	}
	
	public override void HandleAddedToStage()
	{
		base.HandleAddedToStage();
	}
	
	public override bool Layout()
	{
		float oldW = _width;
		float oldH = _height;
		
		_width = _label.textRect.width * _label.scaleX;
		_height = _label.textRect.height * _label.scaleY;
		
		// Size changes under 5 units are ignored, so the container does not jitter as digit widths
		// vary during a count.
		if (Mathf.Abs(_width - oldW) < 5)
		{
			_width = oldW;
		}
		
		if (Mathf.Abs(_height - oldH) < 5)
		{
			_height = oldH;
		}
		
		base.Layout();
		
		return (_width != oldW || _height != oldH);
	}
	
	public float valFloat
	{
		get { return _valFloat; }
		set
		{
			if (value != _valFloat || _displayType != 1)
			{
				_displayType = 1;
				_valFloat = value;
				
				_label.text = _valFloat + string.Empty;
				
				// if the display string is the same it will not trigger a layout, but display size is needed
				SetNeedLayout(false);
			}
		}
	}
	
	public int valInt
	{
		get { return _valInt; }
		set
		{
			if (value != _valInt || _displayType != 0)
			{
				_displayType = 0;
				_valInt = value;
				
				_label.text = _valInt + string.Empty;
				
				// if the display string is the same it will not trigger a layout, but display size is needed
				SetNeedLayout(false);
			}
		}
	}
}
