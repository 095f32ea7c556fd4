using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class RunTests
{
	readonly GameFixture game;
	public RunTests(GameFixture game) { this.game = game; game.AtTop(); }

	JsonElement UserData()
	{
		var body = new StringContent("{\"user_id\":" + ServerData.userId + "}", Encoding.UTF8);
		string text = new HttpClient().PostAsync(game.ServerUrl + "/user/getUserGameData", body).Result.Content.ReadAsStringAsync().Result;
		return JsonDocument.Parse(text).RootElement.GetProperty("param");
	}

	/// <summary>Home, then the pre-run setup as the home's play button opens it.</summary>
	void OpenSetting()
	{
		game.GuestLogin();
		GameStart.Command("scene Main");
		DialogManager.Open("Setting");
		GameStart.Settle();
	}

	/// <summary>The Game scene with no boosters, as a test's start for the run's rules.</summary>
	static void Game(int seed)
	{
		UnityEngine.Random.seed = seed;
		FreeValue.Set("UseItem", "");
		GameStart.Command("scene Game");
	}

	static int Frames(int n, System.Func<bool> until)
	{
		for (int i = 0; i < n; i++) { Engine.Step(); if (until()) return i; }
		return n;
	}

	[Fact]
	public void SettingRefusesABoosterBeyondTheCoinsAndPlaySpendsTheHeartAndCoins()
	{
		OpenSetting();
		int hearts = UserData().GetProperty("ap").GetInt32(), coins = UserData().GetProperty("gmoney").GetInt32();
		GameStart.Command("send Accessory002 OnClick");
		Assert.False(GameStart.Find("Accessory002").GetComponent<ToggleObject>().IsChecked);
		GameStart.Command("send Accessory001 OnClick");
		Assert.True(GameStart.Find("Accessory001").GetComponent<ToggleObject>().IsChecked);
		Assert.Equal(coins - 100, FreeValue.Get<int>("TemporaryCoin"));
		GameStart.Command("send Setting(Clone) Play");
		Assert.Equal("Game", SceneManager.CurrentSceneName);
		Assert.Equal("Accessory001,", FreeValue.Get<string>("UseItem"));
		Assert.Equal(hearts - 1, UserData().GetProperty("ap").GetInt32());
		Assert.Equal(coins - 100, UserData().GetProperty("gmoney").GetInt32());
		Assert.Equal(coins - 100, ServerData.coin);
	}

	[Fact]
	public void TheRunLaunchesMeetsEachObstacleAndItemAndEndsStopped()
	{
		OpenSetting();
		UnityEngine.Random.seed = 7;
		GameStart.Command("send Setting(Clone) Play");
		var gauge = GameStart.Find("Shooter/powerGaugeSlider").GetComponent<UISlider>();
		float before = gauge.sliderValue;
		GameStart.Command("frames 5");
		Assert.NotEqual(before, gauge.sliderValue);
		Frames(100, () => gauge.sliderValue > 0.9f);
		GameStart.Command("send Shooter OnPress");
		Assert.True(GameBullet.Instance.IsOperational);
		int maxCombo = 0;
		Frames(1500, () => { maxCombo = Mathf.Max(maxCombo, FreeValue.Get<int>("ComboCount")); return !GameBullet.Instance.IsOperational; });
		Assert.True(GameBullet.Instance.IsStopped);
		Assert.Equal(new[] { "Obstacle001", "Obstacle002", "Obstacle003", "Obstacle004", "Obstacle005" }, MissionManager.Instance.hitObstacleCounts.Keys.OrderBy(k => k));
		Assert.Equal(new[] { "Item001", "Item003" }, MissionManager.Instance.hitItemCounts.Keys.OrderBy(k => k));
		Assert.True(maxCombo >= 2);
		Assert.True(FreeValue.Get<int>("Distance") > 100);
		Assert.True(FreeValue.Get<int>("GetMoney") > 0);
		int books = FreeValue.Get<int>("GetRun"), stoppedAt = FreeValue.Get<int>("Distance");
		GameStart.Command("send Bullet OnRunStart");
		Frames(600, () => FreeValue.Get<int>("TotalScore") > 0);
		Assert.Equal(stoppedAt + 5 * books, FreeValue.Get<int>("Distance"), 1f);
		Assert.Equal(FreeValue.Get<int>("Score") * 10 + FreeValue.Get<int>("Distance"), FreeValue.Get<int>("TotalScore"));
	}
}
