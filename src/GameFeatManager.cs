/*
 * Activates an Android plugin through JNI when the object starts and again each time the app
 * resumes, and keeps that object across scene loads. Both the start and resume paths look up the
 * current Unity activity and pass it to the plugin's static `activateGF` with three false flags.
 * `OnMoreGame` builds a controller object and calls its `show` with the activity.
 */
using UnityEngine;

public class GameFeatManager : MonoBehaviour {

	AndroidJavaClass plugin;
	AndroidJavaClass unityPlayer;
	AndroidJavaClass gfAppController;
	AndroidJavaObject activity;

	void Awake(){
		// Keeping the object alive across scenes lets the resume handler keep running after scene
		// changes.
		DontDestroyOnLoad(gameObject);
	}
	void Start () {
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		plugin.CallStatic("activateGF",activity, false, false, false);

	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		// A false value means the app is resuming, so activation is repeated only then.
		if (!pauseStatus) {
			unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
			plugin.CallStatic("activateGF",activity, false, false, false);
		}
	}
	void Update () {
	
	}
	void didShowGameFeat(string msg){
	}
	void didCloseGameFeat(string msg){
	}
	void OnMoreGame(){
		AndroidJavaObject gf = new AndroidJavaObject ("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
		// These locals shadow the fields, so the fields stay as `Start` or the last resume set
		// them.
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		gf.Call ("show", activity);
		
	}
}
