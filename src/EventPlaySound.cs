/*
 * Plays or controls one of four kinds of sound through SoundPlayer. One-shots and jingles play a
 * clip, and BGM is driven by its defined name. SEs can be registered under seName in a static
 * table shared by every instance. That lets one event start a named SE and other events later
 * pause, stop, fade or change its volume. IsVisible is an inspector callback that hides the fields
 * the chosen sound type and play type do not use.
 */
using UnityEngine;
using System.Collections.Generic;

[EventObjectSetting("サウンドを再生します")]
public class EventPlaySound : EventObject
{
	public enum SoundType
	{
		OneShot,
		Se,
		Bgm,
		Jingle
	}

	public enum PlayType
	{
		Play,
		Pause,
		Stop,
		Volume
	}

	[DisplayName("サウンドの種類")]
	public SoundType soundType = SoundType.OneShot;

	[ShowIfCallback("IsVisible")]
	[DisplayName("再生方法")]
	public PlayType playType = PlayType.Play;

	[ShowIfCallback("IsVisible")]
	[DisallowNullOrEmpty]
	[DisplayName("オーディオクリップ")]
	public AudioClip clip;

	[ShowIfProperty("soundType", SoundType.Se)]
	[ShowIfProperty("playType", PlayType.Play)]
	[DisplayName("ループ")]
	public bool loop = false;

	[ShowIfCallback("IsVisible")]
	[DisplayName("フェード時間")]
	public float fadeTime = 0f;

	[DisplayName("管理名")]
	[Tooltip("SEの再生と停止を管理するための識別子です。\n再生方法が「Play」のときのみ指定しなくても動作します。")]
	[ShowIfProperty("soundType", SoundType.Se)]
	public string seName = string.Empty;

	private static Dictionary<string, int> bl;

	[Tooltip("高 0 ～ 256 低")]
	[ShowIfProperty("playType", PlayType.Play)]
	[ShowIfProperty("soundType", SoundType.Se)]
	[IntClamp(0, 256, true)]
	[DisplayName("優先度")]
	public int priority = 128;

	[DisplayName("BGMの名前")]
	[DisallowNullOrEmpty]
	[ShowIfProperty("playType", PlayType.Play)]
	[ShowIfProperty("soundType", SoundType.Bgm)]
	[DrawStringList(typeof(SoundDefine), "BgmNameList")]
	[Tooltip("SoundDefineで定義したBGMの名前です。")]
	public string bgmName = string.Empty;

	[DisplayName("音量")]
	[FloatClamp(0f, 1f, true)]
	[ShowIfCallback("IsVisible")]
	public float volume = 1f;

	[DrawBoolList("BGMを停止する", "BGMの音量を下げる")]
	[DisplayName("BGMの再生状態")]
	[ShowIfProperty("soundType", SoundType.Jingle)]
	public bool hideBgm = true;

	/// <summary>
	/// Returns whether a field is drawn for the current soundType and playType. For example, clip
	/// shows for OneShot, Jingle and SE Play, while fadeTime shows only for SE or BGM Stop. Any
	/// field not listed is visible.
	/// </summary>
	private bool IsVisible(AttributeVariable variable)
	{
		switch(variable.name)
		{
			case "playType":	return soundType == SoundType.Se || soundType == SoundType.Bgm;
			case "clip":		return (soundType == SoundType.OneShot) || (soundType == SoundType.Se && playType == PlayType.Play) || (soundType == SoundType.Jingle);
			case "fadeTime":	return (soundType == SoundType.Se || soundType == SoundType.Bgm) && (playType == PlayType.Stop);
			case "volume":		return (soundType == SoundType.Se || soundType == SoundType.Bgm) && (playType == PlayType.Volume);
		}
		return true;
	}

	/// <summary>
	/// Keyed by seName and shared by all instances; an entry whose SoundObject has become null is
	/// treated as absent and is replaced on the next Play.
	/// </summary>
	private static Dictionary<string, SoundObject> seObjs = new Dictionary<string, SoundObject>();

	public override bool Execute()
	{
		switch (this.soundType)
		{
		case SoundType.OneShot:
			// One-shots play at volume 1; the volume field is not used for this sound type.
			SoundPlayer.PlayOneShot(this.clip, 1f);
			break;
		case SoundType.Se:
			switch (this.playType)
			{
			case PlayType.Play:
				if (!string.IsNullOrEmpty(seName))
				{
					// A live SE under this name is resumed with Play rather than started again;
					// otherwise a new SE is started and stored under the name.
					if (seObjs.ContainsKey(seName) && seObjs[seName] != null)
						seObjs[seName].Play();
					else
						seObjs[seName] = SoundPlayer.PlaySe(clip, loop, priority);
				}
				else
				{
					// An unnamed SE plays but is not stored, so Pause, Stop and Volume events
					// cannot reach it later.
					SoundPlayer.PlaySe(clip, loop, priority);
				}
				break;
			case PlayType.Pause:
				if (!string.IsNullOrEmpty(seName) && seObjs.ContainsKey(seName) && seObjs[seName] != null)
					seObjs[seName].Pause();
				break;
			case PlayType.Stop:
				if (!string.IsNullOrEmpty(seName) && seObjs.ContainsKey(seName) && seObjs[seName] != null)
				{
					// A fade time of zero stops the SE at once; any other value fades it out over
					// fadeTime with no completion callback.
					if (Mathf.Approximately(fadeTime, 0f))
						seObjs[seName].Stop();
					else
						seObjs[seName].FadeOut(fadeTime, null);
				}
				break;
			case PlayType.Volume:
				if (!string.IsNullOrEmpty(seName) && seObjs.ContainsKey(seName) && seObjs[seName] != null)
				{
					seObjs[seName].SetVolume(volume);
				}
				break;
			}
			break;
		case SoundType.Bgm:
			switch (this.playType)
			{
			case PlayType.Play:
				SoundPlayer.PlayBgm(this.bgmName);
				break;
			case PlayType.Pause:
				SoundPlayer.PauseBgm();
				break;
			case PlayType.Stop:
				SoundPlayer.StopBgm(this.fadeTime);
				break;
			case PlayType.Volume:
				SoundPlayer.BgmObject.SetVolume(volume);
				break;
			}
			break;
		case SoundType.Jingle:
			SoundPlayer.PlayJingle(this.clip, this.hideBgm);
			break;
		}
		return true;
	}
}
