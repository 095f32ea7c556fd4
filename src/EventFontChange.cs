using UnityEngine;

/// <summary>
/// EventObjectによる「Font変更」イベント
/// </summary>
[EventObjectSetting("UILabelに設定されたUIFontを変更します")]
public class EventFontChange : EventObject 
{	
    /// <summary>
    /// 差し替えるfont
    /// </summary>
    [DisplayName("UILabel")]
	[DisallowNullOrEmpty]
	[Tooltip("フォントを差し替えるラベルです。")]
	public UILabel label;

    
	/// <summary>
	/// 差し替え対象のfont
	/// </summary>
	[DisplayName("UIFont")]
	[DisallowNullOrEmpty]
	[Tooltip("差し替えるフォントです。")]
	public UIFont font = null;
	
	/// <summary>
	/// 実行
	/// </summary>
	public override bool Execute()
	{
        label.font = font;
		return true;
	}
}
