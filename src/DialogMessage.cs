/*
 * Lists the labels whose text DialogManager.Open replaces, in order, with the dialog's replaceText
 * entries.
 */
using UnityEngine;

/// <summary>
/// Dialog message.
/// </summary>
[AddComponentMenu("FU2/Dialog/Dialog Message")]
public class DialogMessage : FU2Behaviour
{
	[DisplayNameAttribute("置き換えラベル"), Tooltip("置き換える内容はDialogDefineで定義します。")]
	public UILabel[] replaceLabel = new UILabel[0];
}
