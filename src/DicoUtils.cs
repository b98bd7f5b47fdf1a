/*
 * Small helpers: seconds from the Unix epoch (converted to local time) to a date, and a
 * dictionary's keys in default sort order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DicoUtils
{
	public static double DateTimeToUnixTimestamp(DateTime dateTime)
	{
		DateTime unixStart = new DateTime(1970, 1, 1);
		return (dateTime - unixStart.ToLocalTime()).TotalSeconds;
	}
	
	public static List<T> GetSortedKeys<T, U>(Dictionary<T, U> dico)
	{
		List<T> keys = new List<T>(dico.Keys);
		keys.Sort();
		
		return keys;
	}	
}
