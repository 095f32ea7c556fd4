/*
 * Describes one page-change step and hands itself to a receiver through SendMessage("ChangePage"),
 * which can read ChangeType, AddValue and isPlusButton. Awake derives addValue and isPlusButton
 * from changeType, so those values only match the change type after Awake has run. SetEnable swaps
 * this object's visibility with an optional disabled-state object.
 */
using UnityEngine;

[EventObjectSetting("ページを変更する", -100)]
public class EventPageChange : EventObject
{
	[SerializeField]
	[DisplayName("無効表示を使用する")]
	private bool useDisable = true;

	[DisallowNullOrEmpty]
	[SerializeField]
	[DisplayName("無効表示")]
	[ShowIfProperty("useDisable", true)]
	private GameObject disableObject;

	[DisplayName("変更する種類")]
	[SerializeField]
	private PageChanger.ChangeType changeType;

	[DisplayName("加算する値")]
	[ShowIfProperty("changeType", PageChanger.ChangeType.Input)]
	[SerializeField]
	private int addValue;

	[HideInInspector]
	public bool isPlusButton = true;

	public int AddValue
	{
		get
		{
			return this.addValue;
		}
	}

	public PageChanger.ChangeType ChangeType
	{
		get
		{
			return this.changeType;
		}
	}

	[HideInInspector]
	public GameObject receiver;

	public override bool Execute()
	{
		// With no receiver assigned, nothing is sent, but the event still reports success.
		if (this.receiver != null)
		{
			this.receiver.SendMessage("ChangePage", this, SendMessageOptions.DontRequireReceiver);
		}
		return true;
	}

	private void Awake()
	{
		// Increment and Decrement overwrite the inspector addValue with +1 or -1. SkipMin and
		// SkipMax leave addValue untouched. Input takes its direction from the sign, so an Input
		// value of 0 counts as a plus button.
		switch (this.changeType)
		{
		case PageChanger.ChangeType.Increment:
			this.addValue = 1;
			this.isPlusButton = true;
			break;
		case PageChanger.ChangeType.Decrement:
			this.addValue = -1;
			this.isPlusButton = false;
			break;
		case PageChanger.ChangeType.SkipMin:
			this.isPlusButton = false;
			break;
		case PageChanger.ChangeType.SkipMax:
			this.isPlusButton = true;
			break;
		case PageChanger.ChangeType.Input:
			this.isPlusButton = (this.addValue >= 0);
			break;
		}
	}

	/// <summary>
	/// Enabling shows this object and hides disableObject, and disabling does the reverse;
	/// disableObject is only touched when useDisable is set.
	/// </summary>
	public void SetEnable(bool enable)
	{
		if (enable)
		{
			VisibleManager.Show(base.gameObject);
			if (this.useDisable)
			{
				VisibleManager.Hide(this.disableObject);
			}
		}
		else
		{
			VisibleManager.Hide(base.gameObject);
			if (this.useDisable)
			{
				VisibleManager.Show(this.disableObject);
			}
		}
	}
}
