/*
 * Checks the result screen, reached either by a full run or by opening the Score scene directly
 * with counts the test has set. It checks the record sent to the server, the order of the notices
 * the queue shows, the closing ad and the shares. RunToResult drives a run through RunTests.Launch
 * and RunTests.Frames. Post talks to the server over HTTP as ServerData.userId, so a test must log
 * in before calling it. Captured is also reused by SettingsTests to read what the game writes to
 * the console.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>The result screen (MenuScore): the record sent, the notices queued, the ad and the shares.</summary>
[Collection("Game")]
public class ResultTests
{
	readonly GameFixture game;
	/// <summary>
	/// Each test in the shared Game collection starts from the top scene through the fixture, so
	/// scenes left by an earlier test do not carry over.
	/// </summary>
	public ResultTests(GameFixture game) { this.game = game; game.AtTop(); }

	/// <summary>A request to the server stand-in as the signed-in player; its answer.</summary>
	internal static JsonElement Post(GameFixture game, string path, string fields = "")
	{
		// The body is built by hand with user_id first. Fields, when given, are raw JSON members
		// placed after a comma: "\"ranking_type\":0" gives {"user_id":N,"ranking_type":0}. An
		// empty fields adds nothing.
		var body = new System.Net.Http.StringContent("{\"user_id\":" + ServerData.userId + (fields == "" ? "" : "," + fields) + "}", System.Text.Encoding.UTF8);
		// Both .Result calls block, so this returns only once the answer has been read. Callers
		// take param from the root themselves.
		return JsonDocument.Parse(new System.Net.Http.HttpClient().PostAsync(game.ServerUrl + "/" + path, body).Result.Content.ReadAsStringAsync().Result).RootElement;
	}

	/// <summary>A launch from the home's setting dialog, flown and run to its end: the result scene.</summary>
	internal static void RunToResult(GameFixture game)
	{
		GameStart.Command("scene Main");
		game.CloseAll();
		DialogManager.Open("Setting");
		GameStart.Settle();
		// A fixed seed makes the course and the run repeat from test to test.
		Random.seed = 7;
		FreeValue.Set("UseItem", "");
		GameStart.Command("send Setting(Clone) Play");
		RunTests.Launch();
		// Waits up to 1500 frames for the hero to stop flying and to leave any bonus. Both must be
		// over before the book run can start.
		RunTests.Frames(1500, () => !GameBullet.Instance.IsOperational && !GameBullet.Instance.IsBonus);
		// OnRunStart begins the run after the stop. Its end changes to the Score scene, which the
		// next wait looks for.
		GameStart.Command("send Bullet OnRunStart");
		RunTests.Frames(900, () => SceneManager.CurrentSceneName == "Score");
		GameStart.Settle();
	}

	/// <summary>The result scene after a run with no boosters, whose counts the test has set.</summary>
	static void Result()
	{
		// An empty UseItem makes the Score scene open as after a run with no boosters.
		FreeValue.Set("UseItem", "");
		GameStart.Command("scene Score");
	}

	/// <summary>
	/// Runs act with Console.Out redirected into a StringWriter and returns all it wrote. The
	/// finally puts the old writer back even when act throws, so a failed assertion cannot leave
	/// later output captured.
	/// </summary>
	internal static string Captured(System.Action act)
	{
		var was = System.Console.Out;
		var text = new System.IO.StringWriter();
		System.Console.SetOut(text);
		try { act(); } finally { System.Console.SetOut(was); }
		return text.ToString();
	}

	[Fact]
	public void ARunsRecordReachesTheServerAndTheNextUserDataAndWeeklyRankingShowIt()
	{
		game.GuestLogin();
		// Both scores are reset on the server so that this run's score becomes the new best that
		// best_score is checked against.
		Post(game, "init/resetUserNewScore");
		Post(game, "init/resetUserBestScore");
		int coins = Post(game, "user/getUserGameData").GetProperty("param").GetProperty("gmoney").GetInt32();
		RunToResult(game);
		Assert.Equal("Score", SceneManager.CurrentSceneName);
		int score = FreeValue.Get<int>("TotalScore");
		Assert.True(score > 0);
		JsonElement user = Post(game, "user/getUserGameData").GetProperty("param");
		Assert.Equal(score, user.GetProperty("best_score").GetInt32());
		// The server's coins grow by GetMoney plus BonusCoin. For example, 500 before, 40 picked
		// up and 10 as bonus gives 550.
		Assert.Equal(coins + FreeValue.Get<int>("GetMoney") + FreeValue.Get<int>("BonusCoin"), user.GetProperty("gmoney").GetInt32());
		// Asks for the weekly ranking with the device id as the only friend, then reads the first
		// row of user_data.
		JsonElement row = Post(game, "ranking/getRanking", "\"ranking_type\":0,\"friend_id_list\":[\"" + ApplicationCommon.DeviceId + "\"]")
			.GetProperty("param").GetProperty("user_data")[0];
		Assert.Equal(score, row.GetProperty("score").GetInt32());
		Assert.Equal(FreeValue.Get<int>("Distance"), row.GetProperty("distance").GetInt32());
	}

	[Fact]
	public void TheQueueShowsTheClearThenTheBestScoreThenThePassedFriendThenTheAdAndHome()
	{
		game.GuestLogin();
		GameStart.Command("scene Main");
		game.CloseAll();
		ServerData.achievedMissionIds.Clear();
		Mission.Instance.UpdateActiveGroupId();
		var icon = new Texture2D(1, 1) { name = "friend icon" };
		// User 900 gets a known texture, so the icons shown later can be compared by reference.
		ServerData.userDatas[900] = new ServerData.UserData { userId = 900, iconImage = icon };
		// Set's second value is the score the result is compared with: 200 for friend 900 and 50
		// for the player. The player's rank here is 2.
		ServerData.weeklyRanking = new List<ServerData.RankingObject>
			{ new ServerData.RankingObject().Set(900, 200, 50, 1), new ServerData.RankingObject().Set(ServerData.userId, 50, 10, 2) };
		MissionManager.passingFriendUserIds.Clear();
		MissionManager.passingFriendUserIds.AddFirst(900);
		// A best of 100 against a total of 300 is a new best. It queues the BestScore notice and
		// raises ServerData.bestScore to 300.
		ServerData.bestScore = 100;
		FreeValue.Set("TotalScore", 300);
		FreeValue.Set("ClearedMissionIds", "M001");
		Result();
		Assert.True(GameStart.Find("ScoreNotice/Label").activeSelf);	// 300 beats the weekly row's 50
		Assert.Equal(icon, GameStart.Find("Friends/0").GetComponent<UITexture>().mainTexture);

		// ExecuteQueue shows the first notice. Each close that follows brings up the next: mission
		// clear, best score, ranking change, then the ad and home.
		GameStart.Command("send Score ExecuteQueue");
		Assert.NotNull(GameStart.Find("MissionClear(Clone)/Grid/M001"));
		GameStart.Command("close Close");
		Assert.NotNull(GameStart.Find("BestScore(Clone)"));
		Assert.Equal(300, ServerData.bestScore);
		GameStart.Command("close OK");
		Assert.Equal(icon, GameStart.Find("RankingChange(Clone)/Passed/icon").GetComponent<UITexture>().mainTexture);
		Assert.Equal("1", GameStart.Find("RankingChange(Clone)/Mine/rank").GetComponent<UILabel>().text);
		// The last close runs the interstitial ad, whose closing shows only in the console log,
		// and then goes to Main.
		string log = Captured(() => GameStart.Command("close OK"));
		Assert.Contains("ad: interstitial 0 closed", log);
		Assert.Equal("Main", SceneManager.CurrentSceneName);
	}

	[Fact]
	public void ABestScoreNotBeatenQueuesNoNoticeAndASoloRankRaisesNoChange()
	{
		game.GuestLogin();
		// With the player alone in the ranking there is nobody to pass, so no ranking change is
		// queued.
		ServerData.weeklyRanking = new List<ServerData.RankingObject> { new ServerData.RankingObject().Set(ServerData.userId, 50, 10, 1) };
		MissionManager.passingFriendUserIds.Clear();
		FreeValue.Delete("ClearedMissionIds");
		// 1000 is not beaten by 300, so no best-score notice is queued and the queue goes straight
		// to the ad.
		ServerData.bestScore = 1000;
		FreeValue.Set("TotalScore", 300);
		Result();
		string log = Captured(() => GameStart.Command("send Score ExecuteQueue"));
		Assert.Contains("ad: interstitial 0 closed", log);
		Assert.Equal("Main", SceneManager.CurrentSceneName);
		Assert.Equal(1000, ServerData.bestScore);
	}

	[Fact]
	public void AFriendIconWithNoDelayShowsOnTheNextFrame()
	{
		var icon = new GameObject("icon");
		UITexture texture = icon.AddComponent<UITexture>();
		// Uses a delay of 0 with the two other arguments null. After one step the texture is
		// enabled and the ResultIcon component is gone.
		icon.AddComponent<ResultIcon>().Show(new Texture2D(1, 1), null, null, 0f);
		Engine.Step();
		Assert.True(texture.enabled);
		Assert.Null(icon.GetComponent<ResultIcon>());
		Object.Destroy(icon);
	}

	[Fact]
	public void EachShareWritesItsTextAndLinkToTheLog()
	{
		game.GuestLogin();
		Result();
		string log = Captured(() => { foreach (string s in new[] { "Line", "Twitter", "Facebook" }) GameStart.Command("send " + s + " EventExecute"); });
		// Single throws unless exactly one line starts with the LINE prefix. That line's text then
		// serves as the expected text for Twitter, which adds the screenshot path, and for
		// Facebook.
		string text = log.Split('\n').Single(l => l.StartsWith("share LINE: ")).Substring("share LINE: ".Length).TrimEnd();
		Assert.StartsWith("オラ、こんなにできるぞ！  https://", text);
		Assert.Contains("share Twitter: " + text + " " + Application.persistentDataPath + "/share.png", log);
		Assert.Contains("share Facebook: " + text, log);
	}

	[Fact]
	public void TheTwitterAndFacebookSharesFindTheScreenshotOnFile()
	{
		game.GuestLogin();
		Result();
		string path = Application.persistentDataPath + "/share.png";
		foreach (string s in new[] { "Twitter", "Facebook" })
		{
			// The file is deleted first, so each share must write its own screenshot rather than
			// find the one left before.
			System.IO.File.Delete(path);
			Assert.Contains("share " + s + ": ", Captured(() => GameStart.Command("send " + s + " EventExecute")));
			Assert.True(System.IO.File.Exists(path), s);
		}
	}
}
