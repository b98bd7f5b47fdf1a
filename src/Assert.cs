/*
 * Throws an Exception with a string.Format message when condition is false.
 */
using System;
using UnityEngine;
public class Assert
{
    public static void Be(bool condition, string msg, params object[] para)
    {
        if (!condition)
            throw new Exception(string.Format(msg, para));
    }
}
