/*
 * An event that writes the configured volume through SoundPlayer's static setters to the sound
 * effect volume, the music volume, or both, and returns true.
 */
using UnityEngine;

[EventObjectSetting("サウンドの音量を変更します。")]
public class EventVolumeChange : EventObject
{
	public enum SoundType
	{
		[DisplayName("SE")]
		SE,
		
		[DisplayName("BGM")]
		BGM,
		
		[DisplayName("SEとBGM")]
		Both,
	}
	
	[DisplayName("種類")]
	public SoundType soundType;
	
	[DisplayName("音量")]
	[FloatClamp(0f, 1f, true)]
	public float volume = 1f;
	
	public override bool Execute()
	{
		switch(this.soundType)
		{
			case SoundType.SE:
				SoundPlayer.SeVolume = this.volume;
				break;
				
			case SoundType.BGM:
				SoundPlayer.BgmVolume = this.volume;
				break;
				
			// Both writes the same value to each setting.
			case SoundType.Both:
				SoundPlayer.SeVolume = this.volume;
				SoundPlayer.BgmVolume = this.volume;
				break;
		}
		
		return true;
	}
}
