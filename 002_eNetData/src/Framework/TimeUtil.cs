using System;

/// <summary>
/// Server time is whole seconds since 1970-01-01 UTC; it is shown in the device's local time.
/// </summary>
public static class TimeUtil
{
	private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// The current time by the server clock that GameServer keeps.
	/// </summary>
	public static DateTime Now
	{
		get { return ConvertServerTime(GameServer.Instance.CurrentServerTime()); }
	}

	public static DateTime ConvertServerTime(long serverTime)
	{
		return Epoch.AddSeconds(serverTime).ToLocalTime();
	}

	public static string ServerTimeToString(long serverTime)
	{
		return ConvertServerTime(serverTime).ToString("yyyy-MM-dd HH:mm");
	}

	/// <summary>
	/// Splits whole seconds into hours, minutes and seconds, e.g. 3725 gives 1, 2, 5.
	/// </summary>
	public static void parseTime(long time, out long hour, out long min, out long sec)
	{
		hour = time / 3600;
		min = (time % 3600) / 60;
		sec = time % 60;
	}

	/// <summary>
	/// A countdown as hours:minutes:seconds, e.g. 3725.4 gives "01:02:05"; hours are not wrapped
	/// into days and time already passed shows "00:00:00".
	/// </summary>
	public static string RemainedTimeToString(double remained)
	{
		long hour, min, sec;
		parseTime(remained > 0.0 ? (long)remained : 0L, out hour, out min, out sec);
		return string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
	}
}
