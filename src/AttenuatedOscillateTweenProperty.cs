/*
 * Wraps another tween property with a sine easing b + c·sin(2πt/period), so the value swings
 * around its start with amplitude c and repeats every period units of t.
 */
using UnityEngine;

public class AttenuatedOscillateTweenProperty: AttenuatedTweenProperty
    {

        public AttenuatedOscillateTweenProperty(AbstractTweenProperty tweenPorperty, float period, int frameMod = 1)
                : base(tweenPorperty, (t, b, c, d) => { return b + c * Mathf.Sin (t * 2 * Mathf.PI / period); }, frameMod)
        {
        }
    }
