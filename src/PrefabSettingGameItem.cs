/*
 * Polls its ToggleObject each frame and keeps WindowSetting.paymentCoin in step with it. Checking
 * the item adds its price, or 0 if the accessory is already owned. Unchecking removes exactly that
 * amount. If the remaining coins cannot cover the price, the check is undone. Init must run first,
 * because Update does nothing while asset is null.
 */
using UnityEngine;

/// <summary>
/// プレイ前設定で選ぶアイテム(アクセサリ)の1つ
/// 同じオブジェクトのToggleObjectで選択する
/// 持っていないアイテムはコインで買う (WindowSetting.paymentCoin に積む)、足りなければ選択を戻す
/// </summary>
public class PrefabSettingGameItem : FU2Behaviour
{
	[DisplayName("名前")]
	[SerializeField]
	private UILabel nameLabel = null;

	[DisplayName("説明")]
	[SerializeField]
	private UILabel descriptionLabel = null;

	[DisplayName("価格")]
	[SerializeField]
	private UILabel coinLabel = null;

	[DisplayName("画像")]
	[SerializeField]
	private UITexture image = null;

	private AccessoryAsset asset;

	private ToggleObject toggle;

	// 選択中に積んだコイン (未選択なら -1)
	private int paidCoin = -1;

	public string Id
	{
		get { return asset.id; }
	}

	public void Init(AccessoryAsset asset)
	{
		this.asset = asset;
		nameLabel.text = asset.displayName;
		descriptionLabel.text = asset.disctiption;
		coinLabel.text = asset.coin.ToString();
		image.mainTexture = asset.image;
	}

	protected override void OnAwake()
	{
		toggle = GetComponent<ToggleObject>();
	}

	void Update()
	{
		// Returns when the toggle state already matches the bookkeeping, since paidCoin of 0 or
		// more means the price is counted.
		if (asset == null || toggle.IsChecked == (paidCoin >= 0)) return;
		if (toggle.IsChecked)
		{
			int owned;
			// The price is 0 if accessoryList holds one or more of this accessory; otherwise it is
			// the asset's coin price.
			int price = ServerData.accessoryList.TryGetValue(asset.id, out owned) && owned > 0 ? 0 : asset.coin;
			// コイン不足: 選択できない
			if (price > ServerData.coin - WindowSetting.paymentCoin)
			{
				toggle.IsChecked = false;
				return;
			}
			paidCoin = price;
			WindowSetting.paymentCoin += paidCoin;
		}
		else
		{
			// Subtracts the same amount that was added, which may be 0 for an owned item.
			WindowSetting.paymentCoin -= paidCoin;
			paidCoin = -1;
		}
	}
}
