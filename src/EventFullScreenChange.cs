using UnityEngine;

/// <summary>
/// EventObjectによる「フルスクリーン切り替え」イベント
/// </summary>
[EventObjectSetting("フルスクリーンを切り替えます")]
public class EventFullScreenChange : EventObject
{		
	/// <summary>
	/// フルスクリーンかどうか
	/// </summary>
	[DisplayName("フルスクリーン")]
	public bool fullScreen = false;

	/// <summary>
	/// 実行
	/// </summary>
	public override bool Execute()
	{
		Screen.fullScreen = fullScreen;
		return true;
	}
}
