/*
 * Lists the invite reward rows when the window resumes. UpdateTutorialGame sends the game tutorial
 * flag, together with every invite reward, once a friend has played and the flag is still unset.
 * On success the flag is set and each reward is applied to ServerData locally.
 */
using UnityEngine;

public class WindowInvitePresent : FU2Behaviour {
	[SerializeField]
	[DisplayName("招待プレゼント用プレバブ")]
	private GameObject prefabInvitePresent;
	[DisplayName("招待プレゼント用グリッド")]
	[SerializeField]
	private UIGrid gridInvitePresent;

	protected override void OnResume() {
		for( int i = 0;i < ClientDatabaseDefine.Instance.invitedReward.Length;i++ ) {
			ClientDatabaseDefine.InviteReward reward = ClientDatabaseDefine.Instance.invitedReward[i];
			GameObject go = ObjectManager.Instantiate(prefabInvitePresent,gridInvitePresent.transform,true);
			PrefabInvitePresentItem p = go.GetComponent<PrefabInvitePresentItem>();
			p.Init(reward);
			go.name	= i.ToString();
		}
		gridInvitePresent.repositionNow = true;
	}

	private void UpdateTutorialGame() {
		// Nothing is sent when the flag is already set or no invited friend has played.
		if(!ServerData.checkedTutorial[(int)ServerData.TutorialID.Game] && ServerData.playedInvitedFriend ) {
			RequestUpdateTutorialGame();
		}
	}

	private void RequestUpdateTutorialGame(string rk=null) {
		//送信パケット設定
		ItemParam[] items = new ItemParam[ClientDatabaseDefine.Instance.invitedReward.Length];
		for(int i =0;i <ClientDatabaseDefine.Instance.invitedReward.Length;i++){
			items[i] = new ItemParam();
			items[i].item_type = (int)ClientDatabaseDefine.Instance.invitedReward[i].rewardType;
			items[i].item_id = ClientDatabaseDefine.Instance.invitedReward[i].itemId;
			items[i].item_num = ClientDatabaseDefine.Instance.invitedReward[i].quantity;
		}

		var param = new APIReqUpdateTutorialFlag(ServerData.TutorialID.Game,items);
		
		//-----------------------------
		// スロット通信
		DWConnection	con	= DWRequest.Create( "tutorial/updateTutorialFlag", param );
		con.OnResponse +=	OnUpdateTutorialGameFinish;
		con.Send( true );
	}

	private void OnUpdateTutorialGameFinish(WWW response)
	{
		var res = DWResponse.GetResponse<APIResUpdateTutorialFlag>(response);
		if (res.IsError)
		{
			// The retry rebuilds the item list from the current reward settings.
			ErrorDialogManager.OpneErrorDialog(res, RequestUpdateTutorialGame);
			return;
		}

		ServerData.checkedTutorial[(int)ServerData.TutorialID.Game]	= true;
		for( int i =0;i <ClientDatabaseDefine.Instance.invitedReward.Length;i++ ) {
			ClientDatabaseDefine.InviteReward reward = ClientDatabaseDefine.Instance.invitedReward[i];
			// Reward types without a case here are not applied locally.
			switch( reward.rewardType ) {
			case RewardType.Coin:
				ServerData.coin += reward.quantity;
				break;
			case RewardType.Heart:
				ServerData.AddHeart(reward.quantity);
				break;
			case RewardType.Seal:
				ServerData.seal	+= reward.quantity;
				break;
			case RewardType.Item:
				ServerData.AddItem(reward.itemId,reward.quantity);
				break;
			case RewardType.Obstacle:
				ServerData.unlockObstacleIds.Add(reward.itemId);
				break;
			}
		}
	}
}
