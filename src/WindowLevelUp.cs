/*
 * Shows the cost and progress of the shared "everyone" level and buys the next level with coins.
 * OnResume reads the price from ClientDatabaseDefine.paramaterEveryone at index
 * ServerData.everyoneLevel and keeps it in coinEveryoneLevelNum. EveryoneLevelUp checks coins and
 * sends the upgrade request. OnActionLevelupFinish applies the purchase locally and refreshes the
 * display the same way. Once the level reaches the table length, the purchase group is hidden.
 */
using UnityEngine;

public class WindowLevelUp : FU2Behaviour<WindowLevelUp> {


	[SerializeField, BeginGroup("みんなのレベル"), DisplayName("みんなのレベルコイングループ")]
	GameObject groupEveryoneLevel;


	[SerializeField, DisplayName("みんなのレベルコイン表示ラベル")]
	UILabel coinEveryoneLevel;

	[SerializeField, DisplayName("おたすけパワーゲージ")]
	UISlider helpSlider;

	[SerializeField, DisplayName("カンチョーゲージ")]
	UISlider kanchoSlider;



	[SerializeField, BeginGroup("ダイアログ"), DisplayName("コイン不足ダイアログ")]
	EventManager coinCheck;
	[SerializeField,DisplayName("レベルアップ成功ダイアログ")]
	EventManager successLevelup;


	int coinEveryoneLevelNum;
	/// <summary>
	/// Label text as first read, holding the "[%]" placeholder that the cost replaces.
	/// </summary>
	string baseCoinEveryoneLevel = string.Empty;

	protected override void OnResume()
	{
		if(coinEveryoneLevel != null)
		{
			baseCoinEveryoneLevel = coinEveryoneLevel.text;
		}
		// The entry at index everyoneLevel is the price of the next level, so a level equal to or
		// past the table length has nothing left to buy.
		if(ServerData.everyoneLevel < FU2ScriptableObject<ClientDatabaseDefine>.Instance.paramaterEveryone.Length)
		{
			groupEveryoneLevel.SetActive(true);
			coinEveryoneLevel.text = baseCoinEveryoneLevel.Replace("[%]", (FU2ScriptableObject<ClientDatabaseDefine>.Instance.paramaterEveryone[ServerData.everyoneLevel].cost.ToString()));
			coinEveryoneLevelNum = FU2ScriptableObject<ClientDatabaseDefine>.Instance.paramaterEveryone[ServerData.everyoneLevel].cost;
		}
		else
		{
			groupEveryoneLevel.SetActive(false);
		}

		// Fraction of levels bought: level 3 with 10 table entries gives 0.3, and the last level
		// gives 1.
		helpSlider.sliderValue = (float)ServerData.everyoneLevel/FU2ScriptableObject<ClientDatabaseDefine>.Instance.paramaterEveryone.Length;
		kanchoSlider.sliderValue = (float)ServerData.everyoneLevel/FU2ScriptableObject<ClientDatabaseDefine>.Instance.paramaterEveryone.Length;
	}

	void EveryoneLevelUp()
	{
		if (ServerData.coin >= coinEveryoneLevelNum)
		{
			ReqestActionLevelup();
		}
		else
		{
			coinCheck.EventExecute();
		}
	}

	void ReqestActionLevelup(string rk = null)
	{
		// Sends the level being bought and its price. The unused string parameter lets the error
		// dialog call this again as its retry.
		APIReqUpgradeUserAction param = new APIReqUpgradeUserAction(ServerData.everyoneLevel+1, coinEveryoneLevelNum);
		DWConnection conection = DWRequest.Create("shop/upgradeUserAction", param);
		conection.OnResponse += OnActionLevelupFinish;
		conection.Send();
	}
	
	void OnActionLevelupFinish(WWW response)
	{
		APIResUpgradeUserAction resParam = DWResponse.GetResponse<APIResUpgradeUserAction>(response);
		if (resParam.IsError)
		{
			// リクエスト処理エラーダイアログを開く
			ErrorDialogManager.OpneErrorDialog(resParam, ReqestActionLevelup);
			return;
		}

		// Coins and level change only after the server confirms. The level is raised before the
		// lookup below, so the new cost is that of the following level.
		ServerData.coin -= coinEveryoneLevelNum;
		ServerData.everyoneLevel++;

		if (ServerData.everyoneLevel < FU2ScriptableObject<ClientDatabaseDefine>.Instance.paramaterEveryone.Length)
		{
			groupEveryoneLevel.SetActive(true);
			coinEveryoneLevel.text = baseCoinEveryoneLevel.Replace("[%]", (FU2ScriptableObject<ClientDatabaseDefine>.Instance.paramaterEveryone[ServerData.everyoneLevel].cost.ToString()));
			coinEveryoneLevelNum = FU2ScriptableObject<ClientDatabaseDefine>.Instance.paramaterEveryone[ServerData.everyoneLevel].cost;
			// Opens only when another level remains; reaching the last level just hides the group.
			successLevelup.EventExecute();

		}
		else
		{
			groupEveryoneLevel.SetActive(false);
		}
		helpSlider.sliderValue = (float)ServerData.everyoneLevel/FU2ScriptableObject<ClientDatabaseDefine>.Instance.paramaterEveryone.Length;
		kanchoSlider.sliderValue = (float)ServerData.everyoneLevel/FU2ScriptableObject<ClientDatabaseDefine>.Instance.paramaterEveryone.Length;
	}

	void CheckEveryoneLevelUpMission()
	{
		if( MissionManager.Instance.AchieveMission( MissionType.ReachedFriendLevel ) )
		{
			MissionManager.Instance.OpenMissionClearDialog();
		}
	}

}
