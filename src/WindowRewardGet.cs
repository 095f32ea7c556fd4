/*
 * Lists invite rewards as text. SettingData stores the list, and OnResume appends one line per
 * reward to rewardLabel, built from the hidden template labels.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowRewardGet : FU2Behaviour
{
	[SerializeField, BeginGroup("報酬表示"),DisplayName("表示ラベル")]
	UILabel rewardLabel;

	[SerializeField, BeginGroup("置き換え用テキスト"),DisplayName("グループ")]
	GameObject groupText;

	[SerializeField, DisplayName("コイン用ラベル")]
	UILabel coinLabel;

	[SerializeField, DisplayName("ハート用ラベル")]
	UILabel heartLabel;

	[SerializeField, DisplayName("シール用ラベル")]
	UILabel sealLabel;

	[SerializeField, DisplayName("アイテム用ラベル")]
	UILabel itemLabel;


	private static List<ClientDatabaseDefine.InviteReward> rewards = new List<ClientDatabaseDefine.InviteReward>();
	public static void SettingData(List<ClientDatabaseDefine.InviteReward> _rewards)
	{
		// Keeps the caller's list itself, not a copy. Being static, it is shared by every instance
		// until replaced.
		rewards = _rewards;
	}

	protected override void OnResume()
	{
		groupText.SetActive(false);

		// 報酬分処理を回してテキストにセット
		foreach(ClientDatabaseDefine.InviteReward reward in rewards)
		{

			switch(reward.rewardType)
			{
				case RewardType.Coin:
					// "**" in the template becomes the quantity; each case appends to whatever
					// rewardLabel already holds.
					rewardLabel.text += coinLabel.text.Replace("**",reward.quantity.ToString());
					break;

				case RewardType.Heart:
					rewardLabel.text += heartLabel.text.Replace("**",reward.quantity.ToString());
					break;

				case RewardType.Seal:
					rewardLabel.text += sealLabel.text.Replace("**",reward.quantity.ToString());
					break;

				case RewardType.Item:
					AccessoryAsset accessryAsset = AssetBundleManager.GetObject<AccessoryAsset>(ServerData.accessoryAssets[reward.itemId]);
					// Item lines also replace 【アイテム名】 with the accessory's display name.
					rewardLabel.text += itemLabel.text.Replace("**",reward.quantity.ToString()).Replace("【アイテム名】", accessryAsset.displayName);
					break;
			}
			// A newline follows every reward, including the last one. A type with no case, such as
			// Obstacle, adds only the newline.
			rewardLabel.text += "\n";
		}


	}




}
