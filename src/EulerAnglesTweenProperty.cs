using System;
using UnityEngine;

/// <summary>
/// rotation tween that takes eulerAngles as a Vector3 so values greater than 359/-359 can be specified.
/// Normal rotation looses track of rotations greater than 360 and will start and back done outside the 0-360 range.
/// </summary>
public class EulerAnglesTweenProperty : AbstractVector3TweenProperty
{
	bool _useLocalEulers;

	public bool useLocalEulers
	{
		get
		{
			return _useLocalEulers;
		}
	}

	public EulerAnglesTweenProperty( Vector3 endValue, bool isRelative = false, bool useLocalEulers = false ) : base( endValue, isRelative )
	{
		_useLocalEulers = useLocalEulers;
	}


	/// <summary>
	/// Also equal to a RotationTweenProperty that uses the same local or world setting.
	/// </summary>
	public override bool Equals(object obj)
	{
		if( base.Equals( obj ) )
			return _useLocalEulers == ( (EulerAnglesTweenProperty)obj )._useLocalEulers;

		var rot = obj as RotationTweenProperty;
		if( rot != null )
			return _useLocalEulers == rot.useLocalRotation;

		return false;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public override void prepareForUse()
	{
		// The target must be a Transform; otherwise _target is null and the reads below throw.
		_target = _ownerTween.target as Transform;

		_endValue = _originalEndValue;

		// handle our isFrom check now that we have a target
		if( _ownerTween.isFrom )
		{
			// For a from-tween the given value becomes the start and the current rotation becomes
			// the end.
			_startValue = _endValue;

			if( _useLocalEulers )
				_endValue = _target.localEulerAngles;
			else
				_endValue = _target.eulerAngles;
		}
		else
		{
			// Unity reports these angles within 0 to 360, so only the given value can lie outside
			// that range.
			if( _useLocalEulers )
				_startValue = _target.localEulerAngles;
			else
				_startValue = _target.eulerAngles;
		}

		base.prepareForUse();
	}

	public override void tick( float totalElapsedTime )
	{
		var easedValue = _easeFunction( totalElapsedTime, 0, 1, _ownerTween.duration );
		// Angles are lerped as plain numbers, so z from 0 to 720 spins twice, and halfway writes
		// 360.
		var lerpVal = GoTweenUtils.unclampedVector3Lerp( _startValue, _diffValue, easedValue );
		if( _useLocalEulers )
			_target.localEulerAngles = lerpVal;
		else
			_target.eulerAngles = lerpVal;
	}

}
