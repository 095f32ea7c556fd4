/*
 * Moves a ScrollChanger to a page computed from its current page and the change type, then asks it
 * to scroll there using scrollType.
 */
using UnityEngine;

[EventObjectSetting("ScrollChangerのページ数を操作します。", -100)]
public class EventScrollChange : EventObject
{
	[SerializeField]
	[DisallowNullOrEmpty]
	[DisplayName("対象ScrollChanger")]
	[Tooltip("ページを操作するScrollChangerを設定します。")]
	private ScrollChanger scrollChanger;

	[SerializeField]
	[DisplayName("ページの移動方法")]
	[Tooltip("ページの移動方法を設定します。")]
	private ScrollChanger.ScrollType scrollType;

	[DisplayName("変更する種類")]
	[SerializeField]
	private ScrollChanger.ChangeType changeType;

	[SerializeField]
	[ShowIfProperty("changeType", ScrollChanger.ChangeType.Input)]
	[DisplayName("加算する値")]
	private int addValue;

	public override bool Execute()
	{
		int page = 0;

		// Targets are not clamped here. Decrement on page 0 asks for page -1, and Input with
		// addValue 5 on page 8 asks for page 13. SkipMax uses NumberOfPage - 1, the last
		// zero-based page.
		switch (this.changeType)
		{
		case ScrollChanger.ChangeType.Increment:
			page = this.scrollChanger.CurrentPage + 1;
			break;
		case ScrollChanger.ChangeType.Decrement:
			page = this.scrollChanger.CurrentPage - 1;
			break;
		case ScrollChanger.ChangeType.SkipMin:
			page = 0;
			break;
		case ScrollChanger.ChangeType.SkipMax:
			page = this.scrollChanger.NumberOfPage - 1;
			break;
		case ScrollChanger.ChangeType.Input:
			page = this.scrollChanger.CurrentPage + this.addValue;
			break;
		}

		this.scrollChanger.ChangePage(page, this.scrollType);
		return true;
	}
}
