/*
 * One row of the real-money seal shop. Buy asks the store through PurchaseManager. On payment, the
 * order id and receipt are kept and sent to the server, and a successful response adds the seals
 * locally and fires the success event. A store failure fires the failure event. A server error
 * opens a dialog whose retry resends the stored receipt without charging in the store again.
 */
using UnityEngine;

/// <summary>
/// ショップのシール商品の1行
/// ストアでお金を払って買い、レシートをサーバーに送る
/// </summary>
public class PrefabShopSeal : FU2Behaviour
{
	[DisplayName("数量")]
	[SerializeField]
	UILabel numLabel = null;

	[DisplayName("価格(￥)")]
	[SerializeField]
	UILabel priceLabel = null;

	[DisplayName("通常の数量(セール時)")]
	[SerializeField]
	UILabel normalNumLabel = null;

	[DisplayName("購入成功")]
	[SerializeField]
	EventManager successBuy = null;

	[DisplayName("購入失敗")]
	[SerializeField]
	EventManager failedBuy = null;

	ShopDataDefine.SealInfo info;
	string orderId;
	string receipt;

	/// <summary>
	/// サーバーのセール商品なら、localに同じ商品のアプリ内の値が来る(なければnull)
	/// </summary>
	public void Init(ShopDataDefine.SealInfo info, ShopDataDefine.SealInfo local)
	{
		this.info = info;
		numLabel.text = info.num.ToString();
		priceLabel.text = info.price.ToString();
		// The normal-quantity label appears only for sale items, and it shows the in-app quantity.
		normalNumLabel.gameObject.SetActive(local != null);
		if (local != null)
		{
			normalNumLabel.text = local.num.ToString();
		}
	}

	/// <summary>購入ボタン</summary>
	public void Buy()
	{
		PurchaseManager.Buy(info.productId, OnPurchased, OnPurchaseFailed);
	}

	void OnPurchased(string orderId, string receipt)
	{
		this.orderId = orderId;
		// Kept in fields so that a retry from the error dialog can resend them.
		this.receipt = receipt;
		ReqestBuy();
	}

	void OnPurchaseFailed()
	{
		failedBuy.EventExecute();
	}

	void ReqestBuy(string rk = null)
	{
		var param = new APIReqBuyVirtualMoney(info, orderId, receipt);
		DWConnection con = DWRequest.Create("shop/buyVirtualMoney", param);
		con.OnResponse += OnBuyFinish;
		con.Send(true);
	}

	void OnBuyFinish(WWW response)
	{
		APIResBuyVirtualMoney res = DWResponse.GetResponse<APIResBuyVirtualMoney>(response);
		if (res.IsError)
		{
			ErrorDialogManager.OpneErrorDialog(res, ReqestBuy);
			return;
		}
		// Seals are added locally only after the server accepts the receipt.
		ServerData.seal += info.num;
		successBuy.EventExecute();
	}
}
