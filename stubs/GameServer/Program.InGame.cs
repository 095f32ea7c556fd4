// Stands in for the game's server: the start of a run (application/startInGame).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

static partial class Program
{
	/// <summary>
	/// Spends sub_ap hearts (the stock first, then ap, as the game's ServerData.SubHeart does),
	/// sub_gmoney coins and one owned accessory for each listed item sent at price 0.
	/// </summary>
	static JsonObject StartInGame(User u, JsonElement b, long now)
	{
		int hearts = Int(b, "sub_ap", -1), coins = Int(b, "sub_gmoney", -1);
		if (hearts < 0 || coins < 0) throw new ApiError(IllegalParameter);
		var owned = b.TryGetProperty("item_list", out var list) && list.ValueKind == JsonValueKind.Array
			? list.EnumerateArray().Where(i => Int(i, "price", 0) == 0).Select(i => (id: Str(i, "item_id") ?? "", num: Int(i, "item_num", 0))).ToList()
			: new();
		if (u.ap + u.apStock < hearts) throw new ApiError(HeartNotEnough);
		if (u.gmoney < coins) throw new ApiError(CoinNotEnough);
		if (owned.Any(i => u.items.GetValueOrDefault(i.id) < i.num)) throw new ApiError(AccessoryNotEnough);
		int fromStock = System.Math.Min(u.apStock, hearts);
		u.apStock -= fromStock;
		u.ap -= hearts - fromStock;
		u.gmoney -= coins;
		foreach (var i in owned) u.items[i.id] -= i.num;
		return new JsonObject();
	}
}
