/*
 * Drives Android's vibrator service through the current Unity activity. A stored flag in
 * PlayerPrefs decides whether vibration runs.
 */
using UnityEngine;

/// <summary>
/// 端末の振動(AndroidのVibrator)。Activeがfalseの間は振動しない
/// </summary>
public static class VibratePlayer
{
	const string ACTIVE_KEY = "VibrateActive";

	/// <summary>振動の有効状態(端末に保存する)</summary>
	public static bool Active
	{
		// Defaults to 1 when no value is stored, so vibration is on at first.
		get { return PlayerPrefs.GetInt(ACTIVE_KEY, 1) != 0; }
		set { PlayerPrefs.SetInt(ACTIVE_KEY, value ? 1 : 0); }
	}

	/// <summary>秒数だけ振動する</summary>
	public static void PlayVibrate(float seconds)
	{
		if (!Active) return;
		// Android takes milliseconds; for example, 0.5 seconds becomes 500.
		Vibrator().Call("vibrate", (long)(seconds * 1000f));
	}

	public static void StopVibrate()
	{
		// Cancelling does not check Active.
		Vibrator().Call("cancel");
	}

	static AndroidJavaObject Vibrator()
	{
		// Only the UnityPlayer class handle is disposed; the returned vibrator object is not.
		using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			return player.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "vibrator");
		}
	}
}
