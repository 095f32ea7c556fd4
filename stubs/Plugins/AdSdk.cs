// Stand-in for the ad SDKs behind AndroidJavaClass (Adfurikun, GameFeat; not rebuilt): no ad is shown.
// An interstitial or wall request is answered at once with the SDK's close callback, sent by name to
// the receiving object as the native plugin's UnitySendMessage does; each request is written to the log.
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class AdSdk
{
	/// <summary>The objects that the SDKs' callbacks are sent to.</summary>
	public const string AdfurikunReceiver = "AdfurikunUtility", GameFeatReceiver = "GameFeatManager";

	[ModuleInitializer]
	internal static void Register()
	{
		AndroidJavaClass.Handlers["jp.tjkapp.adfurikunsdk.AdfurikunController"] = (method, args) =>
		{
			if (method == "showIntersAd") { Debug.Log("ad: interstitial " + args[1] + " closed"); Send(AdfurikunReceiver, "IntersAdClose", args[1].ToString()); }
			else if (method == "showWallAd") { Debug.Log("ad: wall closed"); Send(AdfurikunReceiver, "WallAdClose", null); }
			else if (method == "showBannerAd" || method == "hideBannerAd") Debug.Log("ad: " + method + " " + args[1]);
		};
		AndroidJavaClass.Handlers["jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController"] = (method, args) =>
		{
			if (method != "show") return;
			Debug.Log("ad: game wall closed");
			Send(GameFeatReceiver, "didShowGameFeat", "");
			Send(GameFeatReceiver, "didCloseGameFeat", "");
		};
	}

	/// <summary>UnitySendMessage: the message to the active object of that name, if there is one.</summary>
	static void Send(string objectName, string method, string arg)
	{
		Transform t = Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>()).FirstOrDefault(x => x.name == objectName);
		if (t == null) return;
		if (arg == null) t.gameObject.SendMessage(method);
		else t.gameObject.SendMessage(method, arg);
	}
}
