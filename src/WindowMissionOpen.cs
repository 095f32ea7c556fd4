/*
 * Fills the dialog for a completed mission group and then advances the active group. OnResume
 * writes the group's title and reward into label templates and shows at most one of the four
 * reward groups, chosen by reward type. UpdateActiveGroupId runs last, so everything shown comes
 * from the group as it was before the change.
 */
using UnityEngine;

public class WindowMissionOpen : FU2Behaviour<WindowMissionOpen>
{

	[SerializeField, DisplayName( "テキスト" )]
	UILabel congratulationsLabel;
	
	[SerializeField, BeginGroup( "報酬グループ" ), DisplayName( "コイン" )]
	GameObject rewardCoin;
	[SerializeField, DisplayName( "シール" )]
	GameObject rewardSeal;
	[SerializeField, DisplayName( "アイテム" )]
	GameObject rewardItem;
	[SerializeField, DisplayName( "障害物" )]
	GameObject rewardObstacle;
	
	[SerializeField, BeginGroup( "コイン" ), DisplayName( "枚数" )]
	UILabel coinLabel;
	
	[SerializeField, BeginGroup( "シール" ), DisplayName( "枚数" )]
	UILabel sealLabel;
	
	[SerializeField, BeginGroup( "アイテム" ), DisplayName( "プレバブ" )]
	GameObject prefabItem;
	[SerializeField, DisplayName( "アイコングリッド" )]
	UIGrid gridItem;
	[SerializeField, DisplayName( "名前" )]
	UILabel nameItem;
	[SerializeField, DisplayName( "個数" )]
	UILabel quantityItem;
	
	[SerializeField, BeginGroup( "障害物" ), DisplayName( "障害物名" )]
	UILabel obstacleLabel;
	[SerializeField, DisplayName( "障害物説明" )]
	UILabel obstacleDescription;
	[SerializeField, DisplayName( "画像配置" )]
	UITexture imageObstacle;

	protected override void OnResume()
	{
		Mission.GroupData missionGroup = Mission.Instance.GetGroupData();

		string groupTitle = missionGroup.title;
		// Both \n and \r are stripped, so a title with line breaks is joined into one line before
		// it replaces the placeholder.
		groupTitle = groupTitle.Replace( "\n", string.Empty );
		groupTitle = groupTitle.Replace( "\r", string.Empty );
		congratulationsLabel.text = congratulationsLabel.text.Replace( "課題グループ000", groupTitle );

		// All four are hidden first. A reward type without a case below, such as Heart, leaves
		// them all hidden.
		rewardCoin.SetActive(false);
		rewardItem.SetActive(false);
		rewardObstacle.SetActive(false);
		rewardSeal.SetActive(false);
		switch( missionGroup.reward.type )
		{
		case RewardType.Coin:
			rewardCoin.SetActive(true);
			coinLabel.text = coinLabel.text.Replace( "[%s]", missionGroup.reward.quantity.ToString() );
			break;
		case RewardType.Seal:
			rewardSeal.SetActive(true);
			sealLabel.text = sealLabel.text.Replace( "[%s]", missionGroup.reward.quantity.ToString() );
			break;
		case RewardType.Item:
			rewardItem.SetActive(true);
			// The item's image and name come from the AccessoryAsset stored under reward.itemId in
			// ServerData.accessoryAssets. The name and quantity labels are optional and skipped
			// when null.
			AccessoryAsset accessryAsset = AssetBundleManager.GetObject<AccessoryAsset>( ServerData.accessoryAssets[missionGroup.reward.itemId] );
			GameObject obj = ObjectManager.Instantiate( prefabItem, gridItem.transform, true );
			obj.GetComponent<UITexture>().mainTexture = accessryAsset.image;
			gridItem.repositionNow = true;
			if(nameItem != null)
			{
				nameItem.text = accessryAsset.displayName;
			}
			if(quantityItem != null)
			{
				quantityItem.text = quantityItem.text.Replace( "[%s]", missionGroup.reward.quantity.ToString() );
			}
			break;
		case RewardType.Obstacle:
			rewardObstacle.SetActive(true);
			// Obstacle rewards show the name, description and large icon of the ObstacleAsset for
			// reward.obstacleId; no count is shown.
			ObstacleAsset obstacleAsset = AssetBundleManager.GetObject<ObstacleAsset>( ServerData.obstacleAssets[missionGroup.reward.obstacleId] );
			obstacleLabel.text = obstacleLabel.text.Replace( "[%s]", obstacleAsset.displayName );
			obstacleDescription.text = obstacleAsset.description;
			imageObstacle.mainTexture = obstacleAsset.iconLarge;
			break;
		}
		
		Mission.Instance.UpdateActiveGroupId();
	}
}
