using UnityEngine;

/// <summary>
/// The game's oscillation tweens: the property swings around its start value, one full sine every
/// period seconds, and settles back there at the end (see AttenuatedTweenProperty). The swing is
/// the amplitude when relative, else the distance from the start value to the amplitude.
/// </summary>
public static class GoTweenConfigOscillations
{
    public static GoTweenConfig oscillateFloatProp(this GoTweenConfig config, string propertyName, float amplitude, float period, bool isRelative, int frameMod = 1)
    {
        return config.addTweenProperty(new AttenuatedOscillateTweenProperty(new FloatTweenProperty(propertyName, amplitude, isRelative), period, frameMod));
    }

    public static GoTweenConfig oscillateColorProp(this GoTweenConfig config, string propertyName, Color amplitude, float period, bool isRelative)
    {
        return config.addTweenProperty(new AttenuatedOscillateTweenProperty(new ColorTweenProperty(propertyName, amplitude, isRelative), period));
    }
}
