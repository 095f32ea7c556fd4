/*
 * Pauses all sounds (pause true) or resumes them (false) through SoundPlayer, limited to sound
 * effects when seOnly is set.
 */
using UnityEngine;

[EventObjectSetting("すべてのサウンドを一時停止します")]
public class EventPauseAllSound : EventObject
{
	[DisplayName("SEのみ停止する")]
	public bool seOnly = false;

	[DisplayName("動作")]
	[DrawBoolList("一時停止", "再開")]
	public bool pause = true;

	public override bool Execute()
	{
		SoundPlayer.PauseAll(this.pause, this.seOnly);
		return true;
	}
}
