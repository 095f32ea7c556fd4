/*
 * One row of the seal-priced shop. Init must run first to store the item and the shortage
 * callback. Buy checks the local seal count, then sends the subclass's API path. Only a successful
 * response takes off the seals, adds the goods through AddGoods, and fires the success event. An
 * error opens an error dialog that can resend the same request.
 */
using UnityEngine;

/// <summary>
/// シールで買うショップ商品の1行(ハート・コイン共通)
/// シールが足りなければ渡された不足時の処理を呼ぶ
/// </summary>
public abstract class PrefabShopItem<TRes> : FU2Behaviour where TRes : APIResponse, new()
{
	[DisplayName("数量")]
	[SerializeField]
	UILabel numLabel = null;

	[DisplayName("価格(シール)")]
	[SerializeField]
	UILabel priceLabel = null;

	[DisplayName("購入成功")]
	[SerializeField]
	EventManager successBuy = null;

	ShopDataDefine.ItemInfo info;
	System.Action onSealShortage;

	/// <summary>送信先のAPI</summary>
	protected abstract string ApiPath { get; }

	/// <summary>買ったものを手元に加える</summary>
	protected abstract void AddGoods(int num);

	public void Init(ShopDataDefine.ItemInfo info, System.Action onSealShortage)
	{
		this.info = info;
		this.onSealShortage = onSealShortage;
		numLabel.text = info.num.ToString();
		priceLabel.text = info.price.ToString();
	}

	/// <summary>購入ボタン</summary>
	public void Buy()
	{
		if (ServerData.seal >= info.price)
		{
			ReqestBuy();
		}
		else
		{
			onSealShortage();
		}
	}

	void ReqestBuy(string rk = null)
	{
		// Both subclasses build this same request type from the item info.
		var param = new APIReqBuyActionPoint(info);
		DWConnection con = DWRequest.Create(ApiPath, param);
		con.OnResponse += OnBuyFinish;
		con.Send(true);
	}

	void OnBuyFinish(WWW response)
	{
		TRes res = DWResponse.GetResponse<TRes>(response);
		// On error, the local seal and goods counts are left untouched.
		if (res.IsError)
		{
			// ReqestBuy is passed as the retry, so the dialog can resend the request without
			// checking the seal count again.
			ErrorDialogManager.OpneErrorDialog(res, ReqestBuy);
			return;
		}
		ServerData.seal -= info.price;
		AddGoods(info.num);
		successBuy.EventExecute();
	}
}
