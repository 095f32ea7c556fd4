/*
 * Connects a Unity scene to an Android ad controller through JNI. Awake keeps a single instance
 * that persists across scenes. Start initializes the controller and registers the banner,
 * interstitial and wall settings set in the inspector. The public methods then forward show, hide
 * and add requests together with the current activity. Interstitial and wall requests remember the
 * GameObject that asked for them, and the callback methods pass the outcome to it with SendMessage
 * and then clear it so that a new request is accepted. Off Android no native call is made, but
 * interstitial and wall requests still record who asked.
 */
using UnityEngine;

public class AdfurikunUtility : MonoBehaviour {
	public enum TestMode {
		TEST,
		PRODUCT,
	}
	public enum AdSize {
		BANNER,
		ICON,
	}

	/// <summary>
	/// Sent to the controller as its int value: TEST is 0 and PRODUCT is 1.
	/// </summary>
	public TestMode testMode = TestMode.TEST;

	/// <summary>
	/// Start registers these in array order, and showBannerAd and hideBannerAd ignore any index at
	/// or past this array's length.
	/// </summary>
	public AdfurikunBannerAd[] bannerAd;

	public AdfurikunIntersAd[] intersAd;

	public AdfurikunWallAd wallAd;

	/// <summary>
	/// The object waiting for the result of the current interstitial. While it is non-null a
	/// request is pending, and showIntersAd ignores further calls until one of the Inters callbacks
	/// clears it.
	/// </summary>
	private GameObject intersSrcObject;
	/// <summary>
	/// The same pending-request guard for the wall ad, cleared by WallAdClose or WallAdError.
	/// </summary>
	private GameObject wallSrcObject;

	// アドフリくんの機能
	private static AdfurikunUtility mInstance = null;
	public static AdfurikunUtility instance {
		get { return mInstance; }
	}

	/// <summary>
	/// The first instance becomes the global one and survives scene loads. Any later copy destroys
	/// its whole GameObject, so only one instance is ever reachable through the instance property.
	/// </summary>
	public void Awake() {
		if( mInstance == null ) {
			mInstance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	public void OnDestroy() {
		if( Application.isEditor ) return;
	}
	
	/// <summary>
	/// Forwards Unity's pause and resume to the controller along with the current activity.
	/// </summary>
	public void OnApplicationPause( bool pause ) {
		if( Application.isEditor ) return;
        if( Application.platform == RuntimePlatform.Android ) {
			AndroidJavaClass ADFURIKUNAndroid = new AndroidJavaClass( "jp.tjkapp.adfurikunsdk.AdfurikunController" );
			AndroidJavaClass UnityAndroid = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
			AndroidJavaObject currentActivity = UnityAndroid.GetStatic<AndroidJavaObject>( "currentActivity" );

			ADFURIKUNAndroid.CallStatic( "onPause", currentActivity, pause );
		}
	}


	// 初期化
	private float androidDensity = 1.0f;
	/// <summary>
	/// Does nothing in the editor or on other platforms. On Android, androidDensity stays at 1.0
	/// unless all the display lookups at the end succeed.
	/// </summary>
	public void Start () {
		if( Application.isEditor ) return;
		if( Application.platform == RuntimePlatform.Android ) {
			AndroidJavaClass ADFURIKUNAndroid = new AndroidJavaClass( "jp.tjkapp.adfurikunsdk.AdfurikunController" );
			AndroidJavaClass UnityAndroid = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
			AndroidJavaObject currentActivity = UnityAndroid.GetStatic<AndroidJavaObject>( "currentActivity" );
			
			// Runs before the registrations below so the controller is initialized before any ad
			// settings reach it.
			ADFURIKUNAndroid.CallStatic( "adfurikunInitialize", currentActivity, (int)testMode );
			
			// Position and transition are sent as enum ints, for example BOTTOM as 1 and
			// FADEIN_FADEOUT as 6.
			foreach( AdfurikunBannerAd b in bannerAd ) {
				ADFURIKUNAndroid.CallStatic( "addBannerAd", currentActivity, b.androidAppID, (int)b.position, (int)b.transition, b.visible );
			}

			foreach( AdfurikunIntersAd i in intersAd ) {
				ADFURIKUNAndroid.CallStatic( "addIntersAdSetting", currentActivity, i.androidAppID, i.titleBarText, i.frequency, i.max, i.intersadButtonName, i.customButtonName );
			}
			
			// The wall ad is registered only when an Android ID has been entered, so an empty ID
			// skips it.
			if( wallAd.androidAppID.Length > 0 ) {
				ADFURIKUNAndroid.CallStatic( "initializeWallAdSetting", currentActivity, wallAd.androidAppID, (int)wallAd.theme );
			}
			// Reads the screen density through window manager, default display and DisplayMetrics.
			// If any step returns null, the density stays 1.0 and the preset sizes in
			// addCustomSizeAd fall back to unscaled values.
			AndroidJavaObject manager = currentActivity.Call<AndroidJavaObject>("getWindowManager");
			if( manager != null ) {
				AndroidJavaObject disp = manager.Call<AndroidJavaObject>("getDefaultDisplay");
				if( disp != null ) {
					AndroidJavaObject metrics = new AndroidJavaObject( "android.util.DisplayMetrics" );
					disp.Call( "getMetrics", metrics );
					androidDensity = metrics.Get<float>( "density" );
				}
			}
		}
	}
	

    public void hideBannerAd( int index ) {
		// Only indices below the configured banner count are forwarded.
		if( index >= bannerAd.Length ) return;
		if( Application.platform == RuntimePlatform.Android ) {
			AndroidJavaClass ADFURIKUNAndroid = new AndroidJavaClass( "jp.tjkapp.adfurikunsdk.AdfurikunController" );
			AndroidJavaClass UnityAndroid = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
			AndroidJavaObject currentActivity = UnityAndroid.GetStatic<AndroidJavaObject>( "currentActivity" );

			ADFURIKUNAndroid.CallStatic( "hideBannerAd", currentActivity, index );
		}
	}

    public void showBannerAd( int index ) {
		if( index >= bannerAd.Length ) return;
		if( Application.platform == RuntimePlatform.Android ) {
			AndroidJavaClass ADFURIKUNAndroid = new AndroidJavaClass( "jp.tjkapp.adfurikunsdk.AdfurikunController" );
			AndroidJavaClass UnityAndroid = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
			AndroidJavaObject currentActivity = UnityAndroid.GetStatic<AndroidJavaObject>( "currentActivity" );

			ADFURIKUNAndroid.CallStatic( "showBannerAd", currentActivity, index );
		}
	}
	
    /// <summary>
    /// Converts a preset size to pixels using the density read in Start, adding 0.5 to each
    /// dimension. At density 2.0, BANNER becomes 640.5 by 100.5 and ICON becomes 146.5 by 150.5.
    /// Before Start reads the density, the factor is 1.0.
    /// </summary>
    public void addCustomSizeAd( string appid, float x, float y, AdSize adsize, AdfurikunBannerAd.AndroidTransition transition, bool visible ) {
		if( Application.platform == RuntimePlatform.Android ) {
			switch( adsize ) {
			case AdSize.BANNER:
				addCustomSizeAd( appid, x, y, 320 * androidDensity + 0.5f, 50 * androidDensity + 0.5f, transition, visible );
				break;
			case AdSize.ICON:
				addCustomSizeAd( appid, x, y, 73 * androidDensity + 0.5f, 75 * androidDensity + 0.5f, transition, visible );
				break;
			}
		}
	}
	
    /// <summary>
    /// Sends the position and the already-scaled size unchanged, with the transition as its int
    /// value.
    /// </summary>
    public void addCustomSizeAd( string appid, float x, float y, float width, float height, AdfurikunBannerAd.AndroidTransition transition, bool visible ) {
		if( Application.platform == RuntimePlatform.Android ) {
			AndroidJavaClass ADFURIKUNAndroid = new AndroidJavaClass( "jp.tjkapp.adfurikunsdk.AdfurikunController" );
			AndroidJavaClass UnityAndroid = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
			AndroidJavaObject currentActivity = UnityAndroid.GetStatic<AndroidJavaObject>( "currentActivity" );

			ADFURIKUNAndroid.CallStatic( "addCustomSizeAd", currentActivity, appid, x, y, width, height, (int)transition, visible );
		}
	}
	
    public void hideCustomSizeAd( int index ) {
		if( Application.platform == RuntimePlatform.Android ) {
			AndroidJavaClass ADFURIKUNAndroid = new AndroidJavaClass( "jp.tjkapp.adfurikunsdk.AdfurikunController" );
			AndroidJavaClass UnityAndroid = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
			AndroidJavaObject currentActivity = UnityAndroid.GetStatic<AndroidJavaObject>( "currentActivity" );

			ADFURIKUNAndroid.CallStatic( "hideCustomSizeAd", currentActivity, index );
		}
	}

    public void showCustomSizeAd( int index ) {
		if( Application.platform == RuntimePlatform.Android ) {
			AndroidJavaClass ADFURIKUNAndroid = new AndroidJavaClass( "jp.tjkapp.adfurikunsdk.AdfurikunController" );
			AndroidJavaClass UnityAndroid = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
			AndroidJavaObject currentActivity = UnityAndroid.GetStatic<AndroidJavaObject>( "currentActivity" );

			ADFURIKUNAndroid.CallStatic( "showCustomSizeAd", currentActivity, index );
		}
	}

    public void cancelIntersAd( ) {
		if( Application.platform == RuntimePlatform.Android ) {
			AndroidJavaClass ADFURIKUNAndroid = new AndroidJavaClass( "jp.tjkapp.adfurikunsdk.AdfurikunController" );
			AndroidJavaClass UnityAndroid = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
			AndroidJavaObject currentActivity = UnityAndroid.GetStatic<AndroidJavaObject>( "currentActivity" );

			ADFURIKUNAndroid.CallStatic( "cancelIntersAd", currentActivity );
		}
	}

    /// <summary>
    /// If a request is still pending, the call is dropped without showing anything and the new
    /// caller is never notified. Out-of-range indices are rejected before any state changes.
    /// </summary>
    public void showIntersAd( GameObject intersSrcObject, int index ) {
		if( index >= intersAd.Length ) return;
		if( this.intersSrcObject == null ) {
			this.intersSrcObject = intersSrcObject;
			if( Application.platform == RuntimePlatform.Android ) {
				AndroidJavaClass ADFURIKUNAndroid = new AndroidJavaClass( "jp.tjkapp.adfurikunsdk.AdfurikunController" );
				AndroidJavaClass UnityAndroid = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
				AndroidJavaObject currentActivity = UnityAndroid.GetStatic<AndroidJavaObject>( "currentActivity" );

				ADFURIKUNAndroid.CallStatic( "showIntersAd", currentActivity, index );
			}
		}
	}

    /// <summary>
    /// Receives the ad index as a string. It only reports to the waiting object if the string
    /// parses, but it always clears the pending state.
    /// </summary>
    public void IntersAdClose( string str_index ) {
		if( this.intersSrcObject != null) {
			int index = -1;
			try {
				// A parse failure is swallowed and leaves index at -1, which suppresses the
				// message below.
				index = int.Parse( str_index );
			} catch {
			}
			if( index != -1 ) {
				intersSrcObject.SendMessage( "AdfurikunIntersAdClose", index );
			}
			// Cleared even when parsing failed, so a later showIntersAd is accepted again.
			intersSrcObject = null;
		}
	}

    /// <summary>
    /// Same parse-and-clear flow as IntersAdClose, but it sends the custom-button close message.
    /// </summary>
    public void IntersAdCustomClose( string str_index ) {
		if( this.intersSrcObject != null) {
			int index = -1;
			try {
				index = int.Parse( str_index );
			} catch {
			}
			if( index != -1 ) {
				intersSrcObject.SendMessage( "AdfurikunIntersAdCustomClose", index );
			}
			intersSrcObject = null;
		}
    }

    /// <summary>
    /// Error, MaxEnd and Skip all tell the requester that the ad was not displayed, each through
    /// the same parse-and-clear flow.
    /// </summary>
    public void IntersAdError( string str_index ) {
		if( this.intersSrcObject != null) {
			int index = -1;
			try {
				index = int.Parse( str_index );
			} catch {
			}
			if( index != -1 ) {
				intersSrcObject.SendMessage( "AdfurikunIntersAdNotDisplayed", index );
			}
			intersSrcObject = null;
		}
	}

    public void IntersAdMaxEnd( string str_index ) {
		if( this.intersSrcObject != null) {
			int index = -1;
			try {
				index = int.Parse( str_index );
			} catch {
			}
			if( index != -1 ) {
				intersSrcObject.SendMessage( "AdfurikunIntersAdNotDisplayed", index );
			}
			intersSrcObject = null;
		}
    }

    public void IntersAdSkip( string str_index ) {
		if( this.intersSrcObject != null) {
			int index = -1;
			try {
				index = int.Parse( str_index );
			} catch {
			}
			if( index != -1 ) {
				intersSrcObject.SendMessage( "AdfurikunIntersAdNotDisplayed", index );
			}
			intersSrcObject = null;
		}
	}


    /// <summary>
    /// Like showIntersAd, this records the requester only when no wall request is pending and
    /// otherwise ignores the call.
    /// </summary>
    public void showWallAd( GameObject wallSrcObject ) {
		if( this.wallSrcObject == null ) {
			this.wallSrcObject = wallSrcObject;
			if( Application.platform == RuntimePlatform.Android ) {
				AndroidJavaClass ADFURIKUNAndroid = new AndroidJavaClass( "jp.tjkapp.adfurikunsdk.AdfurikunController" );
				AndroidJavaClass UnityAndroid = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
				AndroidJavaObject currentActivity = UnityAndroid.GetStatic<AndroidJavaObject>( "currentActivity" );
				
				ADFURIKUNAndroid.CallStatic( "showWallAd", currentActivity );
			}
		}
	}


    /// <summary>
    /// Tells the requester that the wall closed, then frees the slot for a new request.
    /// </summary>
    public void WallAdClose() {
		if(this.wallSrcObject != null) {
			wallSrcObject.SendMessage( "AdfurikunWallAdClose" );
			wallSrcObject = null;
		}
    }


    /// <summary>
    /// Reports that the wall was not shown and frees the slot.
    /// </summary>
    public void WallAdError() {
		if(this.wallSrcObject != null) {
			wallSrcObject.SendMessage( "AdfurikunWallAdNotDisplayed" );
			wallSrcObject = null;
		}
    }
}
