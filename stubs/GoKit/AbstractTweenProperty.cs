// Stands in for GoKit (outside code): the base of what a tween changes on its target.
using System;

public abstract class AbstractTweenProperty
{
    protected bool _isRelative;
    protected GoTween _ownerTween;
    protected Func<float, float, float, float, float> _easeFunction;

    protected AbstractTweenProperty(bool isRelative)
    {
        _isRelative = isRelative;
    }

    /// <summary>
    /// Each tween works on its own copy of the configured property.
    /// </summary>
    public virtual AbstractTweenProperty clone()
    {
        return (AbstractTweenProperty)MemberwiseClone();
    }

    public virtual void init(GoTween owner, Func<float, float, float, float, float> easeFunction)
    {
        _ownerTween = owner;
        _easeFunction = easeFunction;
    }

    /// <summary>
    /// False when the target has nothing this property can change.
    /// </summary>
    public virtual bool validateTarget(object target)
    {
        return true;
    }

    /// <summary>
    /// Reads the start value when the tween begins.
    /// </summary>
    public abstract void prepareForUse();

    /// <summary>
    /// Sets the value for the time within the current iteration.
    /// </summary>
    public abstract void tick(float totalElapsedTime);

    /// <summary>
    /// Same class, and same property name for the named ones: two such tweens of one target
    /// drive the same thing.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null || obj.GetType() != GetType())
        {
            return false;
        }
        IGenericProperty named = this as IGenericProperty;
        return named == null || named.propertyName == ((IGenericProperty)obj).propertyName;
    }

    public override int GetHashCode()
    {
        IGenericProperty named = this as IGenericProperty;
        return GetType().GetHashCode() ^ (named == null ? 0 : named.propertyName.GetHashCode());
    }
}
