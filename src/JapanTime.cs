using System;

/// <summary>
/// 日本時間用ユーティリティ.
/// C#では、DateTimeのDateTimeKindでデフォなDateTimeKind.Localがサポートされていないので
/// 強制的に日本時間で管理.
/// </summary>
public class JapanTime
{
	/// <summary>
	/// UNIX時間の原点.
	/// </summary>
	public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// 日本標準時の時差をTimeSpan形式で定義.
	/// </summary>
	public static readonly TimeSpan TimeDifference = TimeSpan.FromHours(9);

	/// <summary>
	/// 現在時刻を日本標準時で取得.
	/// </summary>
	public static DateTime Now
	{
		get
		{
			return Convert(DateTime.Now);
		}
	}

	/// <summary>
	/// 日本標準時に変換
	/// </summary>
	/// <returns>日本時間</returns>
	/// <param name="time">Time.</param>
	public static DateTime Convert(DateTime time)
	{
		// Unspecified values are taken to be Japan time already and pass through unchanged; only
		// Local and Utc values are shifted.
		if (time.Kind == DateTimeKind.Unspecified)
		{
			// 変換する必要なし.
			return time;
		}

		// The result is Unspecified, so converting it again returns it as it is. For example,
		// 15:00 UTC becomes 00:00 on the next day.
		return DateTime.SpecifyKind(time.ToUniversalTime().Add(TimeDifference), DateTimeKind.Unspecified);
	}

	/// <summary>
	/// Timestamp to DateTime.
	/// </summary>
	/// <returns>日本時間</returns>
	/// <param name="timestamp">Timestamp.</param>
	public static DateTime ToDateTime(string timestamp)
	{
		return DateTime.Parse(timestamp);
	}

	/// <summary>
	/// UNIX時間をDateTimeに変換.
	/// </summary>
	/// <returns>日本時間</returns>
	/// <param name="unixTime">Unix time.</param>
	public static DateTime ToDateTime(double unixTime)
	{
		// The epoch is Utc, so the sum is Utc and Convert shifts it by nine hours.
		return Convert(UnixEpoch.AddSeconds(unixTime));
	}

	/// <summary>
	/// UNIX時間に変換.
	/// </summary>
	/// <returns>UNIX時間</returns>
	/// <param name="dateTime">Date time.</param>
	public static double ToUnixTime(DateTime dateTime)
	{
		if (dateTime.Kind == DateTimeKind.Unspecified)
		{
			// Unspecified is read as +9 hours, matching what Convert returns, so
			// ToUnixTime(ToDateTime(t)) gives back t.
			return new DateTimeOffset(dateTime, TimeDifference).ToUniversalTime().Subtract(UnixEpoch).TotalSeconds;
		}
		else
		{
			return dateTime.ToUniversalTime().Subtract(UnixEpoch).TotalSeconds;
		}
	}

	/// <summary>
	/// Timestamp形式の文字（"yyyy/MM/dd HH:mm:ss"）に変換.
	/// </summary>
	/// <returns>日本時間</returns>
	/// <param name="time">Time.</param>
	public static string ToTimestamp(DateTime time, string format = "yyyy/MM/dd HH:mm:ss")
	{
		return Convert(time).ToString(format);
	}
}
