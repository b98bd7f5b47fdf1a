using System;
using UnityEngine;

/// <summary>
/// simple Color tween for any non-special color that applies to a public property or method that takes a Color.
/// allows for both (action:Color) and (object.setPropertyName(Color)) methods
/// </summary>
public class ColorTweenProperty : AbstractColorTweenProperty, IGenericProperty
{
	/// <summary>
	/// Set once from the constructor; this is the name the getter and setter are looked up by.
	/// </summary>
	public string propertyName{ get; private set; }

	Action<Color> _setter;


	public ColorTweenProperty( string propertyName, Color endValue, bool isRelative = false ) : base( endValue, isRelative )
	{
		this.propertyName = propertyName;
	}


	public override void prepareForUse()
	{
		// The getter is fetched here, so the start colour is the target's value when the tween
		// begins, not when it was built.
		var getter = GoTweenUtils.getterForProperty<Func<Color>>( _ownerTween.target, propertyName );

		// Restore the configured end first, because a from-tween overwrites _endValue and a reused
		// tween must start again from the original.
		_endValue = _originalEndValue;

		// handle our isFrom check now that we have a target and the easeType
		if (_ownerTween.isFrom) {
			_startValue = _endValue;
			_endValue = getter();
		} else {
			_startValue = getter();
		}

		base.prepareForUse();
	}


	public override void tick( float totalElapsedTime )
	{
		// The lerp is unclamped, so eases that overshoot push the colour past the end value.
		var easedValue = _easeFunction( totalElapsedTime, 0, 1, _ownerTween.duration );
		var colorValue = GoTweenUtils.unclampedColorLerp( _startValue, _diffValue, easedValue );
		_setter( colorValue );
	}


	public override bool validateTarget( object target )
	{
		// The setter is cached for tick; false means the target has no matching Color property or
		// method.
		_setter = GoTweenUtils.setterForProperty<Action<Color>>( target, propertyName );
		return _setter != null;
	}

}
