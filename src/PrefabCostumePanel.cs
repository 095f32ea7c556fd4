/*
 * Shows a costume's details: name, description, level text, large icon or silhouette, and two
 * gauges. Both gauges are set to the level divided by the length of the asset's paramater array.
 * Init stores the level label's initial text as a template and fills in its "[%d]" placeholder. It
 * must therefore run before SetLevel, which reuses that template and loads the asset again through
 * ServerData.costumeAssets. The state only feeds isBuy and the worn icon.
 */
using System;
using UnityEngine;

public class PrefabCostumePanel : FU2Behaviour
{
	public enum State
	{
		Buy,
		WearNow,
		WearEnable
	}

	[SerializeField, DisplayName("画像")]
	private UITexture image;

	[SerializeField, DisplayName("コスチューム名")]
	private UILabel cosName;

	[SerializeField, DisplayName("説明")]
	private UILabel descriptionLabel;

	[SerializeField, DisplayName("レベルブループ")]
	private GameObject levelGroup;

	[SerializeField, DisplayName("レベル")]
	private UILabel level;

	[SerializeField, DisplayName("着用中アイコン")]
	private GameObject CosPlayIcon;

	[SerializeField, DisplayName("能力ゲージ")]
	private UISlider abilitySlider;

	[SerializeField, DisplayName("おならゲージ")]
	private UISlider booSlider;

	private string costumeId;

	private string levelText;

	private PrefabCostumePanel.State state = PrefabCostumePanel.State.WearEnable;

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
		this.descriptionLabel.text = asset.disctiption;
		// Both sliders get the same ratio: level 2 with a 5-entry paramater array gives 0.4.
		this.abilitySlider.sliderValue = (float)lv / asset.paramater.Length;
		this.booSlider.sliderValue = (float)lv / asset.paramater.Length;
		// Stored before any replacement, so later SetLevel calls still find the placeholder.
		this.levelText = this.level.text;
		if (lv == 0)
		{
			this.levelGroup.SetActive(false);
		}
		else
		{
			this.level.text = this.levelText.Replace("[%d]", lv.ToString());
		}
		// Level 0 shows the silhouette and any other level the large icon; the guard checks
		// iconLarge even when the silhouette is chosen.
		if (this.image != null && asset.iconLarge != null)
		{
			if (lv == 0)
			{
				this.image.mainTexture = asset.iconSilhouette;
			}
			else
			{
				this.image.mainTexture = asset.iconLarge;
			}
		}
	}

	public void SetLevel(int lv)
	{
		this.level.text = this.levelText.Replace("[%d]", lv.ToString());
		this.levelGroup.SetActive(true);
		// The asset is loaded again by costumeId, so Init must have set that id first.
		CostumeAsset costumeAsset = AssetBundleManager.GetObject<CostumeAsset>(ServerData.costumeAssets[this.costumeId]);
		this.abilitySlider.sliderValue = (float)lv / costumeAsset.paramater.Length;
		this.booSlider.sliderValue = (float)lv / costumeAsset.paramater.Length;
		if (this.image != null && costumeAsset.iconLarge != null)
		{
			if (lv == 0)
			{
				this.image.mainTexture = costumeAsset.iconSilhouette;
			}
			else
			{
				this.image.mainTexture = costumeAsset.iconLarge;
			}
		}
	}

	public void SetBuy()
	{
		this.state = PrefabCostumePanel.State.Buy;
	}

	public void SetWearNow()
	{
		this.state = PrefabCostumePanel.State.WearNow;
		this.CosPlayIcon.SetActive(true);
	}

	public void SetWearEnable()
	{
		this.state = PrefabCostumePanel.State.WearEnable;
		this.level.gameObject.SetActive(true);
		this.CosPlayIcon.SetActive(false);
	}

	public bool isBuy()
	{
		return this.state == PrefabCostumePanel.State.Buy;
	}
}
