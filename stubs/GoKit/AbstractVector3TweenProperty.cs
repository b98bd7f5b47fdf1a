// Stands in for GoKit (outside code): the base of Vector3 tweens of a Transform; the subclass sets
// _target, _startValue and _endValue, this works out the change.
using UnityEngine;

public abstract class AbstractVector3TweenProperty : AbstractTweenProperty
{
    protected Transform _target;
    protected Vector3 _originalEndValue;
    protected Vector3 _startValue;
    protected Vector3 _endValue;
    protected Vector3 _diffValue;

    protected AbstractVector3TweenProperty(Vector3 endValue, bool isRelative) : base(isRelative)
    {
        _originalEndValue = endValue;
    }

    /// <summary>
    /// A relative tween changes by the given vector itself.
    /// </summary>
    public override void prepareForUse()
    {
        if (_isRelative && !_ownerTween.isFrom)
        {
            _diffValue = _originalEndValue;
        }
        else
        {
            _diffValue = _endValue - _startValue;
        }
    }
}
