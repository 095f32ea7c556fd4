/// <summary>
/// Holds a shop goods list and copies it into one of three ServerData tables. SetServerData does
/// nothing, so the caller picks SetShopListHeart, SetShopListCoin or SetShopListSeal for the list
/// it asked for. Each of these returns without change when param or goods_list is null. Otherwise
/// it clears its target table and adds one entry per goods item, keyed by goods_id, with price,
/// count and a sale flag. That flag is the same for every entry and is true whenever special_sale
/// is non-zero. An empty goods_list leaves the table empty; seal entries use SealInfo, the other
/// two ItemInfo.
/// </summary>
public class APIResGetShopGoodsList : APIResponse
{
	public class GoodsList
	{
		public int recommend;

		public string goods_id;

		public int price_value;

		public int num;
	}

	public class Param
	{
		public int special_sale;

		public APIResGetShopGoodsList.GoodsList[] goods_list;
	}

	public APIResGetShopGoodsList.Param param;

	public APIResGetShopGoodsList()
	{
	}

	public override void SetServerData()
	{
	}

	public void SetShopListHeart()
	{
		if (this.param == null)
		{
			return;
		}
		if (this.param.goods_list == null)
		{
			return;
		}
		APIResGetShopGoodsList.GoodsList[] goodsLists = this.param.goods_list;
		ServerData.heartListServer.Clear();
		for (int i = 0; i < goodsLists.Length; i++)
		{
			APIResGetShopGoodsList.GoodsList goodsList = goodsLists[i];
			ShopDataDefine.ItemInfo itemInfo = new ShopDataDefine.ItemInfo();
			itemInfo.id = goodsList.goods_id;
			itemInfo.price = goodsList.price_value;
			itemInfo.num = goodsList.num;
			itemInfo.isSale = (this.param.special_sale != 0);
			ServerData.heartListServer.Add(itemInfo.id, itemInfo);
		}
	}

	public void SetShopListCoin()
	{
		if (this.param == null)
		{
			return;
		}
		if (this.param.goods_list == null)
		{
			return;
		}
		APIResGetShopGoodsList.GoodsList[] goodsLists = this.param.goods_list;
		ServerData.coinListServer.Clear();
		for (int i = 0; i < goodsLists.Length; i++)
		{
			APIResGetShopGoodsList.GoodsList goodsList = goodsLists[i];
			ShopDataDefine.ItemInfo itemInfo = new ShopDataDefine.ItemInfo();
			itemInfo.id = goodsList.goods_id;
			itemInfo.price = goodsList.price_value;
			itemInfo.num = goodsList.num;
			itemInfo.isSale = (this.param.special_sale != 0);
			ServerData.coinListServer.Add(itemInfo.id, itemInfo);
		}
	}

	public void SetShopListSeal()
	{
		if (this.param == null)
		{
			return;
		}
		if (this.param.goods_list == null)
		{
			return;
		}
		APIResGetShopGoodsList.GoodsList[] goodsLists = this.param.goods_list;
		ServerData.sealListServer.Clear();
		for (int i = 0; i < goodsLists.Length; i++)
		{
			APIResGetShopGoodsList.GoodsList goodsList = goodsLists[i];
			ShopDataDefine.SealInfo sealInfo = new ShopDataDefine.SealInfo();
			sealInfo.id = goodsList.goods_id;
			sealInfo.price = goodsList.price_value;
			sealInfo.num = goodsList.num;
			sealInfo.isSale = (this.param.special_sale != 0);
			ServerData.sealListServer.Add(sealInfo.id, sealInfo);
		}
	}
}
