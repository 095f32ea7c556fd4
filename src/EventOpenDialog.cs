using UnityEngine;

/// <summary>
/// EventObjectによる「ダイアログを開く」イベント
/// </summary>
[EventObjectSetting("ダイアログを開きます")]
public class EventOpenDialog : EventObject 
{	
	/// <summary>
	/// Openが終わって出力されるイベント
	/// </summary>
	[DisplayName("結果を受け取るイベント")]
	[Tooltip("CloseDialogイベントから通知されます。")]
	public KeyEventInvoker eventInvoker;
	
	/// <summary>
	/// 新しいダイアログを開く場合、今
	/// 表示しているダイアログを閉じるか閉じないか
	/// </summary>
	[DisplayName("表示中のダイアログを閉じる")]
	[Tooltip("有効にすると現在開いているダイアログを閉じてから\n新しいダイアログを開きます。")]
	public bool	isCloseCurrentDialog;

    /// <summary>
    /// ダイアログの種別
    /// </summary>
    [DisplayName("ダイアログの種類")]
	[Tooltip("DialogDefineで定義した名前です。")]
    [DrawStringList(typeof(DialogDefine), "DialogNames")]
    public string dialogName = string.Empty;

	/// <summary>
	/// 実行
	/// 固有処理を記述
	/// </summary>
	public override bool Execute()
	{
		//ダイアログを開く
		DialogManager.Open( dialogName, eventInvoker, null, isCloseCurrentDialog );

		return true;
	}
}
