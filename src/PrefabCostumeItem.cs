/*
 * Shows one costume in a list: its name, an optional small icon and its level. It also holds a
 * buy, worn or wearable state, which switches the mask and the worn frame on or off. Init fills
 * the view from a CostumeAsset, and only isBuy reads the state back.
 */
using UnityEngine;

public class PrefabCostumeItem : FU2Behaviour
{
	public enum State
	{
		Buy,
		WearNow,
		WearEnable
	}

	[SerializeField, DisplayName("画像")]
	private UITexture image;

	[SerializeField, DisplayName("マスク")]
	private GameObject mask;

	[SerializeField, DisplayName("着用中枠")]
	private GameObject wear;

	[SerializeField, DisplayName("コスチューム名")]
	private UILabel cosName;

	[SerializeField, DisplayName("レベル")]
	private UILabel level;

	[SerializeField, DisplayName("レベルブループ")]
	private GameObject levelGroup;

	private string costumeId;

	private PrefabCostumeItem.State state = PrefabCostumeItem.State.WearEnable;

	public string CostumeId
	{
		get
		{
			return this.costumeId;
		}
	}

	public void Init(CostumeAsset asset, int lv)
	{
		this.costumeId = asset.id;
		this.cosName.text = asset.displayName;
		// Level 0 hides the level group, and the label keeps its earlier text until SetLevel shows
		// the group again.
		if (lv == 0)
		{
			this.levelGroup.SetActive(false);
		}
		else
		{
			this.level.text = lv.ToString();
		}
		// The icon is replaced only when both the texture slot and the asset icon exist; otherwise
		// the prefab's default stays.
		if (this.image != null && asset.iconSmall != null)
		{
			this.image.mainTexture = asset.iconSmall;
		}
	}

	public void SetLevel(int lv)
	{
		this.level.text = lv.ToString();
		this.levelGroup.SetActive(true);
	}

	public void SetBuy()
	{
		this.state = PrefabCostumeItem.State.Buy;
		// Buy shows the mask and hides the worn frame; SetWearNow does the reverse, and
		// SetWearEnable hides both.
		this.wear.SetActive(false);
		this.mask.SetActive(true);
	}

	public void SetWearNow()
	{
		this.state = PrefabCostumeItem.State.WearNow;
		this.wear.SetActive(true);
		this.mask.SetActive(false);
	}

	public void SetWearEnable()
	{
		this.state = PrefabCostumeItem.State.WearEnable;
		this.wear.SetActive(false);
		this.mask.SetActive(false);
		this.level.gameObject.SetActive(true);
	}

	public bool isBuy()
	{
		return this.state == PrefabCostumeItem.State.Buy;
	}

	public void Select()
	{
	}
}
