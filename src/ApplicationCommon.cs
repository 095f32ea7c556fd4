/*
 * Runs app-wide startup and shutdown. Awake builds one instance of every type in the executing
 * assembly that has an interface named IApplicationEvent. It then sets frame rate, vsync and
 * sensors, starts the social services, loads volumes and classifies the launch as install, update
 * or neither. Only after that does it call each handler's InitializeAwake. Start calls
 * InitializeStart and then frees unused assets; quitting calls ApplicationQuit, then unloads
 * assets and stops purchases.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;

public interface IApplicationEvent
{
	void InitializeAwake();
	void InitializeStart();
	void ApplicationQuit();
}

public class ApplicationCommon : MonoBehaviour
{
	public static event Application.LogCallback LogCallback = null;
	private static string deviceId = null;
	private static int updateType = UPDATE_NONE;
	private static List<IApplicationEvent> events = new List<IApplicationEvent>();
	public const int UPDATE_NONE = 0;
	public const int UPDATE_VERSION = 1;
	public const int UPDATE_INSTALL = 2;

	public static string DeviceId {
		set { deviceId = value; }
		get { return deviceId; }
	}

	private static Application.LogCallback bs;
	public static int UpdateType {
		get { return updateType; }
	}

	void Awake()
	{
		Assembly self = Assembly.GetExecutingAssembly();

		foreach( Type type in self.GetTypes() )
		{
			// GetInterface matches by simple name, so a same-named interface in another namespace
			// also qualifies; each match is built with its parameterless constructor.
			if( type.GetInterface(typeof(IApplicationEvent).Name) != null )
			{
				events.Add( (IApplicationEvent)System.Activator.CreateInstance(type) );
			}
		}
		
		// A single Unity callback forwards to the static LogCallback event, so subscribers can
		// attach and detach at any time; with none attached, messages are dropped.
		Application.RegisterLogCallback ((condition, stackTrace, type) => {
			if(LogCallback != null){
				LogCallback(condition, stackTrace, type);
			}
		});

		Application.targetFrameRate = ApplicationDefine.TargetFps;

		// vSyncCount 2 presents every second vertical blank, giving 30 fps on a 60 Hz display; any
		// other target turns vsync off so targetFrameRate alone limits it.
		if (ApplicationDefine.TargetFps == 30) {
			QualitySettings.vSyncCount = 2;
		} else if (ApplicationDefine.TargetFps == 60) {
			QualitySettings.vSyncCount = 1;
		} else {
			QualitySettings.vSyncCount = 0;
		}

		Input.compass.enabled = ApplicationDefine.UseInputCompass;
		Input.gyro.enabled = ApplicationDefine.UseInputGyro;
		
		FreeValue.Set<string>("Device", "ANDROID" );
		FreeValue.Set<int>(FreeValueKey.VERSION, ApplicationDefine.VersionValue);
		
		if( ApplicationDefine.UseGameKit == true ) {
			GKManager.Auth();
		}
		
		TwitterUtil.Initialize(NetworkDefine.Data.twitterConsumerKey, NetworkDefine.Data.twitterConsumerSecret );
		FacebookUtil.Initialize();
		
		deviceId = SystemInfo.deviceUniqueIdentifier;
		
		if( deviceId == null ) {
			UnityConsole.Error("DeviceId not defined.");
		}
		
		// サウンド情報をロードします.
		SoundPlayer.LoadVolume();

		// アップデート確認
		updateType = UPDATE_NONE;
		// Example: with no stored key the cache is cleared and UpdateType becomes UPDATE_INSTALL;
		// stored "1.0" against bundle "1.1" gives UPDATE_VERSION; the bundle version is then
		// stored, so the next launch gives UPDATE_NONE.
		if ( PlayerPrefs.HasKey("ApplicationVersion") == false ||
			PlayerPrefs.GetString("ApplicationVersion") != NativeAccessor.GetBundleVersion()) {
			if ( PlayerPrefs.HasKey("ApplicationVersion") == false ) {
				// if new install, we must clear cache.
				Caching.CleanCache();
			}

			if (PlayerPrefs.HasKey("ApplicationVersion") == false) {
				updateType = UPDATE_INSTALL;
			} else if( PlayerPrefs.GetString("ApplicationVersion") != NativeAccessor.GetBundleVersion()) {
				updateType = UPDATE_VERSION;
			}
			PlayerPrefs.SetString("ApplicationVersion", NativeAccessor.GetBundleVersion ());
		}

		// Handlers run last, so they can already read UpdateType and DeviceId.
		foreach( IApplicationEvent eventItem in events ) {
			eventItem.InitializeAwake();
		}
	}

	private void Start()
	{
		foreach( IApplicationEvent eventItem in events )
		{
			eventItem.InitializeStart();
		}

		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	private void OnApplicationPause (bool pause)
	{
		if(pause == false && ApplicationDefine.UseGameKit == true) {
			GKManager.Auth();
		}
	}
	
	private void OnApplicationQuit ()
	{
		foreach(IApplicationEvent eventItem in events)
		{
			eventItem.ApplicationQuit();
		}
		
		AssetManager.UnloadAll();
		
		PurchaseManager.Stop();
	}
}
