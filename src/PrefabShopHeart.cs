/// <summary>
/// ショップのハート商品(ストックのハートに加わる)
/// </summary>
public class PrefabShopHeart : PrefabShopItem<APIResBuyActionPoint>
{
	/// <summary>
	/// This API path is sent by the shared PrefabShopItem purchase flow.
	/// </summary>
	protected override string ApiPath { get { return "shop/buyActionPoint"; } }

	protected override void AddGoods(int num)
	{
		// ServerData.AddHeart decides where the purchased hearts are stored.
		ServerData.AddHeart(num);
	}
}
