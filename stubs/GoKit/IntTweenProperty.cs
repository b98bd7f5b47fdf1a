// Stands in for GoKit (outside code): tweens an int property or field of the target by name,
// rounding each value.
using System;

public class IntTweenProperty : AbstractTweenProperty, IGenericProperty
{
    public string propertyName { get; private set; }

    private Action<int> _setter;
    private int _originalEndValue;
    private int _startValue;
    private int _diffValue;

    public IntTweenProperty(string propertyName, int endValue, bool isRelative = false) : base(isRelative)
    {
        this.propertyName = propertyName;
        _originalEndValue = endValue;
    }

    public override bool validateTarget(object target)
    {
        _setter = GoTweenUtils.setterForProperty<Action<int>>(target, propertyName);
        return _setter != null;
    }

    public override void prepareForUse()
    {
        int current = GoTweenUtils.getterForProperty<Func<int>>(_ownerTween.target, propertyName)();
        int endValue = _isRelative ? current + _originalEndValue : _originalEndValue;
        _startValue = _ownerTween.isFrom ? endValue : current;
        _diffValue = (_ownerTween.isFrom ? current : endValue) - _startValue;
    }

    public override void tick(float totalElapsedTime)
    {
        _setter((int)Math.Round(_easeFunction(totalElapsedTime, _startValue, _diffValue, _ownerTween.duration)));
    }
}
