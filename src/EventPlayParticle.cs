/*
 * Controls a ParticleSystem by play type: Stop halts emission but keeps live particles, Clear also
 * removes them, and the AndPlay variants restart emission afterwards.
 */
using UnityEngine;

[EventObjectSetting("パーティクルを再生します")]
public class EventPlayParticle : EventObject
{
	public enum PlayType
	{
		Play,
		StopAndPlay,
		ClearAndPlay,
		Stop,
		Clear
	}

	[TooltipAttribute("Stopは出現済みのパーティクルを残して生成を停止します。\nClearは出現したパーティクルも削除して生成を停止します。")]
	[DisplayName("再生方法")]
	public PlayType playType = PlayType.Play;

	[DisallowNullOrEmpty]
	[DisplayName("対象のパーティクル")]
	public ParticleSystem target;

	public override bool Execute()
	{
		// A missing target is skipped without error, and the call still returns true.
		if (this.target != null)
		{
			switch (this.playType)
			{
			case PlayType.Play:
				this.target.Play();
				break;
			case PlayType.StopAndPlay:
				this.target.Stop();
				this.target.Play();
				break;
			case PlayType.ClearAndPlay:
				this.target.Stop();
				this.target.Clear();
				this.target.Play();
				break;
			case PlayType.Stop:
				this.target.Stop();
				break;
			case PlayType.Clear:
				this.target.Stop();
				this.target.Clear();
				break;
			}
		}
		return true;
	}
}
