// Stand-in for SocialConnector, the native share sheet (not rebuilt): a share is written to the log.
using UnityEngine;

public static class SocialConnector
{
	public static void LineShare(string text, string url) { Debug.Log("share LINE: " + text + " " + url); }
	public static void TwitterShare(string text, string url, string imagePath) { Debug.Log("share Twitter: " + text + " " + url + " " + imagePath); }
	public static void FacebookShare(string text, string url, string imagePath) { Debug.Log("share Facebook: " + text + " " + url + " " + imagePath); }
}
