// Stands in for the game's server: the closet, level-up and shop paths. Each spends the coins
// (gmoney) or seals (vmoney) that the request names and answers the shortage code when short.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

static partial class Program
{
	static readonly HashSet<string> orders = new();

	static JsonObject UpdateUserCostume(User u, JsonElement b, long now)
	{
		string id = Str(b, "costume_id");
		if (id == null || !u.costumes.ContainsKey(id)) throw new ApiError(IllegalParameter);
		u.costume = id;
		return new JsonObject();
	}

	/// <summary>Buys a costume (level 1, not owned) or raises an owned one by one level.</summary>
	static JsonObject UpgradeUserCostume(User u, JsonElement b, long now)
	{
		string id = Int(b, "costume_id", -1).ToString();
		int level = Int(b, "costume_level", 0);
		if (id == "-1" || level != u.costumes.GetValueOrDefault(id) + 1) throw new ApiError(IllegalParameter);
		SpendCoins(u, b);
		u.costumes[id] = level;
		return new JsonObject();
	}

	static JsonObject UpgradeUserAction(User u, JsonElement b, long now)
	{
		if (Int(b, "action_level", 0) != u.actionLevel + 1) throw new ApiError(IllegalParameter);
		SpendCoins(u, b);
		u.actionLevel++;
		return new JsonObject();
	}

	static void SpendCoins(User u, JsonElement b)
	{
		int cost = Int(b, "sub_gmoney", -1);
		if (cost < 0) throw new ApiError(IllegalParameter);
		if (u.gmoney < cost) throw new ApiError(CoinNotEnough);
		u.gmoney -= cost;
	}

	/// <summary>The goods of one shop (shop_id = item type: 1 seal, 2 heart, 3 coin) from data.json.</summary>
	static JsonObject GetShopGoodsList(User u, JsonElement b, long now)
	{
		if (!data.GetProperty("shops").TryGetProperty(Int(b, "shop_id", -1).ToString(), out var shop)) throw new ApiError(IllegalParameter);
		return Param(JsonNode.Parse(shop.GetRawText()));
	}

	/// <summary>Hearts (type 2, into the stock) or coins (type 3) for the seals named.</summary>
	static JsonObject BuyWithSeals(User u, JsonElement b, int type)
	{
		int add = Int(b, "add_value", 0), cost = Int(b, "sub_value", -1);
		if (Str(b, "goods_id") == null || add <= 0 || cost < 0) throw new ApiError(IllegalParameter);
		if (u.vmoney < cost) throw new ApiError(SealNotEnough);
		u.vmoney -= cost;
		u.Give(type, null, add);
		return new JsonObject();
	}

	/// <summary>Seals bought in the store: each order counts once.</summary>
	static JsonObject BuyVirtualMoney(User u, JsonElement b, long now)
	{
		string order = Str(b, "order_id");
		int add = Int(b, "add_value", 0);
		if (string.IsNullOrEmpty(order) || string.IsNullOrEmpty(Str(b, "receipt")) || add <= 0 || !orders.Add(order)) throw new ApiError(IllegalParameter);
		u.Give(1, null, add);
		return new JsonObject();
	}
}
