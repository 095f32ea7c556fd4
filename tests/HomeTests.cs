using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The "Game" collection hands every class one GameFixture, and the assembly attribute runs tests
/// one at a time, so global game state is never raced.
/// </summary>
[Collection("Game")]
public class HomeTests
{
	readonly GameFixture game;
	/// <summary>
	/// xUnit builds a new instance for each test, so every test begins at Top with no history and
	/// no dialog.
	/// </summary>
	public HomeTests(GameFixture game) { this.game = game; game.AtTop(); }

	static PrefabRankingPlayer[] WeeklyRows()
	{
		return GameStart.Find("gridWeeklyRanking").GetComponentsInChildren<PrefabRankingPlayer>();
	}

	/// <summary>Player B's home, with A (who played nothing) as a friend.</summary>
	int FriendsHome(string a, string b)
	{
		// A logs in first so the server knows A, with B as a friend; A's id must be read before
		// B's login overwrites ServerData.userId.
		game.SocialLogin(a, b);
		int friendId = ServerData.userId;
		game.SocialLogin(b, a);
		GameStart.Command("scene Main");
		return friendId;
	}

	[Fact]
	public void HomeShowsHeartsLevelAndBothFriendsAndTheTutorialOnlyOnce()
	{
		FriendsHome("home-a", "home-b");
		Assert.Equal(5, FreeValue.Get<int>("HeartNum"));
		Assert.Equal(1, FreeValue.Get<int>("Level"));
		Assert.Equal(2, WeeklyRows().Length);
		// A first visit to Main shows the tutorial; B's row and A's make two weekly rows.
		Assert.NotNull(GameStart.Find("Tutorial(Clone)"));

		GameStart.Command("close Close");
		// Closing the tutorial is persisted as a 1 in the Game slot of B's server-side tutorial
		// array.
		Assert.Equal(1, ((int[])game.ServerUser(ServerData.userId, "tutorial"))[(int)ServerData.TutorialID.Game]);
		// Logging in again reloads the flags from the server, so the tutorial stays hidden only if
		// the write above reached it.
		game.SocialLogin("home-b", "home-a");
		GameStart.Command("scene Main");
		Assert.Null(GameStart.Find("Tutorial(Clone)"));
	}

	[Fact]
	public void ASentHeartStartsTheRowsCooldownRaisesFriendshipAndMailsTheFriend()
	{
		int friendId = FriendsHome("heart-a", "heart-b");
		game.CloseAll();
		// The one row whose "myself" marker is hidden is A's; Single fails if there is not exactly
		// one.
		PrefabRankingPlayer friendRow = WeeklyRows().Single(r => !r.transform.Find("myself").gameObject.activeSelf);
		// A baseline of A's server mail count, so the check needs no knowledge of mail A already
		// had.
		int mails = ((System.Collections.ICollection)game.ServerUser(friendId, "mails")).Count;

		GameStart.Command("send SendHeart EventExecute");
		Assert.True(friendRow.transform.Find("heartSent").gameObject.activeSelf);
		Assert.False(friendRow.transform.Find("heartSend").gameObject.activeSelf);
		Assert.NotEqual("", friendRow.transform.Find("heartSent/timeLabel").GetComponent<UILabel>().text);
		Assert.Equal(10, ServerData.exp);
		Assert.Equal(mails + 1, ((System.Collections.ICollection)game.ServerUser(friendId, "mails")).Count);

		// Within the send interval the button is hidden, so no second heart is sent.
		GameStart.Command("send SendHeart EventExecute");
		Assert.Equal(mails + 1, ((System.Collections.ICollection)game.ServerUser(friendId, "mails")).Count);
	}

	[Fact]
	public void FriendshipLevelUpAtTheTopLevelKeepsTheLastThreshold()
	{
		FriendsHome("top-a", "top-b");
		game.CloseAll();
		// The friendship thresholds, one per level index.
		int[] exps = FU2ScriptableObject<ClientDatabaseDefine>.Instance.parameterFriend.Select(p => p.exp).ToArray();
		ServerData.level = exps.Length - 1;
		// E.g. with 5 thresholds: level 4 and exp one below exps[4]; afterwards level 5 is
		// expected with MaxExp still exps[4], so the level may pass the table but the shown
		// maximum stays at the last index.
		ServerData.exp = exps[exps.Length - 1] - 1;
		WeeklyRows().First().SubSetEnableSendHeartTime();
		Assert.Equal(exps.Length, ServerData.level);
		Assert.Equal(exps[exps.Length - 1], FreeValue.Get<int>("MaxExp"));
		game.CloseAll();
	}

	[Fact]
	public void HeartsRecoverInRealTimeAndCatchUpOnTheNextStart()
	{
		game.GuestLogin();
		// A recovery interval of 2 lets 61 frames cover exactly one recovery in this setup.
		FreeValue.Set("HeartRecoveryInterval", 2);
		ServerData.heart = 5;
		// One frame at full hearts, then a drop to 3, so recovery counts from this point on.
		GameStart.Command("frames 1");
		ServerData.heart = 3;
		GameStart.Command("frames 61");
		Assert.Equal(4, ServerData.heart);

		// Away for one and a half intervals with 3 hearts: the next start has 4 and half a wait left.
		int interval = (int)game.ServerUser(ServerData.userId, "apInterval");
		game.ServerUser(ServerData.userId, "ap", 3);
		// Worked example: an interval of 600 puts apSince 900 s back; one whole interval has
		// passed, so 3 becomes 4 and about 300 s remain; ±5 allows for the seconds the login
		// takes.
		game.ServerUser(ServerData.userId, "apSince", System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - interval * 3 / 2);
		game.GuestLogin();
		Assert.Equal(4, ServerData.heart);
		Assert.InRange(FreeValue.Get<int>("RecoveryTime"), interval / 2 - 5, interval / 2 + 5);
	}

	[Fact]
	public void TimeAwayRecoversTheSetAmountForEachPeriod()
	{
		var go = new GameObject("recovery");
		// Built inactive so the private fields can be set by reflection before the component wakes
		// on SetActive(true).
		go.SetActive(false);
		var recovery = go.AddComponent<RealtimeAutoRecovery>();
		var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
		typeof(RealtimeAutoRecovery).GetField("currentKey", flags).SetValue(recovery, "RecoveryTest");
		typeof(RealtimeAutoRecovery).GetField("recoveryCount", flags).SetValue(recovery, new IntFreeValue(3));
		go.SetActive(true);

		// Two whole 60-second periods away, 3 each.
		recovery.Initialize(130f, 1, 10);
		// 130 s holds two 60-second periods: 1 + 2 × 3 = 7.
		Assert.Equal(7, FreeValue.Get<int>("RecoveryTest"));
		// Removed at once so this object does not stay among the scene roots for later tests.
		Object.DestroyImmediate(go);
	}

	[Fact]
	public void AfterAResumeEachRankingReportsItsOwnFetchInProgress()
	{
		game.GuestLogin();
		GameStart.Command("scene Main");
		game.CloseAll();
		// A resume with the game running starts the weekly fetch; only that fetch's flag must be
		// up.
		Engine.Broadcast("OnApplicationPause", false);
		Assert.True(GlobalCommponent.Instance.IsGetWeeklyRanking());
		Assert.False(GlobalCommponent.Instance.IsGetEventRanking());
		GameStart.Settle();
		// The event fetch alone, as the chain sends it after the weekly one.
		typeof(GlobalCommponent).GetMethod("RequestEventRanking", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.Invoke(GlobalCommponent.Instance, new object[] { null });
		Assert.True(GlobalCommponent.Instance.IsGetEventRanking());
		Assert.False(GlobalCommponent.Instance.IsGetWeeklyRanking());
		// Settling lets the event fetch finish, which must lower its own flag.
		GameStart.Settle();
		Assert.False(GlobalCommponent.Instance.IsGetEventRanking());
		game.CloseAll();
	}

	[Fact]
	public void LastWeeksRankingOpensOnceAndIsMarkedRead()
	{
		game.GuestLogin();
		int me = ServerData.userId;
		// Last week's rank entry on the server, edited in place so the next login reports a played
		// week with score 1234.
		object lastWeek = ((System.Array)game.ServerUser(me, "ranks")).GetValue((int)RankingType.LastWeekly);
		lastWeek.GetType().GetField("played").SetValue(lastWeek, true);
		lastWeek.GetType().GetField("score").SetValue(lastWeek, 1234);
		// Every tutorial marked seen and readRanking at 0, so the next login finds last week
		// unread and no tutorial dialog in front of it.
		game.ServerUser(me, "tutorial", new[] { 1, 1, 1, 1 });
		game.ServerUser(me, "readRanking", 0);
		ServerData.isDisplayLastWeeklyRanking = false;
		game.GuestLogin();
		GameStart.Command("scene Main");
		// Dialogs queued ahead of the ranking are closed, up to five, until it shows.
		for (int i = 0; i < 5 && GameStart.Find("LastRanking(Clone)") == null; i++) GameStart.Command("close Close");
		Assert.Equal("1234", GameStart.Find("LastRanking(Clone)").GetComponentInChildren<PrefabLastRanking>().transform.Find("score").GetComponent<UILabel>().text);

		GameStart.Command("close Close");
		// Closing the ranking reports it read to the server, which keeps it from opening on the
		// next visit to Main.
		Assert.Equal(1, game.ServerUser(me, "readRanking"));
		game.CloseAll();
		game.AtTop();
		GameStart.Command("scene Main");
		Assert.Null(GameStart.Find("LastRanking(Clone)"));
	}

	[Fact]
	public void ATutorialGatesItsWindowUntilItIsFinished()
	{
		game.GuestLogin();
		// The third flag is 0; a second login is needed for the client to load the edited flags.
		game.ServerUser(ServerData.userId, "tutorial", new[] { 1, 1, 0, 1 });
		game.GuestLogin();
		GameStart.Command("scene Main");
		game.CloseAll();

		GameStart.Command("send MissionButton EventExecute");
		Assert.NotNull(GameStart.Find("TutorialMission(Clone)"));
		GameStart.Command("close Close");
		Assert.NotNull(GameStart.Find("MissionWindow(Clone)"));
		Assert.Equal(1, ((int[])game.ServerUser(ServerData.userId, "tutorial"))[(int)ServerData.TutorialID.Mission]);
		GameStart.Command("close Close");

		GameStart.Command("send MissionButton EventExecute");
		Assert.Null(GameStart.Find("TutorialMission(Clone)"));
		Assert.NotNull(GameStart.Find("MissionWindow(Clone)"));
		GameStart.Command("close Close");
	}

	[Fact]
	public void FewerTutorialFlagsFromTheServerLeaveTheRestUnseen()
	{
		game.GuestLogin();
		int me = ServerData.userId;
		// The server's array is restored once the logins are done; the client keeps what it last
		// loaded, so the check is unaffected.
		object saved = game.ServerUser(me, "tutorial");
		game.ServerUser(me, "tutorial", new[] { 1, 1, 1, 1 });
		game.GuestLogin();
		// Only two flags: the client keeps four slots and leaves the two the server omitted false
		// rather than keeping the earlier 1s.
		game.ServerUser(me, "tutorial", new[] { 1, 1 });
		game.GuestLogin();
		game.ServerUser(me, "tutorial", saved);
		Assert.Equal(new[] { true, true, false, false }, ServerData.checkedTutorial);
	}
}
