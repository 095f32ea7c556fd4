/*
 * Changes the global time scale through TimeScaleManager under a priority ID: Stop sets 0, Detail
 * sets timeScale, and Restore acts on the entry held under that same priority.
 */
using UnityEngine;

[EventObjectSetting("NGUIを除くアプリ全体の動作速度を変更します")]
public class EventTimeScale : EventObject
{
	public enum ChangeType
	{
		[DisplayName("停止する")]
		Stop,
		
		[DisplayName("細かく設定する")]
		Detail,

		[DisplayName("元に戻す")]
		Restore
	}

	[DisplayName("変更方法")]
	public ChangeType type = ChangeType.Stop;

	/// <summary>
	/// Clamped to 0–255 in the inspector and passed as the key for both Set and Restore.
	/// </summary>
	[IntClamp(0, 255, true)]
	[DisplayName("優先度(ID)")]
	public int priority = 255;

	[ShowIfProperty("type", ChangeType.Detail)]
	[FloatClamp(0f)]
	[Tooltip("0で停止、1で等速再生になります。")]
	[DisplayName("アプリの速度")]
	public float timeScale = 1f;

	public override bool Execute()
	{
		switch (this.type)
		{
		case ChangeType.Stop:
			TimeScaleManager.Set(this.priority, 0f);
			break;
		case ChangeType.Detail:
			TimeScaleManager.Set(this.priority, this.timeScale);
			break;
		case ChangeType.Restore:
			TimeScaleManager.Restore(this.priority);
			break;
		}
		return true;
	}
}
