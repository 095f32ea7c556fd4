using UnityEngine;

/// <summary>
/// EventObjectによる「実績ウィンドウを開く」イベント
/// </summary>
[EventObjectSetting("アチーブメントウィンドウを開きます", 200)]
public class EventOpenAchievement : EventObject 
{	
	/// <summary>
	/// 実行
	/// </summary>
	public override bool Execute()
	{
		// Achievement画面を開く
		GKManager.ShowAchievement();
		return true;
	}
}
