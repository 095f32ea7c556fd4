/*
 * Runs the pre-game setup window. On resume it clears the pending coin charge, snapshots accessory
 * counts and builds one item entry per accessory asset, while Update redraws hearts and the
 * displayed coins. Play either fires the heart-shortage event or gathers checked items and sends
 * the start request. A successful response starts the game, spends a heart and the pending coins,
 * and counts uses per item. Back restores the snapshot.
 */
using UnityEngine;

using System.Collections.Generic;

public class WindowSetting : FU2Behaviour
{
	/// <summary>
	/// Pending coin charge: the displayed coin count is ServerData.coin minus this value, and it is
	/// charged and reset to 0 after a successful start.
	/// </summary>
	public static int paymentCoin = 0;

	[SerializeField]
	[DisplayName("ハートの回復時間")]
	[BeginGroup( "ハート表示" )]
	GameObject heartNothing;

	[SerializeField]
	[DisplayName("on表示")]
	[DisplayNameElement("%d番目",true)]
	GameObject[] on = new GameObject [0];

	[SerializeField]
	[DisplayName("off表示")]
	[DisplayNameElement("%d番目",true)]
	GameObject[] off = new GameObject [0];

	[SerializeField]
	[DisplayName("アイテム用プレバブ")]
	GameObject prefabItem;

	[DisplayName("アイテム用グリッド")]
	[SerializeField]
	UIGrid gridItemList;

	[DisplayName("アイテム用トグルグループ")]
	[SerializeField]
	ToggleGroup group;

	[DisplayName("ハート不足ダイアログ")]
	[SerializeField]
	EventManager heartCheck;

	[DisplayName("ゲーム開始イベント")]
	[SerializeField]
	EventManager startGame;

	// 所持数を一時的に退避しておく
	Dictionary<string, int> accessoryListBackup;

	/// <summary>
	/// Built by Play, stays null when no item is checked, and is sent as the start request's item
	/// list.
	/// </summary>
	List<APIReqStartInGame.ItemParamStartInGame> itemList;

	public static System.Action OnItemSelectShortage;

	protected override void OnResume()
	{
		paymentCoin = 0;
		OnItemSelectShortage = null;

		// 表示用コイン
		FreeValue.Set<int>("TemporaryCoin", ServerData.coin);
		// The copy keeps the original counts, so Play judges owned versus bought against them and
		// Back can undo Play's decrements.
		accessoryListBackup = new Dictionary<string, int>(ServerData.accessoryList); 
		foreach( string key in ServerData.accessoryAssets.Keys )
		{
			AccessoryAsset accessoryAsset = AssetBundleManager.GetObject<AccessoryAsset>(ServerData.accessoryAssets[key]);
			GameObject child = ObjectManager.Instantiate( prefabItem,gridItemList.transform,true );
			child.GetComponent<PrefabSettingGameItem>().Init(accessoryAsset);
			child.name = key;
		}
		gridItemList.repositionNow = true;

        SetHeart();
	}

    public void Update()
    {
        SetHeart();
		FreeValue.Set<int>("TemporaryCoin", ServerData.coin - paymentCoin);
    }

	// アイテムの追加、削除操作が発生したとき
	void OnEnable()
	{
		if( OnItemSelectShortage != null )
		{
			OnItemSelectShortage();
		}
	}

	public void Back()
	{
		ServerData.accessoryList = new Dictionary<string, int>(accessoryListBackup);
	}

	public void Play()
	{
		if( ServerData.heart + ServerData.stockHeart <= 0  )
		{
			heartCheck.EventExecute();
		}
		else
		{
			string useItem = string.Empty;
			itemList = null;

			for( int i = 0, max = group.Children.Length; i < max; i++ )
			{
				if( group.Children[i].IsChecked  )
				{
					string id = group.Children[i].GetComponent <PrefabSettingGameItem>().Id;
					useItem +=id + ",";

					APIReqStartInGame.ItemParamStartInGame itemparam = new APIReqStartInGame.ItemParamStartInGame();
					itemparam.item_id = id;
					itemparam.item_num = 1;
					itemparam.item_type = (int)ItemType.Use;
					// 購入してないことにする
					if(accessoryListBackup.ContainsKey(id) && accessoryListBackup[id] > 0 )
					{
						// Owned items cost nothing and lower the live count; with 2 owned,
						// checking the item gives price 0 and leaves a count of 1 until Back.
						itemparam.price = 0;
						// 一時的に持ち数を減らす
						ServerData.accessoryList[id]--;
					}
					// コインで購入する
					else
					{
						AccessoryAsset asset = AssetBundleManager.GetObject< AccessoryAsset >( ServerData.accessoryAssets[id] );
						itemparam.price = asset.coin;
					}

					if( itemList == null )
					{
						itemList = new List<APIReqStartInGame.ItemParamStartInGame>();
					}
					itemList.Add(itemparam);
				}
			}
			// Comma-joined ids with a trailing comma, for example "a,b,"; OnPlayFinish splits this
			// with empty entries removed.
			FreeValue.Set<string>("UseItem",useItem);
			
			// ゲーム開始API通信
			RequestStartInGame();
		}
	}
	
	void RequestStartInGame(string rk = null)
	{
		// APIパラメータ
		var param = new APIReqStartInGame( 1, paymentCoin, itemList );
		DWConnection requestStartInGame = DWRequest.Create( "application/startInGame", param );
		requestStartInGame.OnResponse += OnPlayFinish;
		requestStartInGame.Send(true);
	}

	void OnPlayFinish( WWW response )
	{
		// レスポンス
		var result = DWResponse.GetResponse<APIResStaratInGame>( response );
		if( result.IsError )
		{
			// The error dialog is given RequestStartInGame to call again, which resends the
			// current itemList and paymentCoin.
			ErrorDialogManager.OpneErrorDialog( result, RequestStartInGame );
			return;
		}
		
		startGame.EventExecute();

		// 共有データ更新

		// ハートを消費
		ServerData.SubHeart(1);
		// コインを消費
		ServerData.coin -= paymentCoin;
		paymentCoin = 0;

		// プレイ回数
		ServerData.playCount++;

		// 装備したアイテムのプレイ回数をカウントする
		string[] items = FreeValue.Get<string>("UseItem").Split (new string[]{","},System.StringSplitOptions.RemoveEmptyEntries);
		foreach( string id in items )
		{
			if( !ServerData.useAccesoryCounts.ContainsKey(id) )
			{
				ServerData.useAccesoryCounts.Add(id , 0);
			}
			ServerData.useAccesoryCounts[id]++;
		}

	}

    /// <summary>
    /// Shows the recovery object while hearts are below MaxHeart, turns on the first
    /// ServerData.heart slots and turns off the rest up to MaxHeart, so the on and off arrays must
    /// hold at least that many entries.
    /// </summary>
    void SetHeart()
    {
        // ハートの最大数
		int maxHeart = FreeValue.Get<int>("MaxHeart");
        // 回復完了状況確認
        if( ServerData.heart < maxHeart )
        {
			heartNothing.SetActive( true );        
        }
        else
        {
			heartNothing.SetActive( false );        			
        }

        // 所有している表示
        for( int i = 0; i < ServerData.heart; i++ )
        {
            on[i].SetActive( true );
            off[i].SetActive( false );
        }

        // 所有していない表示
        for( int i = ServerData.heart ; i < maxHeart; i++ )
        {
            on[i].SetActive( false );
            off[i].SetActive( true );
        }
    }
}
