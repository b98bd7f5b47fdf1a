// Stands in for GoKit (outside code): one tween of a target's properties.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoTween : AbstractGoTween
{
    public bool isFrom { get; private set; }
    public GoEaseType easeType { get; private set; }

    private List<AbstractTweenProperty> _tweenProperties = new List<AbstractTweenProperty>();

    /// <summary>
    /// Takes its own copy of each configured property, so one config can serve several tweens. A
    /// property the target lacks is left out.
    /// </summary>
    public GoTween(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null)
    {
        this.target = target;
        this.duration = duration;
        delay = config.delay;
        iterations = config.iterations;
        loopType = config.loopType;
        easeType = config.easeType;
        isFrom = config.isFrom;
        _onComplete = onComplete ?? config.onCompleteHandler;
        _onBegin = config.onBeginHandler;
        _onUpdate = config.onUpdateHandler;

        Func<float, float, float, float, float> easeFunction = GoTweenUtils.easeFunctionForType(easeType);
        foreach (AbstractTweenProperty configured in config.tweenProperties)
        {
            AbstractTweenProperty property = configured.clone();
            property.init(this, easeFunction);
            if (property.validateTarget(target))
            {
                _tweenProperties.Add(property);
            }
            else
            {
                IGenericProperty named = property as IGenericProperty;
                Debug.LogWarning("GoKit: " + target + " has no " + (named != null ? named.propertyName : property.GetType().Name) + " to tween");
            }
        }
    }

    /// <summary>
    /// Start values are read here, when the delay is over.
    /// </summary>
    protected override void begin()
    {
        Go.applyDuplicatePropertyRule(this);
        foreach (AbstractTweenProperty property in _tweenProperties)
        {
            property.prepareForUse();
        }
    }

    protected override void setTime(float iterationTime)
    {
        foreach (AbstractTweenProperty property in _tweenProperties)
        {
            property.tick(iterationTime);
        }
    }

    /// <summary>
    /// Called on this running tween when newer, a tween of the same target, begins.
    /// </summary>
    internal void removeDuplicateProperties(GoTween newer, GoDuplicatePropertyRuleType rule)
    {
        foreach (AbstractTweenProperty property in newer._tweenProperties.ToArray())
        {
            if (_tweenProperties.Contains(property))
            {
                if (rule == GoDuplicatePropertyRuleType.DontAddCurrentProperty)
                {
                    newer._tweenProperties.Remove(property);
                }
                else
                {
                    _tweenProperties.Remove(property);
                }
            }
        }
        if (rule == GoDuplicatePropertyRuleType.RemoveRunningProperty && _tweenProperties.Count == 0)
        {
            destroy();
        }
    }
}
