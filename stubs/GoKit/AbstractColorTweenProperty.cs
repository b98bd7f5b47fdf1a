// Stands in for GoKit (outside code): the base of Color tweens (ColorTweenProperty is the game's
// copy in src/); the subclass sets _startValue and _endValue, this works out the change.
using UnityEngine;

public abstract class AbstractColorTweenProperty : AbstractTweenProperty
{
    protected Color _originalEndValue;
    protected Color _startValue;
    protected Color _endValue;
    protected Color _diffValue;

    protected AbstractColorTweenProperty(Color endValue, bool isRelative) : base(isRelative)
    {
        _originalEndValue = endValue;
    }

    /// <summary>
    /// A relative tween changes by the given colour itself.
    /// </summary>
    public override void prepareForUse()
    {
        if (_isRelative && !_ownerTween.isFrom)
        {
            _diffValue = _originalEndValue;
        }
        else
        {
            _diffValue = new Color(_endValue.r - _startValue.r, _endValue.g - _startValue.g, _endValue.b - _startValue.b, _endValue.a - _startValue.a);
        }
    }
}
