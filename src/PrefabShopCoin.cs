/// <summary>
/// ショップのコイン商品
/// </summary>
public class PrefabShopCoin : PrefabShopItem<APIResBuyGameMoney>
{
	/// <summary>
	/// This API path is sent by the shared PrefabShopItem purchase flow.
	/// </summary>
	protected override string ApiPath { get { return "shop/buyGameMoney"; } }

	protected override void AddGoods(int num)
	{
		// Called only after the server reports no error.
		ServerData.coin += num;
	}
}
