using System;

public static class CodeUtils
{
    /// <summary>
    /// Throws if value names no member of T.
    /// </summary>
    public static T ParseEnum<T>(string value)
    {
        return (T)Enum.Parse(typeof(T), value);
    }
}
