/*
 * Wraps a tween property with an easing that returns the start value plus a uniform random offset
 * in [-c, c], giving a jitter whose size is the change amount.
 */
using System;
using UnityEngine;

public class AttenuatedShakeTweenProperty: AttenuatedTweenProperty
{
    public AttenuatedShakeTweenProperty(AbstractTweenProperty tweenPorperty, int frameMod = 1)
            : base(tweenPorperty, (t, b, c, d) => { return b + UnityEngine.Random.Range (-c, c); },  frameMod)
    {
    }
}
