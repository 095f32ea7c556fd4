/*
 * Sets the global VibratePlayer.Active flag by either flipping its current value or assigning
 * isActive, and always returns true.
 */
using UnityEngine;

/// <summary>
/// EventObjectによる「振動の有効を変更」イベント
/// </summary>
[EventObjectSetting("振動の有効状態を変更します。", 99)]
public class EventActiveVibrate : EventObject 
{	
	/// <summary>
	/// 交互に切り替えるかどうか
	/// </summary>
	[DisplayName("設定方法")]
	[DrawBoolList( "交互に切り替える", "状態を指定する" )]
	public bool isSwitch = false;

	/// <summary>
	/// アクティブ状態に切り替える場合
	/// </summary>
	[DisplayName("状態")]
	[DrawBoolList( "有効にする", "無効にする" )]
	[ShowIfProperty( "isSwitch", false )]
	public bool isActive = true;

	/// <summary>
	/// 実行
	/// </summary>
	public override bool Execute()
	{
		// isActive is ignored when isSwitch is true; for example, an Active value of false becomes
		// true on a switch run.
		VibratePlayer.Active = isSwitch ? !VibratePlayer.Active : this.isActive;
		return true;
	}
}
