using UnityEngine;

/// <summary>
/// A fan of FSunRay spread evenly around the origin. Each ray takes its own width, length and
/// colour, drawn around the given values: a value v with variation d gives v + random(-d, d), per
/// colour channel for colours. Changes are tweened for minTime + random(0, timeVariation) seconds
/// per ray; a duration of 0 or less applies them at once.
/// </summary>
public class FSunRaysBouquet : FContainer
{
    protected FSunRay[] _rays;

    public FSunRaysBouquet(int rayCount, float baseRadius, float baseWidth, float baseWidthVariation, float length, float lengthVariation, Color color, Color colorVariation)
    {
        _rays = new FSunRay[rayCount];
        for (int i = 0; i < rayCount; i++)
        {
            _rays[i] = new FSunRay(baseRadius, Vary(baseWidth, baseWidthVariation), Vary(length, lengthVariation), RandomUtils.RandomColor(color, colorVariation));
            _rays[i].rotation = 360f * i / rayCount;
            AddChild(_rays[i]);
        }
    }

    public void SetColor(Color color, Color colorVariation, float minTime, float timeVariation)
    {
        foreach (FSunRay ray in _rays)
        {
            ray.SetColor(RandomUtils.RandomColor(color, colorVariation), minTime + RXRandom.Float(timeVariation));
        }
    }

    public void SetLength(float length, float lengthVariation, float minTime, float timeVariation)
    {
        foreach (FSunRay ray in _rays)
        {
            ray.SetLength(Vary(length, lengthVariation), minTime + RXRandom.Float(timeVariation));
        }
    }

    protected static float Vary(float value, float variation)
    {
        return value + RXRandom.Range(-variation, variation);
    }
}
