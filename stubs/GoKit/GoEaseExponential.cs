// Stands in for GoKit (outside code): the exponential ease functions, in the (t, b, c, d) form:
// the value at time t of a change c from b over the duration d.
using System;

public static class GoEaseExponential
{
    public static float EaseIn(float t, float b, float c, float d)
    {
        float p = GoTweenUtils.progress(t, d);
        return b + c * (p == 0f ? 0f : MathF.Pow(2f, 10f * (p - 1f)));
    }

    public static float EaseOut(float t, float b, float c, float d)
    {
        float p = GoTweenUtils.progress(t, d);
        return b + c * (p == 1f ? 1f : 1f - MathF.Pow(2f, -10f * p));
    }

    public static float EaseInOut(float t, float b, float c, float d)
    {
        float p = GoTweenUtils.progress(t, d);
        if (p == 0f || p == 1f)
        {
            return b + c * p;
        }
        return b + c * (p < 0.5f ? MathF.Pow(2f, 20f * p - 10f) / 2f : 1f - MathF.Pow(2f, 10f - 20f * p) / 2f);
    }
}
