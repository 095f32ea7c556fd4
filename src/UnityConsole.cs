using UnityEngine;

/// <summary>
/// ログ出力
/// </summary>
public static class UnityConsole
{
	/// <summary>
	/// Each method passes the message unchanged to the matching Debug log level.
	/// </summary>
	public static void Info(string message)
	{
		Debug.Log(message);
	}

	public static void Warning(string message)
	{
		Debug.LogWarning(message);
	}

	public static void Error(string message)
	{
		Debug.LogError(message);
	}
}
