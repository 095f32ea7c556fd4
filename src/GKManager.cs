/*
 * Stands in for GameCenter on platforms without it. Every method only writes a log line and shows
 * no UI.
 */
using UnityEngine;

/// <summary>
/// GameCenter(iOS)。Androidでは使わない
/// </summary>
public static class GKManager
{
	public static void Auth()
	{
		Debug.Log("GKManager.Auth: GameCenter is not on this platform");
	}

	public static void ShowAchievement()
	{
		Debug.Log("GKManager.ShowAchievement: GameCenter is not on this platform");
	}

	public static void ShowLeaderboard()
	{
		Debug.Log("GKManager.ShowLeaderboard: GameCenter is not on this platform");
	}

	/// <summary>
	/// Logs the requested leaderboard id and time scope so the call can still be traced.
	/// </summary>
	public static void ShowLeaderboard(string id, UnityEngine.SocialPlatforms.TimeScope timeScope)
	{
		Debug.Log("GKManager.ShowLeaderboard " + id + " " + timeScope + ": GameCenter is not on this platform");
	}
}
