/*
 * Shows the missions just cleared and reports them to the server, granting their rewards locally
 * once it accepts. OnResume reads comma-separated ids from the FreeValue key "ClearedMissionIds",
 * deletes the key, spawns a panel per id and collects request entries in missionList. A cleared
 * group adds one extra entry. The achievement-list request is always sent; the today-mission
 * update is sent only when a "today" id was read and ServerData.isClearTodayMission is set. Each
 * response handler grants its rewards through AddReward.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowMissionClear : FU2Behaviour<WindowMissionClear>
{
	[SerializeField, BeginGroup( "課題" ), DisplayName( "ミッション用プレバブ" )]
	GameObject prefabMission;
	[SerializeField, DisplayName( "ミッション用グリッド" )]
	UIGrid gridMission;

	[SerializeField, TooltipAttribute("ミッショングループ達成時のダイアログを開くイベントを設定します。"), DisplayName( "ダイアログの種類" ),DrawStringList( typeof(DialogDefine), "DialogNames" )]
	string dialogName = string.Empty;

	/// <summary>
	/// Sent to mission/updateAchievementMissionList and read again on success to choose the rewards
	/// to grant.
	/// </summary>
	List<APIReqUpdateAchievementMissionList.MissionList> missionList = new List<APIReqUpdateAchievementMissionList.MissionList>();

	protected override void OnResume()
	{
		bool todayMission = false;
		// Only the missions read below are sent; those of an earlier resume were sent then.
		missionList.Clear();

		string[] clearedMissionIds = FreeValue.Get<string>( "ClearedMissionIds" ).Split(',');
		// Deleting the key right after reading keeps these ids from being shown or reported again
		// on a later resume.
		FreeValue.Delete( "ClearedMissionIds" );

		Transform parent = gridMission.transform;

		for(int i=0, ii=clearedMissionIds.Length; i<ii; ++i)
		{
			GameObject obj = ObjectManager.Instantiate( prefabMission, parent, true );
			// "today" stands for today's mission. It gets a panel but no missionList entry,
			// because it is reported by its own request.
			if(clearedMissionIds[i] == "today" )
			{
				obj.GetComponent<MissionPanel>().SetMission( ServerData.todayMissionId, MissionPanel.DisplyaMissionType.Today );
				obj.name = "a" + ServerData.todayMissionId;
				todayMission = true;
			}
			else
			{
				obj.GetComponent<MissionPanel>().SetMission( clearedMissionIds[i], MissionPanel.DisplyaMissionType.Normal );
				obj.name = clearedMissionIds[i];
				if( Mission.Instance.IsSecretMission( clearedMissionIds[i] ) )
				{
					// Secret missions get a "b" name prefix and today's panel an "a" prefix.
					obj.name = "b" + obj.name;
				}
				APIReqUpdateAchievementMissionList.MissionList mission = new APIReqUpdateAchievementMissionList.MissionList();
				mission.mission_id = clearedMissionIds[i];
				mission.item_list = new List<ItemParam>();
				mission.item_list.Add( GetItemParam( Mission.Instance.GetMission( clearedMissionIds[i] ).reward ) );
				missionList.Add(mission);
			}
		}
		gridMission.repositionNow = true;
		
		if ( Mission.Instance.IsGroupCleared() )
		{
			APIReqUpdateAchievementMissionList.MissionList mission = new APIReqUpdateAchievementMissionList.MissionList();
			// The group entry's id is "g" followed by the active group id, e.g. "g2". The response
			// handler skips ids starting with "g" and grants the group reward once through
			// IsGroupCleared instead.
			mission.mission_id = "g" + Mission.Instance.activeGroupId;
			Mission.GroupData missionGroup = Mission.Instance.GetGroupData();
			mission.item_list = new List<ItemParam>();
			mission.item_list.Add( GetItemParam( missionGroup.reward ) );
			missionList.Add(mission);
		}

		RequestUpdateAchievementMissionList();

		if ( ServerData.isClearTodayMission && todayMission )
		{
			RequestUpdateTodayMission();
		}
	}

	/// <summary>
	/// Converts a reward into a request item: the type as its int value, the quantity as the count,
	/// and the item or obstacle id where one applies. Obstacles always count as 1. A type with no
	/// case returns an ItemParam with default fields.
	/// </summary>
	private ItemParam GetItemParam( Mission.Reward reward )
	{
		ItemParam item = new ItemParam();

		switch (reward.type)
		{
			case RewardType.Coin:
				item.item_type = (int)RewardType.Coin;
				item.item_num = reward.quantity;
				break;
			case RewardType.Seal:
				item.item_type = (int)RewardType.Seal;
				item.item_num = reward.quantity;
				break;
			case RewardType.Heart:
				item.item_type = (int)RewardType.Heart;
				item.item_num = reward.quantity;
				break;
			case RewardType.Item:
				item.item_type = (int)RewardType.Item;
				item.item_id = reward.itemId;
				item.item_num = reward.quantity;
				break;
			case RewardType.Obstacle:
				item.item_type = (int)RewardType.Obstacle;
				item.item_id = reward.obstacleId;
				item.item_num = 1;
				break;
		}

		return item;
	}

	/// <summary>
	/// The string parameter is unused; the method is the error dialog's retry action, and a retry
	/// resends the same missionList.
	/// </summary>
	public void RequestUpdateAchievementMissionList( string rk = null )
	{
		APIReqUpdateAchievementMissionList param = new APIReqUpdateAchievementMissionList( missionList );
		DWConnection conection = DWRequest.Create( "mission/updateAchievementMissionList", param );
		conection.OnResponse += OnUpdateAchievementMissionList;
		conection.Send();
	}

	private void OnUpdateAchievementMissionList( WWW response )
	{
		APIResUpdateAchievementMissionList resParam = DWResponse.GetResponse<APIResUpdateAchievementMissionList>( response );
		if ( resParam.IsError )
		{
			// リクエスト処理エラーダイアログを開く
			ErrorDialogManager.OpneErrorDialog( resParam, RequestUpdateAchievementMissionList );
			return;
		}

		// Rewards are applied only after the server accepts, one per plain mission entry.
		foreach ( APIReqUpdateAchievementMissionList.MissionList missionEntry in missionList )
		{
			if(missionEntry.mission_id == "today") continue;
			if ( missionEntry.mission_id.Substring(0,1) == "g" ) continue;
			Mission.ContentData mission = Mission.Instance.GetMission( missionEntry.mission_id );
			AddReward( mission.reward );
		}
		if ( Mission.Instance.IsGroupCleared() )
		{
			Mission.GroupData missionGroup = Mission.Instance.GetGroupData();
			AddReward( missionGroup.reward );
		}

	}

	/// <summary>
	/// Items, coins, seals and hearts add the quantity, while an obstacle only adds its id to the
	/// unlocked list.
	/// </summary>
	private void AddReward( Mission.Reward reward )
	{
		switch (reward.type)
		{
			case RewardType.Item:
				ServerData.AddItem( reward.itemId, reward.quantity );
				break;
			case RewardType.Coin:
				ServerData.coin += reward.quantity;
				break;
			case RewardType.Seal:
				ServerData.seal += reward.quantity;
				break;
			case RewardType.Heart:
				ServerData.AddHeart( reward.quantity );
				break;
			case RewardType.Obstacle:
				ServerData.unlockObstacleIds.Add( reward.obstacleId );
				break;
		}
	}

	private void RequestUpdateTodayMission( string rk = null )
	{
		APIReqUpdateTodayMission param = new APIReqUpdateTodayMission( true );
		DWConnection conection = DWRequest.Create( "mission/updateTodayMission", param );
		conection.OnResponse += OnUpdateTodayMission;
		conection.Send();
	}
	
	private void OnUpdateTodayMission( WWW response )
	{
		DWResponse resParam = DWResponse.GetResponse<DWResponse>( response );
		if ( resParam.IsError )
		{
			// リクエスト処理エラーダイアログを開く
			ErrorDialogManager.OpneErrorDialog( resParam, RequestUpdateTodayMission );
			return;
		}

		// Today's reward is granted here, apart from the achievement list.
		Mission.ContentData missionData = Mission.Instance.GetMission( ServerData.todayMissionId );
		AddReward( missionData.reward );

	}

	void OpenClearMissionGroupDialog()
	{

		// Does nothing unless the group is cleared. When a dialog stack exists, the dialog opens
		// with that stack's receiver.
		if( Mission.Instance.IsGroupCleared() )
		{
			if (DialogManager.Instance.currentDialogStack == null)
			{
				DialogManager.Open(dialogName);
			}
			else
			{
				DialogManager.Open(dialogName, DialogManager.Instance.currentDialogStack.receiver);
			}
		}
	}

}
