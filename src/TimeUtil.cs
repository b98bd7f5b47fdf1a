/*
 * Keeps a static offset between the device clock and a server Unix timestamp and applies it to
 * give server-aligned times. SetServerTS sets the offset; until it runs the offset is 0, so every
 * method returns plain device time.
 */
using UnityEngine;
using System;

public class TimeUtil : MonoBehaviour {
	private static int _serverTS = 0;
	private static int _serverOffset = 0;

	public static void SetServerTS(int sts)
	{
		_serverTS = sts;
		DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0);
		TimeSpan sinceEpoch = DateTime.UtcNow - startTime;
		double now = sinceEpoch.TotalSeconds;
		// The offset is device seconds minus server seconds, truncated to an int; for example,
		// device 1000.7 and server 990 give 10, so later reads subtract 10 seconds.
		_serverOffset = (int)now - _serverTS;
	}

	public static DateTime GetUtcTimeNow()
	{
		DateTime nowDateTime = System.DateTime.UtcNow;
		nowDateTime = nowDateTime.AddSeconds(-_serverOffset);
		return nowDateTime;
	}

	public static DateTime GetLocalTimeNow()
	{
		DateTime nowDateTime = System.DateTime.Now;
		// Applies the same server offset to local wall-clock time.
		nowDateTime = nowDateTime.AddSeconds(-_serverOffset);
		return nowDateTime;
	}

	public static int CompareLocalTimeTs(int sts)
	{
		int now = (int)GetLocalTS();
		if (now > sts)
		{
			return 1;
		}
		else if (now < sts)
		{
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Counts seconds since 1970 from the offset-adjusted UTC time, not the raw device clock.
	/// </summary>
	public static double GetLocalTS()
	{
		DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0);
		return (GetUtcTimeNow() - startTime).TotalSeconds;
	}

	public static DateTime GetServerTS(int sts)
	{
		DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0);
		startTime = startTime.AddSeconds(sts);
		return startTime;
	}

	public static int GetDayOfYear()
	{
		return GetUtcTimeNow().DayOfYear;
	}

	public static int GetDayOfMonth()
	{
		return GetUtcTimeNow().Day;
	}

	public static int GetMonth()
	{
		return GetUtcTimeNow().Month;
	}

	public static TimeSpan GetTimeSpanUtcNow(int since1970SecUtc)
	{
		DateTime startDt = GetServerTS(since1970SecUtc);
		return GetUtcTimeNow() - startDt;
	}

	public static double GetRemainTimeWithSince1970SecUtc(int since1970SecUtc, int expireSec)
	{
		DateTime startDt = GetServerTS(since1970SecUtc);
		TimeSpan ts = GetUtcTimeNow() - startDt;
		// A start at or after now returns the full expireSec; otherwise the remainder is clamped
		// at 0. With expireSec 300, a start 100 seconds ago gives 200 and one 400 seconds ago
		// gives 0.
		if(ts.TotalSeconds <= 0){
			return expireSec;
		}
		double remain = expireSec - ts.TotalSeconds;
		if (remain <= 0)
		{
			remain = 0;
		}
		return remain;
	}

	public static DateTime GetDateTimeWithTimeZoneOffset(int offsetSec)
	{
		DateTime now = GetUtcTimeNow();
		now = now.AddSeconds(offsetSec);
		return now;
	}
}
