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
}
