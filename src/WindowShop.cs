/*
 * Loads the heart, coin and seal shop lists on resume with three requests to one endpoint that
 * differ only in item type. Each response handler stores its list and rebuilds its grid: old
 * children are hidden and destroyed, then one entry is made per locally defined item. An entry
 * uses the server's price, amount and sale flag when the server lists that id as on sale. Coin and
 * heart entries receive OnSealShortage, which switches to the seal tab.
 */
using UnityEngine;

public class WindowShop : FU2Behaviour
{
	[SerializeField]
	[DisplayName("シールのタブ")]
	[BeginGroup("タブ")]
	ToggleObject toggleSeal;

	[DisplayName("シール用プレバブ")]
	[BeginGroup("アイテム")]
	[SerializeField]
	GameObject prefabSeal;

	[SerializeField]
	[DisplayName("シール用グリッド")]
	UIGrid gridSeal;

	[SerializeField]
	[DisplayName("コイン用プレバブ")]
	GameObject prefabCoin;
	
	[SerializeField]
	[DisplayName("コイン用グリッド")]
	UIGrid gridCoin;
	
	[SerializeField]
	[DisplayName("ハート用プレバブ")]
	GameObject prefabHeart;

	[SerializeField]
	[DisplayName("ハート用グリッド")]
	UIGrid gridHeart;

	protected override void OnResume()
	{
		// The three requests are independent, so the grids may refill in any order.
		ReqestAPIGetShopGoodsListHeart();
		ReqestAPIGetShopGoodsListCoin();
		ReqestAPIGetShopGoodsListSeal();
	}
	
	// ハートショップデータ取得
	void ReqestAPIGetShopGoodsListHeart(string rk = null)
	{
		// APIパラメータ
		var param = new APIReqGetShopGoodsList(ItemType.Heart);
		// Same endpoint as the coin and seal requests; the ItemType argument selects the list.
		DWConnection requestGetShopGoodsList = DWRequest.Create( "shop/getShopGoodsList", param );
		requestGetShopGoodsList.OnResponse += OnGetShopGoodsListHeart;
		requestGetShopGoodsList.Send(true);
	}
	
	// ハートショップデータ取得 処理
	void OnGetShopGoodsListHeart( WWW response )
	{
		// レスポンス
		var result = DWResponse.GetResponse<APIResGetShopGoodsList>( response );
		if( result.IsError )
		{
			// The error dialog gets this request method to call again, so the heart list is
			// refetched by itself.
			ErrorDialogManager.OpneErrorDialog( result, ReqestAPIGetShopGoodsListHeart );
			return;
		}
		// Called before the grid rebuild, which reads ServerData.heartListServer.
		result.SetShopListHeart();
		SetDisplayShopListHeart();
	}
	
	// コインショップデータ取得
	void ReqestAPIGetShopGoodsListCoin(string rk = null)
	{
		// APIパラメータ
		var param = new APIReqGetShopGoodsList(ItemType.Coin);
		DWConnection requestGetShopGoodsList = DWRequest.Create( "shop/getShopGoodsList", param );
		requestGetShopGoodsList.OnResponse += OnGetShopGoodsListCoin;
		requestGetShopGoodsList.Send(true);
	}
	
	// コインショップデータ取得 処理
	void OnGetShopGoodsListCoin( WWW response )
	{
		// レスポンス
		var result = DWResponse.GetResponse<APIResGetShopGoodsList>( response );
		if( result.IsError )
		{
			ErrorDialogManager.OpneErrorDialog( result, ReqestAPIGetShopGoodsListCoin );
			return;
		}
		result.SetShopListCoin();
		// The grid is rebuilt only after a successful response; on error it keeps its previous
		// entries.
		SetDisplayShopListCoin();
	}

	// シールショップデータ取得
	void ReqestAPIGetShopGoodsListSeal(string rk = null)
	{
		// APIパラメータ
		var param = new APIReqGetShopGoodsList(ItemType.Seal);
		DWConnection requestGetShopGoodsList = DWRequest.Create( "shop/getShopGoodsList", param );
		requestGetShopGoodsList.OnResponse += OnGetShopGoodsListSeal;
		requestGetShopGoodsList.Send(true);
	}
	
	// シールショップデータ取得 処理
	void OnGetShopGoodsListSeal( WWW response )
	{
		// レスポンス
		APIResGetShopGoodsList result = DWResponse.GetResponse<APIResGetShopGoodsList>( response );
		if( result.IsError )
		{
			ErrorDialogManager.OpneErrorDialog( result, ReqestAPIGetShopGoodsListSeal );
			return;
		}
		result.SetShopListSeal();
		SetDisplayShopListSeal();
	}
	
	/// 表示を更新
	void SetDisplayShopListSeal()
	{
		// 一旦破棄
		for( int i = 0 ; i < gridSeal.transform.childCount ; i++ )
		{
			// Each old entry is hidden before it is handed to ObjectManager.Destroy.
			gridSeal.transform.GetChild(i).gameObject.SetActive(false);
			ObjectManager.Destroy(gridSeal.transform.GetChild(i).gameObject);
		}
		// 生成	
		for( int i = 0 ; i < FU2ScriptableObject<ShopDataDefine>.Instance.sealList.Length ; i++ )
		{
			// The local seal list decides which entries exist and their order; server data can
			// change only their values.
			var item = FU2ScriptableObject<ShopDataDefine>.Instance.sealList[i];
			GameObject child = ObjectManager.Instantiate( prefabSeal,gridSeal.transform,true );
			// サーバーから取得したデータのほうが優先される
			if( ServerData.sealListServer.ContainsKey( item.id ) && ServerData.sealListServer[ item.id ].isSale )
			{
				// Server data applies only when the id is present and marked on sale. The server
				// entry keeps the local id and productId but takes price, num and isSale from the
				// server, and the local item goes along as the second argument.
				var itemServer = new ShopDataDefine.SealInfo();
				itemServer.id = item.id;
				itemServer.productId = item.productId;
				itemServer.price = ServerData.sealListServer[ item.id ].price;
				itemServer.num = ServerData.sealListServer[ item.id ].num;
				itemServer.isSale = ServerData.sealListServer[ item.id ].isSale;
				child.GetComponent <PrefabShopSeal>().Init( itemServer ,item );	
			}
			// ハードコードを使う
			else
			{
				child.GetComponent <PrefabShopSeal>().Init( item, null );		
			}
			// Entries are named by id, so id 3 gives "3".
			child.name = item.id.ToString();
		}
		// Asks the grid to lay out the new children.
		gridSeal.repositionNow = true;
	}
	
	/// 表示を更新
	void SetDisplayShopListCoin()
	{
		// 一旦破棄
		for( int i = 0 ; i < gridCoin.transform.childCount ; i++ )
		{
			gridCoin.transform.GetChild(i).gameObject.SetActive(false);
			ObjectManager.Destroy(gridCoin.transform.GetChild(i).gameObject);
		}
		// 生成	
		for( int i = 0 ; i < FU2ScriptableObject<ShopDataDefine>.Instance.coinList.Length ; i++ )
		{
			var item = FU2ScriptableObject<ShopDataDefine>.Instance.coinList[i];
			GameObject child = ObjectManager.Instantiate( prefabCoin,gridCoin.transform,true );
			// サーバーから取得したデータのほうが優先される
			if( ServerData.coinListServer.ContainsKey( item.id ) && ServerData.coinListServer[ item.id ].isSale )
			{
				// Same override rule as for seals, but ItemInfo has no productId, and Init gets
				// the seal-tab callback instead of the local item.
				var itemServer = new ShopDataDefine.ItemInfo();
				itemServer.id = item.id;
				itemServer.price = ServerData.coinListServer[ item.id ].price;
				itemServer.num = ServerData.coinListServer[ item.id ].num;
				itemServer.isSale = ServerData.coinListServer[ item.id ].isSale;
				child.GetComponent <PrefabShopCoin>().Init( itemServer ,OnSealShortage);	
			}
			// ハードコードを使う
			else
			{
				child.GetComponent <PrefabShopCoin>().Init( item ,OnSealShortage);		
			}
			child.name = item.id.ToString();
		}
		gridCoin.repositionNow = true;
	}

	/// 表示を更新
	void SetDisplayShopListHeart()
	{
		// 一旦破棄
		for( int i = 0 ; i < gridHeart.transform.childCount ; i++ )
		{
			gridHeart.transform.GetChild(i).gameObject.SetActive(false);
			ObjectManager.Destroy(gridHeart.transform.GetChild(i).gameObject);
		}
		// 生成	
		for( int i = 0 ; i < FU2ScriptableObject<ShopDataDefine>.Instance.heartList.Length ; i++ )
		{
			var item = FU2ScriptableObject<ShopDataDefine>.Instance.heartList[i];
			GameObject child = ObjectManager.Instantiate( prefabHeart,gridHeart.transform,true );
			// サーバーから取得したデータのほうが優先される
			if( ServerData.heartListServer.ContainsKey( item.id ) && ServerData.heartListServer[ item.id ].isSale )
			{
				// Heart entries follow the coin rule, including the seal-tab callback.
				var itemServer = new ShopDataDefine.ItemInfo();
				itemServer.id = item.id;
				itemServer.price = ServerData.heartListServer[ item.id ].price;
				itemServer.num = ServerData.heartListServer[ item.id ].num;
				itemServer.isSale = ServerData.heartListServer[ item.id ].isSale;
				child.GetComponent <PrefabShopHeart>().Init( itemServer ,OnSealShortage);	
			}
			// ハードコードを使う
			else
			{
				child.GetComponent <PrefabShopHeart>().Init( item ,OnSealShortage);		
			}
			child.name = item.id.ToString();
		}
		gridHeart.repositionNow = true;
	}
	
	void OnSealShortage()
	{
		// Checking the seal toggle switches the shop to its seal tab; coin and heart entries
		// receive this method as their callback.
		toggleSeal.IsChecked = true;
	}
}
