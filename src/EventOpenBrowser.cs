using UnityEngine;

/// <summary>
/// EventObjectによる「ブラウザを開く」イベント
/// </summary>
[EventObjectSetting("指定したURLでブラウザを起動します", 200)]
public class EventOpenBrowser : EventObject 
{	
	/// <summary>
	/// 開くURL
	/// </summary>
	[DisplayName("URL")]
	public StringFreeValue url = new StringFreeValue();

	/// <summary>
	/// 実行
	/// </summary>
	public override bool Execute()
	{
		// URLを開く
		Application.OpenURL (url.Value);
		return true;
	}
}
