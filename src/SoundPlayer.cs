/*
 * Singleton audio manager: Awake stores itself in the static me and creates the shared BGM and
 * one-shot SoundObjects, and every static member then goes through me. LateUpdate measures real,
 * unscaled frame time. It also wraps BGM between custom loop points, counts down one-shot
 * throttling windows and applies deferred pause requests. Jingles use coroutines to lower the BGM
 * base volume, play once it arrives, and restore it when the jingle stops. Volumes are written to
 * PlayerPrefs and mirrored into FreeValue, whose change callbacks feed back into the setters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundPlayer : MonoBehaviour {
	/// <summary>
	/// Set in Awake; every static member dereferences it, so a SoundPlayer must have awoken before
	/// any call, LoadVolume included.
	/// </summary>
	private static SoundPlayer me = null;
	/// <summary>
	/// Non-null means a track is loaded, even while it is paused or fading out; only StopBgm with
	/// zero fade clears it.
	/// </summary>
	private SoundDefine.BgmData playBgmData;
	private SoundObject bgmObject;
	private SoundObject oneshotObject;
	private SoundObject jingleObject;
	private PauseData allPause;
	/// <summary>
	/// Keyed by AudioClip instance ID, so every clip is throttled on its own.
	/// </summary>
	private Dictionary<int, OneshotData > oneshotList; //同じSEPlay制御用Dictionary.
	private float seVolume = 1.0f;
	private float bgmVolume = 1.0f;
	
	private float oldRealTime;
	private float realDeltaTime;
	
	public class PauseData {
		public bool pause = false;
		public bool seOnly = false;
		
		public PauseData( bool pause, bool seOnly ) {
			this.pause = pause;
			this.seOnly = seOnly;
		}
	}
	
	
	/// <summary>
	/// count is the number of plays still inside their windows, time the seconds left across them,
	/// and length one play's window.
	/// </summary>
	public class OneshotData {
		public int count;
		public float time;
		public float length;
	};
	

	private void Awake() {		
		me = this;
		
		bgmObject = SoundObject.Create( SoundObject.SoundType.Bgm, true, FU2ScriptableObject<SoundDefine>.Instance.bgmPriority );
		oneshotObject = SoundObject.Create( SoundObject.SoundType.OneShot, true, FU2ScriptableObject<SoundDefine>.Instance.oneshotPriority );
		jingleObject = null;

		oneshotList = new Dictionary<int, OneshotData>();
		
		// OnDestroy removes these with newly built delegates, which still match because C#
		// delegates compare equal by target and method.
		FreeValue.AddChanged("SeVolume", new System.Action(ChangedSeVolume) );
		FreeValue.AddChanged("BgmVolume", new System.Action(ChangedBgmVolume) );
		
		// Seeds the clock so the first LateUpdate's delta runs from Awake.
		oldRealTime = Time.realtimeSinceStartup;
	}
	
	private void OnDestroy() {
		FreeValue.RemoveChanged("SeVolume", new System.Action( ChangedSeVolume ) );
		FreeValue.RemoveChanged("BgmVolume", new System.Action( ChangedBgmVolume ) );
	}
	
	private void LateUpdate() {
		
		// Coroutines and the throttling below read this real delta, so they keep running when
		// Time.timeScale is 0.
		realDeltaTime = Time.realtimeSinceStartup - oldRealTime;
		oldRealTime = Time.realtimeSinceStartup;
		
		if( IsPlayingBGM == true ) {
			SoundDefine.BgmData data = playBgmData;
			
			// Equal points mean no custom loop; PlayBgm then set AudioSource.loop and the clip
			// loops whole.
			if (!Mathf.Approximately(data.loopData.start, data.loopData.end)) {
				switch (data.loopData.unit) {
				case SoundDefine.LoopUnit.Seconds:
					// Example: start 10, end 60, time 60.03 becomes 10.03, keeping the overshoot.
					if (bgmObject.audio.time >= data.loopData.end) {
						//微妙に誤差が生じるので、あまりをとっておく
						bgmObject.audio.time = data.loopData.start + (bgmObject.audio.time-data.loopData.end);
					}
					break;
				case SoundDefine.LoopUnit.Sampling:
					// Here start and end count samples, truncated to int; for example end 2646000
					// at 44.1 kHz is 60 seconds.
					if (bgmObject.audio.timeSamples >= (int)data.loopData.end) {
						//微妙に誤差が生じるので、あまりをとっておく
						bgmObject.audio.timeSamples = (int)data.loopData.start + (bgmObject.audio.timeSamples-(int)data.loopData.end);
					}
					break;
				}
			}
		}
		
		// Example: max 2, length 0.5: two plays give count 2 and time 1.0. After 0.3 s, time is
		// 0.7 and ceil(1.4) = 2, so a third play is still refused. After another 0.3 s, time is
		// 0.4 and ceil(0.8) = 1, so a slot is free.
		foreach( OneshotData data in oneshotList.Values ) {
			if( data.count > 0 ) {
				data.time -= realDeltaTime;
				
				if( data.time <= 0.0f ) {
					data.time = 0.0f;
				}
				
				// A zero length gives no window, so the count clears at once instead of dividing
				// by zero.
				if( data.length == 0.0f ) {
					data.count = 0;
				} else {
					data.count = Mathf.CeilToInt( data.time / data.length );
				}
			}
		}
		
		// Applied once and discarded, so only the last PauseAll call of a frame takes effect.
		if( allPause != null ) {
			SoundObject[] soundObjects = me.GetComponentsInChildren<SoundObject>();
			
			foreach( SoundObject soundObject in soundObjects ) {
				// Se objects, jingles included, always follow the request; Bgm follows unless
				// seOnly; OneShot objects are left alone here.
				if( (allPause.seOnly == false && soundObject.IsType( SoundObject.SoundType.Bgm ) == true) ||
					(soundObject.IsType( SoundObject.SoundType.Se ) == true) ) {
					
					if( allPause.pause == true ) {
						soundObject.Pause();
					} else {
						soundObject.Continue();
					}
				}
			}
			
			allPause = null;
		}
	}
	
	public static Transform Root {
		get { return me.transform; }
	}
	
	public static SoundObject BgmObject {
		get { return me.bgmObject; }
	}

	public static SoundObject OneShotObject {
		get { return me.oneshotObject; }
	}
	
	public static float RealDeltaTime {
		get { return me.realDeltaTime; }
	}
	
	public static float SeVolume {
		get { return me.seVolume; }
		// Besides the Se and OneShot objects, this also drives NGUI's sound volume.
		set { 
			me.seVolume = value; 
			
			NGUITools.soundVolume = value;
			// The PlayerPrefs key is "SEVolume" while the FreeValue key is "SeVolume"; LoadVolume
			// reads the PlayerPrefs one.
			PlayerPrefs.SetFloat("SEVolume", value);
			
			FreeValue.Set<float>("SeVolume", value);
			
			SoundObject[] soundObjects = me.GetComponentsInChildren<SoundObject>();

			foreach( SoundObject soundObject in soundObjects ) {
				if( soundObject.IsType( SoundObject.SoundType.Se ) == true || soundObject.IsType( SoundObject.SoundType.OneShot ) == true ) {
					soundObject.UpdateVolume();
				}
			}
		}
	}
	
	public static float BgmVolume {
		get { return me.bgmVolume; }
		set { 
			me.bgmVolume = value;
			
			PlayerPrefs.SetFloat("BGMVolume", value);

			FreeValue.Set<float>("BgmVolume", value);
			
			SoundObject[] soundObjects = me.GetComponentsInChildren<SoundObject>();
			
			foreach( SoundObject soundObject in soundObjects ) {
				if( soundObject.IsType( SoundObject.SoundType.Bgm ) == true ) {
					soundObject.UpdateVolume();
				}
			}
		}
	}

	/// <summary>
	/// Goes through the setters, so the stored value, or 1 when none exists, is also mirrored into
	/// FreeValue and applied to live objects.
	/// </summary>
	public static void LoadVolume() {
		if (PlayerPrefs.HasKey("SEVolume"))	 SeVolume = PlayerPrefs.GetFloat("SEVolume");
		else									SeVolume = 1f;

		if (PlayerPrefs.HasKey("BGMVolume"))	BgmVolume = PlayerPrefs.GetFloat("BGMVolume");
		else									BgmVolume = 1f;
	}
	
	public static void PlayBgm(string name) {
		SoundDefine.BgmData data = SoundDefine.GetBgmData(name);
		PlayBgm(data);
	}
	
	/// <summary>
	/// With loop points left at 0 and 0, the whole clip loops.
	/// </summary>
	public static void PlayBgm(string name, AudioClip clip, float loopStart = 0, float loopEnd = 0, SoundDefine.LoopUnit loopUnit = SoundDefine.LoopUnit.Seconds) {
		SoundDefine.BgmData data = new SoundDefine.BgmData();
		
		data.name = name;
		
		data.type = SoundDefine.DataType.Reference;
		data.clip = clip;
		
		data.loopData = new SoundDefine.LoopData();
		data.loopData.start = loopStart;
		data.loopData.end = loopEnd;
		data.loopData.unit = loopUnit;
		
		PlayBgm(data);
	}
	
	/// <summary>
	/// The clip is loaded with Resources.Load when played and unloaded again by StopBgm.
	/// </summary>
	public static void PlayBgm(string name, string resourcePath, float loopStart = 0, float loopEnd = 0, SoundDefine.LoopUnit loopUnit = SoundDefine.LoopUnit.Seconds) {
		SoundDefine.BgmData data = new SoundDefine.BgmData();

		data.name = name;

		data.type = SoundDefine.DataType.Resource;
		data.resourcePath = resourcePath;
		
		data.loopData = new SoundDefine.LoopData();
		data.loopData.start = loopStart;
		data.loopData.end = loopEnd;
		data.loopData.unit = loopUnit;
		
		PlayBgm(data);
	}
	
	public static void PlayBgm(SoundDefine.BgmData data) {
		if(data == null) return;
		
		// Asking for the BGM already loaded only resumes it when paused, and cancels a fade-out
		// in progress, so the track never restarts from the beginning.
		if( IsPlayingBGM == true && data.name == me.playBgmData.name ) {
			me.bgmObject.StopCoroutine("FadeOutController");
			if( me.bgmObject.audio.isPlaying == false ) {
				me.bgmObject.audio.Play();
			}
			me.bgmObject.UpdateVolume();
			
			return;
		}
		
		// Immediate stop, so a previous resource clip is unloaded before the new clip is assigned.
		StopBgm(0f);
		
		// With distinct loop points, LateUpdate does the wrapping.
		if (Mathf.Approximately(data.loopData.start, data.loopData.end))	me.bgmObject.audio.loop = true;
		
		if( data.type == SoundDefine.DataType.Reference ) {	me.bgmObject.audio.clip = data.clip;
		} else
		if( data.type == SoundDefine.DataType.Resource ) {	me.bgmObject.audio.clip = (AudioClip)Resources.Load( data.resourcePath, typeof( AudioClip ) );
		}
		
		me.bgmObject.Play();
		// Set only after Play, so IsPlayingBGM turns true once the new track has started.
		me.playBgmData = data;
	}
	
	public static void PauseBgm() {
		if( IsPlayingBGM == false )	return;

		me.bgmObject.Pause();
	}
	
	/// <summary>
	/// With a nonzero fade, the FadeOut callback calls StopBgm again with zero fade to finish;
	/// until then the track still counts as loaded.
	/// </summary>
	public static void StopBgm(float fade = 0f) {
		if( IsPlayingBGM == false )	return;
		
		if (Mathf.Approximately(fade, 0f)) {
			me.bgmObject.Stop();
			
			SoundDefine.BgmData data = me.playBgmData;
			// Reference clips came from the caller and are left loaded.
			if( data.type == SoundDefine.DataType.Resource ) {
				Resources.UnloadAsset( me.bgmObject.audio.clip );
			}
			
			me.playBgmData = null;
			me.bgmObject.audio.clip = null;
		} else {
			me.bgmObject.FadeOut(fade, () => StopBgm());
		}
	}
	
	public static SoundObject PlaySe(AudioClip clip, bool loop = false, int priority = 128 ) {
		return PlaySe( clip, 1.0f, loop, priority );
	}

	/// <summary>
	/// Every call creates a new Se-type SoundObject and returns it, so the caller can stop or
	/// adjust that one sound.
	/// </summary>
	public static SoundObject PlaySe(AudioClip clip, float volume, bool loop = false, int priority = 128 ) {
		if( clip == null )	return null;
		
		SoundObject soundObject = SoundObject.Create( SoundObject.SoundType.Se, false, priority );
		soundObject.audio.clip = clip;
		
		soundObject.audio.loop = loop;
		soundObject.SetVolume( volume );
		soundObject.Play();
	
		return soundObject;
	}

	public static SoundObject PlayJingle( AudioClip clip, bool hideBgm ) {
		return PlayJingle(clip, 1f, hideBgm);
	}
	
	/// <summary>
	/// Stops both fade coroutines and any current jingle. OnStopped is cleared first so stopping
	/// the old jingle does not start a fade-out.
	/// </summary>
	public static SoundObject PlayJingle( AudioClip clip, float volume, bool hideBgm ) {
		if( clip == null )	return null;
		
		me.StopCoroutine("JingleFadeInCoroutine");
		me.StopCoroutine("JingleFadeOutCoroutine");
		
		if( me.jingleObject != null ) {
			me.jingleObject.OnStopped = null;
			me.jingleObject.Stop();
		}
		
		me.jingleObject = SoundObject.Create( SoundObject.SoundType.Se, false, FU2ScriptableObject<SoundDefine>.Instance.jinglePriority );
		me.jingleObject.audio.clip = clip;
		me.jingleObject.audio.loop = false;
		me.jingleObject.SetVolume( volume );
		
		float changeVolume = 0.0f;
		
		// hideBgm true lowers BGM to silence; otherwise it goes to the configured level.
		if( hideBgm == false ) {
			changeVolume = FU2ScriptableObject<SoundDefine>.Instance.bgmVolumeInJingle;
		}
		
		// The jingle is not played here; the fade-in coroutine plays it once BGM reaches the
		// target volume.
		me.StartCoroutine("JingleFadeInCoroutine", changeVolume);
		
		// When the jingle stops, a fade-in still running is cancelled and BGM is faded back up.
		me.jingleObject.OnStopped = delegate() {
			me.StopCoroutine("JingleFadeInCoroutine");
			me.StartCoroutine("JingleFadeOutCoroutine", changeVolume);
		};
		
		return me.jingleObject;
	}
	
	/// <summary>
	/// Rate is 1 / bgmVolumeInJingleTime per real second; for example 0.5 s gives 2 per second, so
	/// going from 1 to 0.3 takes 0.35 s. MoveTowards lands exactly on the target, so the loop ends.
	/// </summary>
	IEnumerator JingleFadeInCoroutine(float volume) {
		float val = bgmObject.BasicVolume;
		float rate = 1f / FU2ScriptableObject<SoundDefine>.Instance.bgmVolumeInJingleTime;

		while( val != volume ) {
			val = Mathf.MoveTowards( val, volume, rate * realDeltaTime );
			bgmObject.SetVolume( val );
			yield return 0;
		}
		
		jingleObject.Play();
	}
	
	IEnumerator JingleFadeOutCoroutine(float volume) {
		float val = bgmObject.BasicVolume;
		float rate = 1f / FU2ScriptableObject<SoundDefine>.Instance.bgmVolumeInJingleTime;

		// Always fades the base volume back to 1.
		while( val != 1f ) {
			val = Mathf.MoveTowards( val, 1f, rate * realDeltaTime );
			bgmObject.SetVolume( val );
			yield return 0;
		}
		
		// Cleared at the end, so the next PlayJingle finds no jingle to stop.
		jingleObject = null;
	}
	
	/// <summary>
	/// Stops every child SoundObject except the Bgm type, including the shared one-shot object and
	/// any jingle.
	/// </summary>
	public static void StopSeAll() {
		SoundObject[] soundObjects = me.GetComponentsInChildren<SoundObject>();
		
		foreach( SoundObject soundObject in soundObjects ) {
			if( soundObject.IsType( SoundObject.SoundType.Bgm ) == false ) {
				soundObject.Stop();
			}
		}
	}
	
	public static void PlayOneShot( AudioClip clip, float volume = 1.0f ) {
		if( clip == null )	return;
		
		// The one-shot source's volume already carries SeVolume; muted one-shots return before the
		// throttling below, so they don't use up a play slot.
		if( volume * SeVolume == 0.0f )	return;
		
		// A maximum of 0 or less turns throttling off.
		if( FU2ScriptableObject<SoundDefine>.Instance.oneshotPlayMax > 0 ) {
			
			int id = clip.GetInstanceID();
			
			OneshotData data = null;

			if( me.oneshotList.ContainsKey( id ) == true ) {
				data = me.oneshotList[id];
			} else {
				data = new OneshotData();
				data.count = 0;
				data.time = 0;
				
				// Each play holds its slot for the clip's length or for a fixed wait, depending on
				// settings.
				if( FU2ScriptableObject<SoundDefine>.Instance.oneshotPlayLength == true ) {
					data.length = clip.length;
				} else {
					data.length = FU2ScriptableObject<SoundDefine>.Instance.oneshotPlayWait;
				}
				
				me.oneshotList.Add( id, data );
			}
			
			// At the limit the play is dropped, not queued.
			if( data.count >= FU2ScriptableObject<SoundDefine>.Instance.oneshotPlayMax )	return;
			
			data.count++;
			data.time += data.length;
		}
		
		me.oneshotObject.audio.PlayOneShot( clip, volume );
	}
	
	public static bool IsPlayingBGM {
		get { return ( me.playBgmData != null ); }
	}
	
	/// <summary>
	/// Sounds on the one-shot source are stopped at once; everything else waits for the next
	/// LateUpdate.
	/// </summary>
	public static void PauseAll( bool pause, bool seOnly = false ) {
		if( pause == true ) {
			me.oneshotObject.audio.Stop();
		}
		
		me.allPause = new PauseData( pause, seOnly );
	}
	
	/// <summary>
	/// These read the new value from FreeValue and apply it through the matching setter.
	/// </summary>
	private void ChangedSeVolume() {
		SeVolume = FreeValue.Get<float>("SeVolume");
	}
	
	private void ChangedBgmVolume() {
		BgmVolume = FreeValue.Get<float>("BgmVolume");
	}
	
}
