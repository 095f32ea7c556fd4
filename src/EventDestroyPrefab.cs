using UnityEngine;

/// <summary>
/// EventObjectによる「プレハブ破壊」イベント
/// </summary>
[EventObjectSetting("", 2000)]
public class EventDestroyPrefab : EventObject 
{		
	/// <summary>
	/// 対象ゲームオブジェクト
	/// </summary>
	[DisplayName("対象のオブジェクト")]
	[DisallowNullOrEmpty]
	public GameObject target;

	/// <summary>
	/// 実行
	/// </summary>
	public override bool Execute()
	{
		ObjectManager.Destroy( target );
		return true;
	}
}
