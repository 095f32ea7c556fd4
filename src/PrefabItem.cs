using UnityEngine;

/// <summary>
/// Holds references to an item row's name, description and expendable labels and its icon, exposed
/// as read-write properties. Setting a property swaps the reference itself, not the label's text.
/// </summary>
public class PrefabItem : FU2Behaviour
{
	[SerializeField, DisplayName("名前")]
	private UILabel itemName;

	[SerializeField, DisplayName("説明")]
	private UILabel description;

	[SerializeField, DisplayName("消費シール数")]
	private UILabel expendable;

	[SerializeField, DisplayName("アイコン")]
	private GameObject icon;

	public UILabel ItemName
	{
		get
		{
			return this.itemName;
		}
		set
		{
			this.itemName = value;
		}
	}

	public UILabel Description
	{
		get
		{
			return this.description;
		}
		set
		{
			this.description = value;
		}
	}

	public UILabel Expendable
	{
		get
		{
			return this.expendable;
		}
		set
		{
			this.expendable = value;
		}
	}

	public GameObject Icon
	{
		get
		{
			return this.icon;
		}
		set
		{
			this.icon = value;
		}
	}
}
