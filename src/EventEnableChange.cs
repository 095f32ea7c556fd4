using UnityEngine;

/// <summary>
/// EventObjectによる「コンポーネントの有効状態を変更」イベント
/// </summary>
[EventObjectSetting("コンポーネントの有効状態を変更します")]
public class EventEnableChange : EventObject 
{	
	/// <summary>
	/// 有効化しなおすコンポーネント
	/// Materialの切り替え等、直接色を変更できない
	/// ものの対応に使用する
	/// </summary>
	[DisplayName("対象のコンポーネント")]
	[DisallowNullOrEmpty]
	public MonoBehaviour target;

	/// <summary>
	/// コンポーネントの有効状態
	/// </summary>
	[DisplayName("コンポーネントの状態")]
	[DrawBoolList("Enable", "Disable")]
	public bool changeEnabled = true;

	/// <summary>
	/// 実行
	/// </summary>
	public override bool Execute()
	{
		target.enabled = changeEnabled;
		return true;
	}
}
