using UnityEngine;

/// <summary>
/// プレイ前設定で選ぶアイテム(アクセサリ)の1つ
/// 同じオブジェクトのToggleObjectで選択する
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
}
