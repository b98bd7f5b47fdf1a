// Stands in for GoKit (outside code): tweens a float property or field of the target by name.
using System;

public class FloatTweenProperty : AbstractTweenProperty, IGenericProperty
{
    public string propertyName { get; private set; }

    private Action<float> _setter;
    private float _originalEndValue;
    private float _startValue;
    private float _diffValue;

    public FloatTweenProperty(string propertyName, float endValue, bool isRelative = false) : base(isRelative)
    {
        this.propertyName = propertyName;
        _originalEndValue = endValue;
    }

    public override bool validateTarget(object target)
    {
        _setter = GoTweenUtils.setterForProperty<Action<float>>(target, propertyName);
        return _setter != null;
    }

    public override void prepareForUse()
    {
        float current = GoTweenUtils.getterForProperty<Func<float>>(_ownerTween.target, propertyName)();
        float endValue = _isRelative ? current + _originalEndValue : _originalEndValue;
        _startValue = _ownerTween.isFrom ? endValue : current;
        _diffValue = (_ownerTween.isFrom ? current : endValue) - _startValue;
    }

    public override void tick(float totalElapsedTime)
    {
        _setter(_easeFunction(totalElapsedTime, _startValue, _diffValue, _ownerTween.duration));
    }
}
