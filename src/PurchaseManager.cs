/// <summary>
/// 課金
/// </summary>
public static class PurchaseManager
{
	/// <summary>
	/// ストアで商品を買う。支払われたら注文IDとレシートを、されなければ失敗を返す
	/// </summary>
	public static void Buy(string productId, System.Action<string, string> onPurchased, System.Action onFailed)
	{
		// Store errors are logged as warnings and passed on as a plain failure, so callers do not
		// get the error text.
		BillingService.Purchase(productId, onPurchased, error => {
			UnityConsole.Warning("purchase " + productId + ": " + error);
			onFailed();
		});
	}

	public static void Stop()
	{
	}
}
