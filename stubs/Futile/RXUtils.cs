// Stands in for Futile's RX utilities (outside code): RXRandom, RXColor, RXColorHSL and the Rect and
// Color extensions, written from their callers in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class RXRandom
{
    private static System.Random _random = new System.Random();

    public static float Float()
    {
        return (float)_random.NextDouble();
    }

    public static float Float(float max)
    {
        return (float)_random.NextDouble() * max;
    }

    public static int Int(int max)
    {
        return _random.Next(max);
    }

    /// <summary>
    /// From min to max, max excluded.
    /// </summary>
    public static int Range(int min, int max)
    {
        return _random.Next(min, max);
    }

    public static float Range(float min, float max)
    {
        return min + (float)_random.NextDouble() * (max - min);
    }

    public static T AnyItem<T>(List<T> items)
    {
        return items[_random.Next(items.Count)];
    }

    /// <summary>
    /// A unit vector in a random direction.
    /// </summary>
    public static Vector2 Vector2Normalized()
    {
        float angle = Float(Mathf.PI * 2f);
        return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
    }
}

/// <summary>
/// A colour as hue, saturation and lightness, each from 0 to 1.
/// </summary>
public class RXColorHSL
{
    public float h;
    public float s;
    public float l;
}

public static class RXColor
{
    public static RXColorHSL HSLFromColor(Color color)
    {
        float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
        float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
        RXColorHSL hsl = new RXColorHSL();
        hsl.l = (max + min) * 0.5f;
        float delta = max - min;
        if (delta == 0f)
        {
            return hsl;
        }
        hsl.s = hsl.l > 0.5f ? delta / (2f - max - min) : delta / (max + min);
        if (max == color.r)
        {
            hsl.h = (color.g - color.b) / delta + (color.g < color.b ? 6f : 0f);
        }
        else if (max == color.g)
        {
            hsl.h = (color.b - color.r) / delta + 2f;
        }
        else
        {
            hsl.h = (color.r - color.g) / delta + 4f;
        }
        hsl.h /= 6f;
        return hsl;
    }

    public static Color ColorFromHSL(float h, float s, float l, float a)
    {
        if (s == 0f)
        {
            return new Color(l, l, l, a);
        }
        float q = l < 0.5f ? l * (1f + s) : l + s - l * s;
        float p = 2f * l - q;
        return new Color(HueToChannel(p, q, h + 1f / 3f), HueToChannel(p, q, h), HueToChannel(p, q, h - 1f / 3f), a);
    }

    private static float HueToChannel(float p, float q, float t)
    {
        t -= (float)Math.Floor(t);
        if (t < 1f / 6f)
        {
            return p + (q - p) * 6f * t;
        }
        if (t < 0.5f)
        {
            return q;
        }
        if (t < 2f / 3f)
        {
            return p + (q - p) * (2f / 3f - t) * 6f;
        }
        return p;
    }
}

public static class RXRectExtensions
{
    /// <summary>
    /// Whether the two rectangles overlap.
    /// </summary>
    public static bool CheckIntersect(Rect a, Rect b)
    {
        return a.x < b.x + b.width && b.x < a.x + a.width && a.y < b.y + b.height && b.y < a.y + a.height;
    }

    /// <summary>
    /// The rectangle grown by amount on every side.
    /// </summary>
    public static Rect CloneWithExpansion(this Rect rect, float amount)
    {
        return new Rect(rect.x - amount, rect.y - amount, rect.width + amount * 2f, rect.height + amount * 2f);
    }
}

public static class RXColorExtensions
{
    public static Color CloneWithNewAlpha(this Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }
}
