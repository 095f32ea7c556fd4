/*
 * Tests the run in the Game scene. It covers the setup dialog's costs, the launch gauge and its
 * score, and hits on walls, slots and items. It also covers camera zooms, combo scoring, item
 * placement, obstacle levels and the book run after the stop. Game(seed) opens the scene directly
 * with no boosters, while OpenSetting goes through home and the setup dialog. Frames steps the
 * engine until a condition holds or a cap is reached. ResultTests and SettingsTests reuse Frames,
 * and ResultTests also reuses Launch. UserData reads the player's record from the server over
 * HTTP.
 */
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
		// Sends only user_id and blocks until the answer is read. Each call is a fresh reading,
		// which is why tests call it again after an action.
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
		// The seed fixes the random sequence the scene uses to lay out its course, so each test
		// meets the same course.
		UnityEngine.Random.seed = seed;
		TimeScaleManager.Restore(0);	// a run left in its hit zoom
		FreeValue.Set("UseItem", "");
		GameStart.Command("scene Game");
	}

	/// <summary>
	/// Steps one frame, then checks until. It returns the index of the first frame on which until
	/// held (0 after the first step), or n if it never held, so a caller can compare the result
	/// with n to tell a timeout.
	/// </summary>
	internal static int Frames(int n, System.Func<bool> until)
	{
		for (int i = 0; i < n; i++) { Engine.Step(); if (until()) return i; }
		return n;
	}

	[Fact]
	public void SettingRefusesABoosterBeyondTheCoinsAndPlaySpendsTheHeartAndCoins()
	{
		OpenSetting();
		// The server's hearts and coins are read before any click, as the baseline for what Play
		// spends.
		int hearts = UserData().GetProperty("ap").GetInt32(), coins = UserData().GetProperty("gmoney").GetInt32();
		GameStart.Command("send Accessory002 OnClick");
		// Accessory002 costs more than the coins held, so the click leaves it unchecked.
		Assert.False(GameStart.Find("Accessory002").GetComponent<ToggleObject>().IsChecked);
		GameStart.Command("send Accessory001 OnClick");
		Assert.True(GameStart.Find("Accessory001").GetComponent<ToggleObject>().IsChecked);
		// The checked booster's 100 coins come off TemporaryCoin at once, but the server is only
		// charged when Play is pressed.
		Assert.Equal(coins - 100, FreeValue.Get<int>("TemporaryCoin"));
		GameStart.Command("send Setting(Clone) Play");
		Assert.Equal("Game", SceneManager.CurrentSceneName);
		// UseItem lists the chosen boosters, each followed by a comma.
		Assert.Equal("Accessory001,", FreeValue.Get<string>("UseItem"));
		// Play costs one heart and the booster's 100 coins on the server, and ServerData.coin
		// follows.
		Assert.Equal(hearts - 1, UserData().GetProperty("ap").GetInt32());
		Assert.Equal(coins - 100, UserData().GetProperty("gmoney").GetInt32());
		Assert.Equal(coins - 100, ServerData.coin);
	}

	[Fact]
	public void TheRunLaunchesMeetsEachObstacleAndItemAndEndsStopped()
	{
		OpenSetting();
		UnityEngine.Random.seed = 79;
		GameStart.Command("send Setting(Clone) Play");
		var gauge = GameStart.Find("Shooter/powerGaugeSlider").GetComponent<UISlider>();
		float before = gauge.sliderValue;
		GameStart.Command("frames 5");
		// The gauge moves on its own, so five frames change its value.
		Assert.NotEqual(before, gauge.sliderValue);
		Frames(100, () => gauge.sliderValue > 0.9f);
		GameStart.Command("send Shooter OnPress");
		// The press launches the hero.
		Assert.True(GameBullet.Instance.IsOperational);
		int maxCombo = 0;
		// maxCombo keeps the highest ComboCount seen on any frame, since the count may fall again
		// before the run ends.
		Frames(1500, () => { maxCombo = Mathf.Max(maxCombo, FreeValue.Get<int>("ComboCount")); return !GameBullet.Instance.IsOperational && !GameBullet.Instance.IsBonus; });
		Assert.True(GameBullet.Instance.IsStopped);
		// Seed 79 gives a course on which each of these six obstacles and five items is hit. The
		// keys are sorted because the dictionaries keep no fixed order.
		Assert.Equal(new[] { "Obstacle001", "Obstacle002", "Obstacle003", "Obstacle004", "Obstacle005", "Obstacle006" }, MissionManager.Instance.hitObstacleCounts.Keys.OrderBy(k => k));
		Assert.Equal(new[] { "Item001", "Item002", "Item003", "Item004", "Item005" }, MissionManager.Instance.hitItemCounts.Keys.OrderBy(k => k));
		Assert.Equal(1, MissionManager.Instance.bonusCount);
		Assert.True(maxCombo >= 2);
		Assert.True(FreeValue.Get<int>("Distance") > 100);
		Assert.True(FreeValue.Get<int>("GetMoney") > 0);
		// Each book in GetRun adds 5 to the distance in the book run. For example, stopped at 120
		// with 4 books, it ends near 140, within 1. The total is then Score times 10 plus
		// Distance.
		int books = FreeValue.Get<int>("GetRun"), stoppedAt = FreeValue.Get<int>("Distance");
		GameStart.Command("send Bullet OnRunStart");
		Frames(600, () => FreeValue.Get<int>("TotalScore") > 0);
		Assert.Equal(stoppedAt + 5 * books, FreeValue.Get<int>("Distance"), 1f);
		Assert.Equal(FreeValue.Get<int>("Score") * 10 + FreeValue.Get<int>("Distance"), FreeValue.Get<int>("TotalScore"));
	}

	[Fact]
	public void PlayWithNoHeartOpensTheShortageDialogAndSendsNothing()
	{
		OpenSetting();
		int hearts = ServerData.heart;
		// With no hearts locally, Play opens the shortage dialog and stays on Main. The server's
		// ap is unchanged. The old count is put back afterwards.
		ServerData.heart = 0;
		GameStart.Command("send Setting(Clone) Play");
		Assert.NotNull(GameStart.Find("HeartShortage(Clone)"));
		Assert.Equal("Main", SceneManager.CurrentSceneName);
		Assert.Equal(hearts, UserData().GetProperty("ap").GetInt32());
		ServerData.heart = hearts;
	}

	/// <summary>Taps near a full gauge; returns the gauge's value once its score is added.</summary>
	static float Press()
	{
		// Waits for the gauge to pass 0.9, taps, and then waits for the tap's score to appear. It
		// returns the gauge value at that moment, which the power test uses.
		var gauge = GameStart.Find("Shooter/powerGaugeSlider").GetComponent<UISlider>();
		Frames(100, () => gauge.sliderValue > 0.9f);
		GameStart.Find("Shooter").SendMessage("OnPress");
		Frames(100, () => FreeValue.Get<int>("Score") > 0);
		return gauge.sliderValue;
	}
	/// <summary>
	/// Presses, then waits up to 100 frames until the hero is flying.
	/// </summary>
	internal static void Launch() { Press(); Frames(100, () => GameBullet.Instance.IsOperational); }

	[Fact]
	public void TheLaunchPowerAndItsScoreFollowTheGauge()
	{
		Game(1);
		float g = Press();
		GameStart.Find("Shooter").SendMessage("OnPress");	// a second tap while the zoom is pending
		Frames(100, () => GameBullet.Instance.IsOperational);
		// The launch score is floor(10 × g × 100): g = 0.93 gives 930. The second tap adds
		// nothing.
		Assert.Equal(Mathf.FloorToInt(10 * g * 100), FreeValue.Get<int>("Score"));
		// 5 + g * (30 - 5) at 70° from up, raised 40 % by the costume
		Assert.Equal((5 + 25 * g) * 1.4f * Mathf.Cos(70 * Mathf.Deg2Rad), GameBullet.Instance.Velocity.y, 1f);
	}

	[Fact]
	public void ABoostOrTheGiantAvoidsAWallThatOtherwiseStops()
	{
		Game(2);
		Launch();
		GameBullet bullet = GameBullet.Instance;
		var wall = AssetBundleManager.GetObject<ObstacleAsset>(ServerData.obstacleAssets["Obstacle001"]);
		// Waits for the hero to be flying and not in a production. It then places a wall at the
		// hero's position and steps two frames so the hit happens.
		System.Action hitWall = () =>
		{
			Frames(300, () => bullet.IsOperational && !bullet.ProductionState);
			var obstacle = (GameObject)Object.Instantiate(Resources.Load("Obstacle"), bullet.transform.position, Quaternion.identity);
			obstacle.GetComponent<GameObstacleObject>().Initialize(wall);
			Frames(2, () => false);
		};
		bullet.MoveBoost(new Vector3(10, 5, 0), 0.5f);
		hitWall();
		Assert.False(bullet.IsStopped);
		// Waits for the boost to end, so that only the giant protects the hero at the next wall.
		Frames(30, () => !bullet.IsBoost);
		AbilityGiant.Instance.Play(5);
		hitWall();
		Assert.False(bullet.IsStopped);
		AbilityGiant.Instance.Stop();
		hitWall();
		Assert.True(bullet.IsStopped);
		// All three hits are counted, the two avoided ones included.
		Assert.Equal(3, MissionManager.Instance.hitObstacleCounts["Obstacle001"]);
	}

	[Fact]
	public void TheSlotThrowsFasterByTheCoinsItSpends()
	{
		Game(2);
		Launch();
		GameBullet bullet = GameBullet.Instance;
		Frames(300, () => bullet.IsOperational && !bullet.ProductionState);
		// Tops GetMoney up to exactly 200 whatever the run gathered: with 35 gathered, it adds
		// 165.
		bullet.AddMoney(200 - FreeValue.Get<int>("GetMoney"));
		FreeValue.Set("ComboCount", 0);
		var slot = (GameObject)Object.Instantiate(Resources.Load("Obstacle"), bullet.transform.position, Quaternion.identity);
		slot.GetComponent<GameObstacleObject>().Initialize(AssetBundleManager.GetObject<ObstacleAsset>(ServerData.obstacleAssets["Obstacle005"]));
		Frames(1, () => false);
		// half of the 200 coins spent, each raising the speed of 18 by 1 %
		Assert.Equal(36, bullet.Velocity.magnitude, 0);
	}

	[Fact]
	public void AZoomsEndLetsTheCameraFollowAgainAndRunsTheCallbackOfAZoomItStarts()
	{
		Game(6);
		GameCamera camera = GameCamera.Instance;
		Transform hero = GameBullet.Instance.transform;
		bool chained = false;
		// The outer zoom's callback starts a second zoom, whose own callback sets chained. chained
		// becomes true only if a zoom started at another zoom's end still runs its callback.
		camera.ZoomEffect(hero, 0, () => camera.ZoomEffect(hero, 0, () => chained = true));
		Frames(100, () => chained);
		Assert.True(chained);
		// eased back to the follow height (the bottom, 0, for a hero below it), the camera follows at once
		Frames(900, () => camera.transform.position.y == 0);
		// The hero is lifted to 7 once the camera rests at 0. One frame later the camera stands at
		// 3, which shows it follows without another ease.
		hero.position = new Vector3(hero.position.x, 7, hero.position.z);
		Frames(1, () => false);
		Assert.Equal(3, camera.transform.position.y, 3);
	}

	[Fact]
	public void AMarkerEntryWithNoDistanceLabelStillShows()
	{
		Game(7);
		var marker = GameStart.Find("UI").transform.Find("HeightMarker").GetComponent<GameMarker>();
		// Reads the private showObjects array by reflection and clears the first entry's distance
		// label.
		var entries = (GameMarker.ShowObject[])typeof(GameMarker).GetField("showObjects", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(marker);
		entries[0].distanceLabel = null;
		marker.RotateStart(GameBullet.Instance);
		Assert.True(marker.gameObject.activeSelf);
	}

	[Fact]
	public void AHeldActionKeepsItsGaugeOnlyWhileTheActionInfinityPlays()
	{
		Game(2);
		Launch();
		GameBullet bullet = GameBullet.Instance;
		Frames(300, () => bullet.IsActionable && bullet.transform.position.x > 16);	// past the Trampoline, whose hit ends an action
		// With the action infinity on, the held action keeps NowAction at MaxAction after 10
		// frames. Once it is stopped, the action goes on while the gauge drains.
		AbilityActionInfinite.Instance.Play(5);
		bullet.SendMessage("OnPress");
		Frames(10, () => false);
		Assert.True(bullet.IsAction);
		Assert.Equal(FreeValue.Get<float>("MaxAction"), FreeValue.Get<float>("NowAction"));
		AbilityActionInfinite.Instance.Stop();
		Frames(5, () => false);
		Assert.True(bullet.IsAction);
		Assert.True(FreeValue.Get<float>("NowAction") < FreeValue.Get<float>("MaxAction"));
	}

	[Fact]
	public void TheComboFactorMultipliesPositiveScoresOnly()
	{
		Game(3);
		FreeValue.Set("Score", 0);
		FreeValue.Set("ComboCount", 2);
		// ComboCount 2 gives a factor of 1.5, so 100 becomes 150.
		GameScore.AddScore(100, true, Vector3.zero);
		Assert.Equal(150, FreeValue.Get<int>("Score"));
		FreeValue.Set("ComboCount", 9);	// past the factors: the last one
		GameScore.AddScore(100, true, Vector3.zero);
		// With false, the 100 is added unmultiplied. 150 + 200 + 100 = 450 shows the last factor
		// is 2.
		GameScore.AddScore(100, false, Vector3.zero);
		Assert.Equal(450, FreeValue.Get<int>("Score"));
		// A negative amount leaves the score at 0, not below.
		GameScore.AddScore(-1000, true, Vector3.zero);
		Assert.Equal(0, FreeValue.Get<int>("Score"));
	}

	[Fact]
	public void ItemsArePlacedInTheirHeightBandFromTheWeightedGroups()
	{
		Game(4);
		var items = GameStart.Find("Items").GetComponentsInChildren<GameItemObject>();
		Assert.NotEmpty(items);
		var asset = typeof(GameItemObject).GetField("asset", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		foreach (GameItemObject item in items)
		{
			// bands -3..1 and 1..5 (split 1:1), less the item's half height 1
			float y = item.transform.localPosition.y, bottom = item.name.StartsWith("0-") ? -2 : 2;
			// For example, an item whose name starts with "0-" must sit between -2 and 0.
			Assert.InRange(y, bottom, bottom + 2);
			Assert.Contains(((ItemAsset)asset.GetValue(item)).group, new[] { 0, 2, 4 });
		}
	}

	[Fact]
	public void AnAccessoryThatLowersItemsLeavesNoBandStuckAndTheSectionsGoOn()
	{
		game.GuestLogin();
		var charm = AssetBundleManager.GetObject<AccessoryAsset>(ServerData.accessoryAssets["Accessory001"]);
		// The accessory asset is shared, so the finally puts itemEncount back to 1 for later
		// tests.
		try
		{
			charm.itemEncount = 0.25f;	// the last section's count of 2 rounds down to 0
			UnityEngine.Random.seed = 6;
			TimeScaleManager.Restore(0);
			FreeValue.Set("UseItem", "Accessory001,");
			GameStart.Command("scene Game");
			// Frames returning less than 1500 means an item past x 120 appeared before the cap.
			Launch();
			// the sections end at 116; the last repeats after them
			Assert.True(Frames(1500, () => GameStart.Find("Items").GetComponentsInChildren<GameItemObject>().Any(i => i.transform.localPosition.x > 120)) < 1500);
		}
		finally { charm.itemEncount = 1; }
	}

	[Fact]
	public void AnObstacleReadsLevelOneBeforeTheLevelIsKnownAndDefaultsWithNoLevels()
	{
		game.GuestLogin();
		var wall = AssetBundleManager.GetObject<ObstacleAsset>(ServerData.obstacleAssets["Obstacle001"]);
		int level = ServerData.everyoneLevel;
		try
		{
			ServerData.everyoneLevel = 0;
			// At level 0 the first parameter set is returned, the same object. An asset with no
			// sets gives a default Paramater.
			Assert.Same(wall.paramater[0], wall.GetParamater());
			var empty = (ObstacleAsset)ScriptableObject.CreateInstance(typeof(ObstacleAsset));
			Assert.Equal(new ObstacleAsset.Paramater().speed, empty.GetParamater().speed);
		}
		finally { ServerData.everyoneLevel = level; }
	}

	[Fact]
	public void ASecondGameOnTheSameHeroHasOnlyItsOwnAvoids()
	{
		game.GuestLogin();
		UnityEngine.Random.seed = 7;
		TimeScaleManager.Restore(0);
		FreeValue.Set("UseItem", "Accessory002,");
		GameStart.Command("scene Game");
		SceneRoot root = GameStart.Find("Scenes/Game").GetComponent<SceneRoot>();
		// Suspending and resuming the scene root stands for a second game on the same hero.
		root.Suspend();
		root.Resume();
		int avoids = 0;
		while (avoids < 10 && GameBullet.Instance.IsStopCancel()) avoids++;
		Assert.Equal(3, avoids);
	}

	[Fact]
	public void CancellingTheBookRunJumpsToItsEndAndTotalsTheScore()
	{
		Game(5);
		Launch();
		Frames(1500, () => !GameBullet.Instance.IsOperational && !GameBullet.Instance.IsBonus);
		int stoppedAt = FreeValue.Get<int>("Distance");
		// Three books and a cancel right after the start: the distance jumps to the stop plus 15,
		// that is 5 per book.
		FreeValue.Set("GetRun", 3);
		GameStart.Find("Bullet").SendMessage("OnRunStart");
		GameStart.Find("Bullet").SendMessage("OnRunCancel");
		Assert.Equal(stoppedAt + 15, FreeValue.Get<int>("Distance"));
		Assert.Equal(FreeValue.Get<int>("Score") * 10 + FreeValue.Get<int>("Distance"), FreeValue.Get<int>("TotalScore"));
	}
}
