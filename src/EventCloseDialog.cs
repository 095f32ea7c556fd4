using UnityEngine;

/// <summary>
/// EventObjectによる「ダイアログを閉じる」イベント
/// </summary>
[EventObjectSetting("ダイアログを閉じます")]
public class EventCloseDialog : EventObject 
{	
	/// <summary>
	/// ダイアログを閉じるかどうか
	/// </summary>
	[DisplayName("ダイアログを閉じる")]
	[Tooltip("有効にするとダイアログを閉じます。")]
	public bool	close = true;

	/// <summary>
	/// 閉じるダイアログ数
	/// </summary>
	[DisplayName("閉じる数")]
	[Tooltip("このイベント閉じるダイアログの数を指定します。")]
	[ShowIfProperty("close", true)]
	[IntClamp(1)]
	public int	closeDialogNum = 1;

	/// <summary>
	/// Close通知するイベント
	/// </summary>
	[DisplayName("通知するイベントの管理名")]
	[Tooltip("通知するイベントの管理名を指定します。")]
	public string eventKey = string.Empty;

	/// <summary>
	/// 実行
	/// </summary>
	public override bool Execute()
	{
		if( close == true )
		{
			// 指定した回数分、指定したキー名に通知
			DialogManager.Close(eventKey, closeDialogNum);
		}
		return true;
	}
}
