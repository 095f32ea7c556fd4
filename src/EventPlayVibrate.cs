/*
 * Starts device vibration for duration seconds through VibratePlayer when isPlay is set, and stops
 * it otherwise.
 */
using UnityEngine;

[EventObjectSetting("端末を振動を制御します。", 100)]
public class EventPlayVibrate : EventObject
{
	[DisplayName("動作")]
	[DrawBoolList("再生する", "停止する")]
	public bool isPlay = true;

	[DisallowNullOrEmpty]
	[DisplayName("振動時間(秒)")]
	[ShowIfProperty("isPlay", true)]
	public float duration = 0.5f;

	public override bool Execute()
	{
		if (this.isPlay)
		{
			VibratePlayer.PlayVibrate(this.duration);
		}
		else
		{
			VibratePlayer.StopVibrate();
		}
		return true;
	}
}
