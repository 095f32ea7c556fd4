/*
 * Shows the costume closet, where the player buys, wears or strengthens costumes. On the first
 * resume it creates one panel per costume, ordered by id, marks each as worn, owned or buyable,
 * and scrolls to the worn one. Scrolling calls SelectClosth, which picks the panel for that page
 * and switches the buttons and cost labels between the buy state and the change-and-strengthen
 * state. ChangeClothe, PowerupClothe and BuyClothe send server requests. Their response handlers
 * update ServerData and the panels on success, and on error open a dialog that can re-send the
 * same request.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowCloset : FU2Behaviour<WindowCloset> {
	[DisplayName("コスチューム用プレバブ")]
	[SerializeField][BeginGroup("着替え")]
	private GameObject prefabCos;

	[DisplayName("コスチューム用グリッド")]
	[SerializeField]
	private UIGrid gridCos;

	[SerializeField]
	[DisplayName("スクロール管理")]
	private ScrollChanger scrollChanger;

	[DisplayName("着替えるボタン")]
	[SerializeField]
	private UIImageButton buttonChange;
	
	[DisplayName("メイン画面に変更反映")]
	[SerializeField]
	private EventManager changeFinish;

	[SerializeField]
	[DisplayName("購入ボタン")][BeginGroup("購入")]
	private GameObject buttonBuy;

	[DisplayName("購入コインラベルグループ")]
	[SerializeField]
	private GameObject groupCoinBuy;

	[DisplayName("購入コイン表示ラベル")]
	[SerializeField]
	private UILabel coinBuy;

	[BeginGroup("強化")]
	[SerializeField]
	[DisplayName("強化ボタン")]
	private UIImageButton buttonStrength;

	[SerializeField]
	[DisplayName("強化コインラベルグループ")]
	private GameObject groupCoinStrength;

	[SerializeField]
	[DisplayName("強化コイン表示ラベル")]
	private UILabel coinStrength;

	[BeginGroup("ダイアログ")]
	[SerializeField]
	[DisplayName("コイン不足ダイアログ")]
	private EventManager coinCheck;

	[SerializeField]
	[DisplayName("強化成功ダイアログ")]
	private EventManager successStrength;

	[DisplayName("購入成功ダイアログ")]
	[SerializeField]
	private EventManager successBuy;



	/// <summary>
	/// Label texts captured on the first resume; their "[%]" placeholder is later replaced with a
	/// cost.
	/// </summary>
	private string baseCoinBuy = string.Empty;
	private string baseCoinStrength = string.Empty;


	/// <summary>
	/// Keyed by position in the sorted id list, which is also the scroll page index and the panel
	/// object's name.
	/// </summary>
	private Dictionary<int,PrefabCostumePanel> costumePanelList = new Dictionary<int, PrefabCostumePanel>();
	private PrefabCostumePanel	selectCostume;
	//購入に必要なコイン数
	private int coinBuyNum;
	//強化に必要なコイン数
	private int coinStrenghtNum;

	protected override void OnResume() {
		if( scrollChanger != null && costumePanelList.Count == 0 ) {
			// Built on the first resume only; a later resume keeps the panels, the handler and
			// the label templates it has.
			scrollChanger.onCurrentPageChange += SelectClosth;
			if( coinBuy != null ) {
				baseCoinBuy = coinBuy.text;
			}
			if( coinStrength != null ) {
				baseCoinStrength = coinStrength.text;
			}
			int	wearIdx	= 0;
			List<string> costumeSortList = new List<string>();
			foreach( string cosid in ServerData.costumeAssets.Keys ) {
				costumeSortList.Add(cosid);
			}
			// Sorting by id with string.CompareTo gives the same panel order, and so the same page
			// indices, on every build.
			costumeSortList.Sort( (string x,string y)=>{
				return x.CompareTo(y);
			});
			for( int i = 0,icnt = costumeSortList.Count;i < icnt;i++ ) {
				string	cosid	= costumeSortList[i];
				// A costume with no entry in costumeLevel is treated as level 0, which marks it as
				// buyable below.
				CostumeAsset	ca		= AssetBundleManager.GetObject<CostumeAsset>(ServerData.costumeAssets[cosid]);
				int		level	= 0;
				if( ServerData.costumeLevel.ContainsKey(cosid) ) {
					level	= ServerData.costumeLevel[cosid];
				}
				GameObject		obj		= ObjectManager.Instantiate(prefabCos,gridCos.transform,true);
				PrefabCostumePanel	panel	= obj.GetComponent<PrefabCostumePanel>();
				panel.Init(ca,level);
				costumePanelList.Add(i,panel);
				//着てるか、買われているか、買われていないか
				if( cosid == ServerData.wearCostume ) {
					panel.SetWearNow();
					// Selecting the worn panel here sets the buttons and labels even before the
					// scroll page is set.
					SelectClosth(i);
					wearIdx	= i;
				} else if( level == 0 ) {
					panel.SetBuy();
				} else {
					panel.SetWearEnable();
				}
				obj.name	= i.ToString();
			}
			gridCos.repositionNow	= true;
			scrollChanger.Reposition();
			// If no costume matches wearCostume, wearIdx stays 0 and the first page is shown.
			scrollChanger.CurrentPage	= wearIdx;
		}
	}

	/// <summary>
	/// idx must be a key of costumePanelList, that is, a page index from 0 to the costume count
	/// minus one.
	/// </summary>
	public void SelectClosth( int idx ) {
		selectCostume	= costumePanelList[idx];
		string costumeId	= selectCostume.CostumeId;
		CostumeAsset	ca = AssetBundleManager.GetObject<CostumeAsset>(ServerData.costumeAssets[costumeId]);
		FreeValue.Set("SelectCostumeName",ca.displayName);
		if( selectCostume.isBuy() ) {
			//購入ボタン
			buttonBuy.SetActive(true);
			buttonChange.gameObject.SetActive(false);
			buttonStrength.gameObject.SetActive(false);
			groupCoinBuy.SetActive(true);
			// The buy price is the cost of parameter entry 0. A cost of 500 turns "[%]" into
			// "500", and coinBuyNum keeps the number for BuyClothe.
			coinBuy.text	= baseCoinBuy.Replace("[%]",ca.paramater[0].cost.ToString());
			coinBuyNum	= ca.paramater[0].cost;
			groupCoinStrength.SetActive(false);
		} else {
			buttonBuy.SetActive(false);
			buttonChange.gameObject.SetActive(true);
			// The change button is disabled for the costume already worn and enabled for any other
			// owned one.
			if( ServerData.wearCostume == selectCostume.CostumeId ) {
				buttonChange.isEnabled	= false;
			} else {
				buttonChange.isEnabled	= true;
			}
			groupCoinBuy.SetActive(false);
			SetStrengthCoin(ca);
		}
	}

	public void ChangeClothe() {
		if( ServerData.wearCostume == selectCostume.CostumeId ) {
			return;
		}
		//通信
		ReqestChangeClothe();
	}

	/// <summary>
	/// 着替えリクエスト
	/// </summary>
	private void ReqestChangeClothe(string rk=null) {
		//送信パケット設定
		var param = new APIReqUpdateUserCostume(selectCostume.CostumeId);
		//-----------------------------
		// スロット通信
		DWConnection	con	= DWRequest.Create( "user/updateUserCostume", param );
		con.OnResponse +=	OnChangeClotheFinish;
		con.Send( true );
	}

	private void OnChangeClotheFinish(WWW response)
	{
		APIResUpdateUserCostume res = DWResponse.GetResponse<APIResUpdateUserCostume>(response);
		if (res.IsError)
		{
			// The retry callback rebuilds the request from the current selectCostume, so the
			// selection should not change before a retry.
			ErrorDialogManager.OpneErrorDialog(res, ReqestChangeClothe);
			return;
		}
		//以前の着替えていたやつをHaveにする
		//new着替えを着てる状態にする
		Transform tf = gridCos.transform;
		for( int i = 0,icnt = tf.childCount;i < icnt;i++ ) {
			PrefabCostumePanel	panel	= tf.GetChild(i).GetComponentInChildren<PrefabCostumePanel>();
			// This loop compares panels against ServerData.wearCostume before it is updated at the
			// end, which is how the old costume is found and marked as owned.
			if( panel.CostumeId == ServerData.wearCostume ) {
				panel.SetWearEnable();
			} else if( panel.CostumeId == selectCostume.CostumeId ) {
				panel.SetWearNow();
				buttonChange.isEnabled	= false;
			}
		}
		ServerData.wearCostume = selectCostume.CostumeId;
		changeFinish.EventExecute();
	}

	public void PowerupClothe() {
		//コインが足りる場合、
		if( ServerData.coin >= coinStrenghtNum ) {
			//アップグレード
			//通信
			ReqestPowerupClothe();
		} else {
			//コインが足りないダイアログ
			coinCheck.EventExecute();
		}
	}

	/// <summary>
	/// 強化リクエスト
	/// </summary>
	private void ReqestPowerupClothe(string rk=null) {
		//送信パケット設定
		var param = new APIReqUpgradeUserCostume(selectCostume.CostumeId,ServerData.costumeLevel[selectCostume.CostumeId]+1,coinStrenghtNum);
		//-----------------------------
		// スロット通信
		DWConnection	con	= DWRequest.Create( "shop/upgradeUserCostume", param );
		// The request above asks for the current level plus one at the shown cost. The local level
		// and coins change only once the response succeeds.
		con.OnResponse +=	OnPowerupClotheFinish;
		con.Send( true );
	}

	private void OnPowerupClotheFinish(WWW response)
	{
		APIResUpgradeUserCostume res = DWResponse.GetResponse<APIResUpgradeUserCostume>(response);
		if (res.IsError)
		{
			ErrorDialogManager.OpneErrorDialog(res, ReqestPowerupClothe);
			return;
		}

		// Coins are deducted only after the server confirms the upgrade.
		ServerData.coin -= coinStrenghtNum;
		ServerData.costumeLevel[selectCostume.CostumeId]++;
		selectCostume.SetLevel( ServerData.costumeLevel[selectCostume.CostumeId] );
		// WearCostumeLevel follows the worn costume, which may differ from the one just
		// strengthened.
		FreeValue.Set("WearCostumeLevel", ServerData.costumeLevel[ServerData.wearCostume]);
		SetStrengthCoin(AssetBundleManager.GetObject<CostumeAsset>(ServerData.costumeAssets[selectCostume.CostumeId]));

		successStrength.EventExecute();
	}

	public void BuyClothe() {
		// Unlike strengthening, buying deducts coins and records the level before the request is
		// sent.
		if( ServerData.coin >= coinBuyNum ) {
			ServerData.coin -= coinBuyNum;
			// Level 1 must be stored first because ReqestBuyClothe reads it from costumeLevel.
			// Dictionary.Add throws if the id already has an entry.
			ServerData.costumeLevel.Add(selectCostume.CostumeId,(1));//購入するものはレベル１
			//通信
			ReqestBuyClothe();
		} else {
			//コインが足りないダイアログ
			coinCheck.EventExecute();
		}
	}
	/// <summary>
	/// 購入リクエスト
	/// </summary>
	private void ReqestBuyClothe(string rk=null) {
		//送信パケット設定
		var param = new APIReqUpgradeUserCostume(selectCostume.CostumeId,ServerData.costumeLevel[selectCostume.CostumeId],coinBuyNum);
		//-----------------------------
		// スロット通信
		DWConnection	con	= DWRequest.Create( "shop/upgradeUserCostume", param );
		con.OnResponse +=	OnBuyClotheFinish;
		con.Send( true );
	}

	private void OnBuyClotheFinish(WWW response)
	{
		DWResponse res = DWResponse.GetResponse<DWResponse>(response);
		if (res.IsError)
		{
			ErrorDialogManager.OpneErrorDialog(res, ReqestBuyClothe);
			return;
		}
		// The success path moves the panel and buttons from the buy state to the owned state and
		// shows the next strengthening cost.
		selectCostume.SetLevel( ServerData.costumeLevel[selectCostume.CostumeId] );
		selectCostume.SetWearEnable();
		buttonBuy.SetActive(false);
		buttonChange.gameObject.SetActive( true );
		buttonChange.isEnabled = true;
		buttonStrength.gameObject.SetActive(true);
		groupCoinBuy.SetActive(false);
		SetStrengthCoin(AssetBundleManager.GetObject<CostumeAsset>(ServerData.costumeAssets[selectCostume.CostumeId]));

		successBuy.EventExecute();
	}

	private void SetStrengthCoin( CostumeAsset ca ) {
		// costumeLevel[id] is also the index of the next level's cost. With 3 parameter entries,
		// level 1 shows paramater[1].cost, and level 3 or more disables the button as the maximum.
		if( ca.paramater.Length <= ServerData.costumeLevel[ca.id] ) {
			//MAXレベル
			buttonStrength.gameObject.SetActive(true);
			buttonStrength.isEnabled	= false;
			groupCoinStrength.SetActive(false);
		} else {
			buttonStrength.gameObject.SetActive(true);
			buttonStrength.isEnabled = true;
			groupCoinStrength.SetActive(true);
			coinStrength.text	= baseCoinStrength.Replace("[%]",ca.paramater[ServerData.costumeLevel[ca.id]].cost.ToString());
			coinStrenghtNum	= ca.paramater[ServerData.costumeLevel[ca.id]].cost;
		}
	}
	//強化チェック
	private void CheckStrengthMission() {
		// The costume's id is passed so that the level mission is checked for that costume.
		if(MissionManager.Instance.AchieveMission(MissionType.ReachedCostumeLevel,new string[]{selectCostume.CostumeId})){
			MissionManager.Instance.OpenMissionClearDialog();
		}
	}
	//購入チェック
	private void CheckBuyMission() {
		if(MissionManager.Instance.AchieveMission(MissionType.UnlockedCostume,new string[0])){
			MissionManager.Instance.OpenMissionClearDialog();
		}
	}
}
