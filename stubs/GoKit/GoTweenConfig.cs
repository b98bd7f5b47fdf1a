// Stands in for GoKit (outside code): what a tween changes and how.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Offers only float, int and colour properties plus addTweenProperty, while GoKit's config also
/// has shortcuts such as position, scale and rotation.
/// </summary>
public class GoTweenConfig
{
    public List<AbstractTweenProperty> tweenProperties = new List<AbstractTweenProperty>();
    public float delay;
    public int iterations = 1;
    public GoLoopType loopType;
    public GoEaseType easeType = Go.defaultEaseType;
    public bool isFrom;
    public Action<AbstractGoTween> onCompleteHandler;
    public Action<AbstractGoTween> onBeginHandler;
    public Action<AbstractGoTween> onUpdateHandler;

    /// <summary>
    /// A relative endValue is added to the value the property has when the tween begins.
    /// </summary>
    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
    {
        return addTweenProperty(new FloatTweenProperty(propertyName, endValue, isRelative));
    }

    public GoTweenConfig intProp(string propertyName, int endValue, bool isRelative = false)
    {
        return addTweenProperty(new IntTweenProperty(propertyName, endValue, isRelative));
    }

    public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false)
    {
        return addTweenProperty(new ColorTweenProperty(propertyName, endValue, isRelative));
    }

    public GoTweenConfig addTweenProperty(AbstractTweenProperty tweenProperty)
    {
        tweenProperties.Add(tweenProperty);
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public GoTweenConfig setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    /// <summary>
    /// -1 repeats for ever; PingPong plays every other iteration backwards.
    /// </summary>
    public GoTweenConfig setIterations(int iterations, GoLoopType loopType)
    {
        this.iterations = iterations;
        this.loopType = loopType;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        onCompleteHandler = onComplete;
        return this;
    }

    public GoTweenConfig onBegin(Action<AbstractGoTween> onBegin)
    {
        onBeginHandler = onBegin;
        return this;
    }

    public GoTweenConfig onUpdate(Action<AbstractGoTween> onUpdate)
    {
        onUpdateHandler = onUpdate;
        return this;
    }
}
