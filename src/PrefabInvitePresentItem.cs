/*
 * Shows one invite reward. Coin and seal rewards show their quantity plus a fixed suffix next to
 * their own icon. An item reward shows the accessory's name and image, loaded through
 * ServerData.accessoryAssets. Each case hides the icons it does not use, and other reward types
 * change nothing.
 */
using UnityEngine;

public class PrefabInvitePresentItem : FU2Behaviour
{
	[SerializeField, DisplayName("名前")]
	private UILabel displayName;

	[SerializeField, DisplayName("アイテムアイコン")]
	private UITexture accesory;

	[SerializeField, DisplayName("コインアイコン")]
	private GameObject coin;

	[SerializeField, DisplayName("シールアイコン")]
	private GameObject seal;

	public void Init(ClientDatabaseDefine.InviteReward present)
	{
		switch (present.rewardType)
		{
		case RewardType.Coin:
			this.displayName.text = present.quantity.ToString() + "枚";
			this.accesory.gameObject.SetActive(false);
			this.seal.SetActive(false);
			break;
		case RewardType.Item:
			AccessoryAsset accessoryAsset = AssetBundleManager.GetObject<AccessoryAsset>(ServerData.accessoryAssets[present.itemId]);
			this.displayName.text = accessoryAsset.displayName;
			this.accesory.mainTexture = accessoryAsset.image;
			this.coin.SetActive(false);
			this.seal.SetActive(false);
			break;
		case RewardType.Seal:
			this.displayName.text = present.quantity.ToString() + "枚";
			this.accesory.gameObject.SetActive(false);
			this.coin.SetActive(false);
			break;
		}
	}
}
