/*
 * Gives Unix timestamps through DicoUtils; the parameterless form uses local DateTime.Now.
 */
using System;

public static class TimeUtils
{
    public static double DateTimeToUnixTimestamp()
    {
        return DateTimeToUnixTimestamp(DateTime.Now);
    }

    public static double DateTimeToUnixTimestamp(DateTime dateTime)
    {
        return DicoUtils.DateTimeToUnixTimestamp(dateTime);
    }
}
