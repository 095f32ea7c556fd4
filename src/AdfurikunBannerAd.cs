/*
 * Holds the inspector settings for one banner ad: its screen position, its Android transition
 * effect, whether it starts visible, and its per-platform app IDs.
 */
using System;
using UnityEngine;

[Serializable]
public class AdfurikunBannerAd {
	public enum Position {
		TOP,
		BOTTOM,
	}
	public enum AndroidTransition : int {
		NOTHING,
		RANDOM,
		SLIDE_FROM_RIGHT,
		SLIDE_FROM_LEFT,
		SLIDE_FROM_TOP,
		SLIDE_FROM_BOTTOM,
		FADEIN_FADEOUT,
	}

	public Position position;
	public AndroidTransition transition = AndroidTransition.NOTHING;
	public bool visible;
	public string iPhoneAppID;
	public string androidAppID;
}
