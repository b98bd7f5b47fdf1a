// Stands in for GoKit (outside code): ease functions by type, property access by name, and the
// unclamped lerps the property classes use.
using System;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;

public static class GoTweenUtils
{
    private const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static Func<float, float, float, float, float> easeFunctionForType(GoEaseType easeType)
    {
        switch (easeType)
        {
            case GoEaseType.SineIn:
                return ease(p => 1f - MathF.Cos(p * MathF.PI / 2f));
            case GoEaseType.SineOut:
                return ease(p => MathF.Sin(p * MathF.PI / 2f));
            case GoEaseType.SineInOut:
                return ease(p => (1f - MathF.Cos(p * MathF.PI)) / 2f);
            case GoEaseType.QuadOut:
                return ease(p => p * (2f - p));
            case GoEaseType.ExpoIn:
                return GoEaseExponential.EaseIn;
            case GoEaseType.ExpoOut:
                return GoEaseExponential.EaseOut;
            case GoEaseType.ExpoInOut:
                return GoEaseExponential.EaseInOut;
            case GoEaseType.ElasticOut:
                // Overshoots and settles: a period of 0.3 of the duration.
                return ease(p => p == 0f || p == 1f ? p : MathF.Pow(2f, -10f * p) * MathF.Sin((p - 0.075f) * 2f * MathF.PI / 0.3f) + 1f);
            case GoEaseType.BackOut:
                return ease(p => (p - 1f) * (p - 1f) * (2.70158f * (p - 1f) + 1.70158f) + 1f);
            default:
                return ease(p => p);
        }
    }

    /// <summary>
    /// t / d, 1 when d is 0.
    /// </summary>
    internal static float progress(float t, float d)
    {
        return d > 0f ? t / d : 1f;
    }

    private static Func<float, float, float, float, float> ease(Func<float, float> curve)
    {
        return (t, b, c, d) => b + c * curve(progress(t, d));
    }

    /// <summary>
    /// T is a Func of the property's type reading the target's property or field of that name, of
    /// any visibility; null when there is none.
    /// </summary>
    public static T getterForProperty<T>(object target, string propertyName) where T : class
    {
        return accessor<T>(target, propertyName, false);
    }

    /// <summary>
    /// T is an Action of the property's type writing it; null when there is none.
    /// </summary>
    public static T setterForProperty<T>(object target, string propertyName) where T : class
    {
        return accessor<T>(target, propertyName, true);
    }

    private static T accessor<T>(object target, string propertyName, bool setter) where T : class
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            PropertyInfo property = type.GetProperty(propertyName, MemberFlags);
            MethodInfo method = property == null ? null : setter ? property.GetSetMethod(true) : property.GetGetMethod(true);
            if (method != null)
            {
                return Delegate.CreateDelegate(typeof(T), target, method, false) as T;
            }
            FieldInfo field = type.GetField(propertyName, MemberFlags);
            if (field != null)
            {
                Expression member = Expression.Field(Expression.Constant(target), field);
                if (!setter)
                {
                    return Expression.Lambda<T>(member).Compile();
                }
                ParameterExpression value = Expression.Parameter(field.FieldType);
                return Expression.Lambda<T>(Expression.Assign(member, value), value).Compile();
            }
        }
        return null;
    }

    public static Color unclampedColorLerp(Color start, Color diff, float value)
    {
        return new Color(start.r + diff.r * value, start.g + diff.g * value, start.b + diff.b * value, start.a + diff.a * value);
    }

    public static Vector3 unclampedVector3Lerp(Vector3 start, Vector3 diff, float value)
    {
        return new Vector3(start.x + diff.x * value, start.y + diff.y * value, start.z + diff.z * value);
    }
}
