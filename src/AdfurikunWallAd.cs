/*
 * Holds the wall ad's inspector settings: its color theme and per-platform app IDs.
 */
using System;
using UnityEngine;

[Serializable]
public class AdfurikunWallAd {
	public enum WallAdTheme : int {
		RANDOM,
		DARK,
		LIGHT,
	}

	public WallAdTheme theme = WallAdTheme.RANDOM;

	public string iPhoneAppID;
	public string androidAppID;
}
