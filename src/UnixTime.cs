using System;

/// <summary>
/// UnixTime ユーティリティ。
/// </summary>
public class UnixTime
{
	/// <summary>
	/// UNIX時間の原点.
	/// </summary>
	public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// UNIX時間に変換.
	/// </summary>
	/// <returns>UNIX時間</returns>
	/// <param name="dateTime">Date time.</param>
	public static double ToUnixTime(DateTime dateTime)
	{
		// Unspecified values are treated as local time here, unlike JapanTime, which treats them
		// as +9 hours.
		dateTime = dateTime.ToUniversalTime();
		return dateTime.Subtract(UnixEpoch).TotalSeconds;
	}

	/// <summary>
	/// UNIX時間をDateTimeに変換.
	/// </summary>
	/// <returns>UTC時間</returns>
	/// <param name="unixTime">Unix time.</param>
	public static DateTime ToDateTime(double unixTime)
	{
		// The result has Utc kind.
		return UnixEpoch.AddSeconds(unixTime);
	}
}
