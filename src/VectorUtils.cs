using System;
using UnityEngine;

public static class VectorUtils
{
    /// <summary>
    /// The vector's angle from the x axis, counter-clockwise, in degrees (-180 to 180).
    /// </summary>
    public static float Angle(Vector2 vector)
    {
        return (float)(Math.Atan2(vector.y, vector.x) * 180.0 / Math.PI);
    }
}
