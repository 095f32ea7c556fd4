using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>The closet, the level-up and the shop, each opened at home as a new user of the server.</summary>
[Collection("Game")]
public class ShopTests
{
	readonly GameFixture game;
	public ShopTests(GameFixture game) { this.game = game; game.AtTop(); }

	/// <summary>
	/// After the guest login, home as a user of its own (1000 coins, 10 seals), so that what these
	/// tests spend leaves the device's user alone.
	/// </summary>
	void AtHomeAsNewUser(string dialog)
	{
		game.GuestLogin();
		GameStart.Command("scene Main");
		ApplicationCommon.DeviceId = "shop-test-" + Guid.NewGuid().ToString("N");
		Call<APIResLogin>("application/login", new APIReqLogin());
		Call<APIResGetUserGameData>("user/getUserGameData", new APIReqGetUserGameData());
		DialogManager.Open(dialog);
		GameStart.Settle();
	}

	static void Call<T>(string path, APIRequest req) where T : APIResponse, new()
	{
		DWConnection c = DWRequest.Create(path, req);
		c.OnResponse += www => DWResponse.GetResponse<T>(www).SetServerData();
		c.Send();
		GameStart.Settle();
	}

	/// <summary>The user's data as the server holds it.</summary>
	JsonElement OnServer()
	{
		var body = new StringContent("{\"user_id\":" + ServerData.userId + "}");
		string json = new HttpClient().PostAsync(game.ServerUrl + "/user/getUserGameData", body).Result.Content.ReadAsStringAsync().Result;
		return JsonDocument.Parse(json).RootElement.GetProperty("param");
	}

	static string Costumes(JsonElement user) => string.Join(" ", user.GetProperty("costume_inventory").EnumerateArray()
		.Select(c => c.GetProperty("costume_id").GetString() + ":" + c.GetProperty("costume_level").GetInt32() + (c.GetProperty("selected").GetInt32() == 1 ? "*" : "")));

	static string Text(string path) => GameStart.Find(path).GetComponent<UILabel>().text;

	static void Tap(string path) => GameStart.Command("send " + path + " EventExecute");

	[Fact]
	public void TheClosetWearsBuysAndUpgradesCostumesForCoins()
	{
		AtHomeAsNewUser("Closet");
		Assert.Equal(new[] { "Basic", "Runner" }, new[] { "0", "1" }.Select(p => Text("Closet(Clone)/Grid/" + p + "/cosName")));

		GameStart.Find("Closet(Clone)").GetComponent<WindowCloset>().Resume();	// the window resumed again
		Assert.Equal(2, GameStart.Find("Closet(Clone)/Grid").GetComponentsInChildren<PrefabCostumePanel>().Length);

		Tap("Closet(Clone)/Next");
		Assert.Equal("Runner", FreeValue.Get<string>("SelectCostumeName"));
		Assert.Equal("300 coins", Text("Closet(Clone)/Buy/Coin"));
		Tap("Closet(Clone)/Buy");
		Assert.Equal(700, OnServer().GetProperty("gmoney").GetInt32());
		Assert.Equal("1:1* 2:1", Costumes(OnServer()));

		Tap("Closet(Clone)/Change");
		Assert.Equal("1:1 2:1*", Costumes(OnServer()));
		Assert.Equal("2", ServerData.wearCostume);

		Tap("Closet(Clone)/Strength");
		Assert.Equal("1:1 2:2*", Costumes(OnServer()));
		Assert.Equal("Lv.2", Text("Closet(Clone)/Grid/1/Level/Label"));
		Assert.Equal(100, ServerData.coin);

		// The last level costs 900 of the 100 coins left.
		Tap("Closet(Clone)/Strength");
		Assert.NotNull(GameStart.Find("CoinShortage(Clone)"));
		Assert.Equal(100, OnServer().GetProperty("gmoney").GetInt32());
		Assert.Equal("1:1 2:2*", Costumes(OnServer()));
	}

	[Fact]
	public void LevelUpSpendsCoinsAndRaisesTheEveryoneLevel()
	{
		AtHomeAsNewUser("LevelUp");
		Assert.Equal("200 coins", Text("LevelUp(Clone)/Cost/Coin"));
		Tap("LevelUp(Clone)/Up");
		Assert.Equal(2, OnServer().GetProperty("action_level").GetInt32());
		Assert.Equal(800, OnServer().GetProperty("gmoney").GetInt32());
		Assert.Equal(2, FreeValue.Get<int>("EveryoneLevel"));
		Assert.Equal("400 coins", Text("LevelUp(Clone)/Cost/Coin"));
	}

	[Fact]
	public void TheShopSellsHeartsForSealsAndASealPackEndsUnpaid()
	{
		AtHomeAsNewUser("Shop");
		Tap("Heart01/Buy");
		Assert.Equal(6, OnServer().GetProperty("vmoney").GetInt32());
		Assert.Equal(5, OnServer().GetProperty("ap_stock").GetInt32());
		Assert.Equal(5, ServerData.stockHeart);
		Assert.NotNull(GameStart.Find("PurchaseSuccess(Clone)"));
		GameStart.Command("close OK");

		// 12 hearts cost 10 seals: the seal tab opens instead.
		Tap("Heart02/Buy");
		Assert.True(GameStart.Find("Tabs/Seal").GetComponent<ToggleObject>().IsChecked);
		Assert.Null(GameStart.Find("Heart02"));
		Assert.Equal(6, OnServer().GetProperty("vmoney").GetInt32());

		Tap("Seal01/Buy");
		Assert.NotNull(GameStart.Find("PurchaseFailed(Clone)"));
		Assert.Equal(6, OnServer().GetProperty("vmoney").GetInt32());
		Assert.Equal(6, ServerData.seal);
	}

	[Fact]
	public void TheServersGoodsOnSaleStandOverTheLocalOnes()
	{
		AtHomeAsNewUser("Shop");
		// Hearts are on sale on the server: its Heart01 shows; Heart02, which it lacks, stays local.
		Assert.Equal("4", Text("Heart01/Price"));
		Assert.Equal("10", Text("Heart02/Price"));
		// The server lists seals on sale: 12 for the local 10, with the local number beside it.
		GameStart.Command("send Tabs/Seal OnClick");
		Assert.Equal("12", Text("Seal01/Num"));
		Assert.Equal("10", Text("Seal01/NormalNum"));
		Assert.Null(GameStart.Find("Seal02/NormalNum"));
		// Coins are not on sale there, so the local price stands.
		GameStart.Command("send Tabs/Coin OnClick");
		Assert.Equal("5", Text("Coin01/Price"));
	}

	[Fact]
	public void OnlyAPaidStorePurchaseAddsSeals()
	{
		AtHomeAsNewUser("Shop");
		GameStart.Command("send Tabs/Seal OnClick");
		BillingService.Paid = true;
		try { Tap("Seal01/Buy"); }
		finally { BillingService.Paid = false; }
		Assert.Null(GameStart.Find("PurchaseFailed(Clone)"));
		Assert.NotNull(GameStart.Find("PurchaseSuccess(Clone)"));
		Assert.Equal(22, OnServer().GetProperty("vmoney").GetInt32());
		Assert.Equal(22, ServerData.seal);
	}
}
