/*
 * Holds the inspector settings for one interstitial ad: its display frequency and limit, its
 * per-platform app IDs and its dialog texts.
 */
using System;
using UnityEngine;

[Serializable]
public class AdfurikunIntersAd {
	public int frequency;
	public int max;

	public string iPhoneAppID;
	public string androidAppID;

	public string titleBarText;
	public string intersadButtonName;
	public string customButtonName;
}
