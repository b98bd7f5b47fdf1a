/*
 * Static state readable from anywhere: two flags and a version string.
 */
using UnityEngine;

public static class Cheats
{
	public static bool willReset;

	public static bool isGetVersion;

	public static string version = "1.0.0";
}
