using System;

/// <summary>
/// Drives a wrapped tween property with an attenuation function (t, b, c, d) in place of its ease.
/// c, the wrapped property's change, fades by the tween's ease from full at the start to nothing at
/// the end, so the property comes back to its start value. The wrapped property is set every
/// frameMod frames, and on the last one.
/// </summary>
public class AttenuatedTweenProperty : AbstractTweenProperty
{
    protected AbstractTweenProperty _tweenProperty;
    protected Func<float, float, float, float, float> _attenuation;
    protected int _frameMod;
    protected int _frameCount;

    public AttenuatedTweenProperty(AbstractTweenProperty tweenProperty, Func<float, float, float, float, float> attenuation, int frameMod)
            : base(false)
    {
        _tweenProperty = tweenProperty;
        _attenuation = attenuation;
        _frameMod = frameMod;
    }

    public override AbstractTweenProperty clone()
    {
        AttenuatedTweenProperty copy = (AttenuatedTweenProperty)base.clone();
        copy._tweenProperty = _tweenProperty.clone();
        return copy;
    }

    public override void init(GoTween owner, Func<float, float, float, float, float> easeFunction)
    {
        base.init(owner, easeFunction);
        _tweenProperty.init(owner, (t, b, c, d) => _attenuation(t, b, c * easeFunction(t, 1f, -1f, d), d));
    }

    public override bool validateTarget(object target)
    {
        return _tweenProperty.validateTarget(target);
    }

    public override void prepareForUse()
    {
        _frameCount = 0;
        _tweenProperty.prepareForUse();
    }

    public override void tick(float totalElapsedTime)
    {
        if (_frameCount++ % _frameMod == 0 || totalElapsedTime >= _ownerTween.duration)
        {
            _tweenProperty.tick(totalElapsedTime);
        }
    }

    /// <summary>
    /// Equal when the wrapped properties are: both drive the same thing.
    /// </summary>
    public override bool Equals(object obj)
    {
        AttenuatedTweenProperty other = obj as AttenuatedTweenProperty;
        return other != null && _tweenProperty.Equals(other._tweenProperty);
    }

    public override int GetHashCode()
    {
        return _tweenProperty.GetHashCode();
    }
}
