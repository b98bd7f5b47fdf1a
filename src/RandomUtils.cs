using UnityEngine;

public static class RandomUtils
{
    public static Color RandomColor()
    {
        return new Color(RXRandom.Float(), RXRandom.Float(), RXRandom.Float());
    }

    /// <summary>
    /// Each channel, alpha too, is moved by up to its variance either way, so a zero variance keeps it.
    /// </summary>
    public static Color RandomColor(Color color, Color variance)
    {
        return new Color(color.r + RXRandom.Range(-variance.r, variance.r), color.g + RXRandom.Range(-variance.g, variance.g),
            color.b + RXRandom.Range(-variance.b, variance.b), color.a + RXRandom.Range(-variance.a, variance.a));
    }

    /// <summary>
    /// A unit vector at a random angle.
    /// </summary>
    public static Vector2 RandomDirection()
    {
        return RXRandom.Vector2Normalized();
    }
}
