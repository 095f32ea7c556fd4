/*
 * Fresh resets the chosen missions on the server and locally, recomputes the active group, marks
 * today's mission cleared and clears ClearedMissionIds. After that, only what a test sets up
 * counts as newly cleared. Tests fill that comma-separated list directly, by a run, or through
 * MissionManager.AchieveMission, and then open MissionClear. They compare ServerData with the
 * server fields gmoney, vmoney, items and achievedMissions, read through Server. Tests that change
 * shared mission data put it back in finally blocks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Missions: the checks in and after a run, the clear and group-open dialogs, rewards, the window.</summary>
[Collection("Game")]
public class MissionTests
{
	readonly GameFixture game;
	public MissionTests(GameFixture game) { this.game = game; game.AtTop(); }

	/// <summary>Signed in with none of these missions achieved, here or on the server; today's mission out of the way.</summary>
	void Fresh(params string[] ids)
	{
		game.GuestLogin();
		// One reset request per id; group ids such as "g0" are reset the same way as missions.
		foreach (string id in ids) ResultTests.Post(game, "init/resetUserMission", "\"mission_id\":\"" + id + "\"");
		ServerData.achievedMissionIds.RemoveAll(ids.Contains);
		Mission.Instance.UpdateActiveGroupId();
		// Marking today's mission cleared keeps it out of the new clears unless a test sets it up
		// again.
		ServerData.isClearTodayMission = true;
		FreeValue.Delete("ClearedMissionIds");
	}

	/// <summary>
	/// Panel names, such as "aT001" for today's mission in the clear dialog or "4" to "6" in the
	/// window.
	/// </summary>
	static string[] Rows(string grid) => GameStart.Find(grid).GetComponentsInChildren<MissionPanel>().Select(p => p.name).ToArray();
	object Server(string field) => game.ServerUser(ServerData.userId, field);

	[Fact]
	public void AMissionTheRunMetIsClearedAtTheResultAndItsRewardReachesTheServerAndThePlayer()
	{
		Fresh("M001", "M002", "M003", "M004", "g0");
		ResultTests.RunToResult(game);
		Assert.Contains("M001", FreeValue.Get<string>("ClearedMissionIds").Split(','));
		int coins = ServerData.coin, server = (int)Server("gmoney");
		GameStart.Command("send Score ExecuteQueue");
		string[] cleared = Rows("MissionClear(Clone)/Grid");
		Assert.Contains("M001", cleared);
		// Expected pay: the coin rewards of the cleared missions, plus the group's reward when the
		// run also clears the group.
		int reward = cleared.Select(Mission.Instance.GetMission).Where(m => m.reward.type == RewardType.Coin).Sum(m => m.reward.quantity)
			+ (Mission.Instance.IsGroupCleared() ? Mission.Instance.GetGroupData().reward.quantity : 0);	// the run clears all of the first group
		Assert.Equal(coins + reward, ServerData.coin);
		Assert.Equal(server + reward, (int)Server("gmoney"));
		Assert.Contains("M001", (List<string>)Server("achievedMissions"));
		game.CloseAll();
	}

	[Fact]
	public void TodaysMissionClearedIsReportedAndShowsItsClearMark()
	{
		Fresh();
		TodaysMission("T002");
		// One play meets today's mission; AchieveMission records it under "today" instead of a
		// mission id.
		ServerData.playCount = 1;
		Assert.True(MissionManager.Instance.AchieveMission());
		Assert.Equal("today", FreeValue.Get<string>("ClearedMissionIds"));
		DialogManager.Open("MissionClear");
		GameStart.Settle();
		Assert.True(GameStart.Find("MissionClear(Clone)/Grid/aT002/todayBackground").activeSelf);
		// The clear dialog reports today's clear, which the server stores as missionClear 1.
		Assert.Equal(1, Server("missionClear"));
		game.CloseAll();
		DialogManager.Open("Mission");
		GameStart.Settle();
		Assert.True(GameStart.Find("MissionWindow(Clone)/Today/Clear").activeSelf);
		game.CloseAll();
	}

	/// <summary>Today's mission, set on the server and here, not yet cleared; every other mission achieved here.</summary>
	void TodaysMission(string id)
	{
		// Status 0 makes the server treat today's mission as not yet cleared.
		ResultTests.Post(game, "mission/updateTodayMission", "\"mission_id\":\"" + id + "\",\"status\":0");
		ServerData.todayMissionId = id;
		ServerData.isClearTodayMission = false;
		// Every other mission is counted achieved, so only today's mission can clear.
		ServerData.achievedMissionIds.AddRange(Mission.Instance.contents.Where(m => !m.today).Select(m => m.id));
		Mission.Instance.UpdateActiveGroupId();
	}

	[Fact]
	public void ARunThatClearsTodaysMissionPaysItsRewardOnce()
	{
		Fresh();
		TodaysMission("T001");
		ResultTests.RunToResult(game);
		int coins = ServerData.coin, server = (int)Server("gmoney");
		GameStart.Command("send Score ExecuteQueue");
		// Only the today row appears, and the 100 coins land once, both locally and on the server.
		Assert.Equal(new[] { "aT001" }, Rows("MissionClear(Clone)/Grid"));
		Assert.Equal(coins + 100, ServerData.coin);
		Assert.Equal(server + 100, (int)Server("gmoney"));
		game.CloseAll();
	}

	[Fact]
	public void AClearedGroupOpensTheNextAndAGroupTappedUnderAClearDialogListsItsMissions()
	{
		Fresh("M003", "g0");
		// M003 completes group 0 together with M001 and M002, so opening the clear dialog must
		// also send "g0" as achieved.
		ServerData.achievedMissionIds.AddRange(new[] { "M001", "M002", "M003" });	// M003 just now, the group with it
		FreeValue.Set("ClearedMissionIds", "M003");
		int coins = ServerData.coin;
		DialogManager.Open("MissionClear");
		GameStart.Settle();
		Assert.Contains("g0", (List<string>)Server("achievedMissions"));
		// Closing the clear dialog opens the group dialog, which pays the group's 300 coins and
		// moves the active group to 1.
		GameStart.Command("send MissionClear(Clone)/Close EventExecute");
		Assert.Equal("First steps cleared!", GameStart.Find("MissionOpen(Clone)/Text").GetComponent<UILabel>().text);
		Assert.Equal("コイン300枚", GameStart.Find("MissionOpen(Clone)/Coin/Label").GetComponent<UILabel>().text);
		Assert.Equal(coins + 300, ServerData.coin);
		Assert.Equal(1, Mission.Instance.activeGroupId);
		game.CloseAll();

		DialogManager.Open("Mission");
		GameStart.Settle();
		// The window opens on the new active group's missions.
		Assert.Equal(new[] { "4", "5", "6" }, Rows("MissionWindow(Clone)/Missions"));
		FreeValue.Set("ClearedMissionIds", "M005");
		DialogManager.Open("MissionClear");
		GameStart.Settle();
		// A group tapped while a clear dialog is over the window must still switch the mission
		// list.
		GameStart.Find("MissionWindow(Clone)/Groups/0 Mission Group").SendMessage("SelectGroup");
		Assert.Equal(new[] { "1", "2", "3" }, Rows("MissionWindow(Clone)/Missions"));
		game.CloseAll();
	}

	[Fact]
	public void EachConditionKindIsCheckedInItsPhaseAndAGroupClearsWithItsLastMission()
	{
		Fresh("M001", "M002", "M003", "M004", "M005", "M006", "M007", "g0", "g1");
		MissionManager manager = MissionManager.Instance;
		ServerData.playCount = 0;
		// Distance 1000 and score 499: the first group can clear during play, while the later
		// score mission needs 500.
		FreeValue.Set("Distance", 1000);
		FreeValue.Set("TotalScore", 499);
		// Outside play, distance missions are not checked, so nothing clears.
		Assert.False(manager.AchieveMission());	// distances count in play only
		manager.StartGamePlay();
		try
		{
			manager.AchieveMission();
			// The secret mission M004 is recorded before M001.
			Assert.Equal(new[] { "M004", "M001" }, ServerData.achievedMissionIds);	// the secret one first
			manager.AddBonusCount();
			ServerData.playCount = 1;
			// The bonus count and one play complete the rest of group 0.
			manager.AchieveMission();
			Assert.True(Mission.Instance.IsGroupCleared());
			Mission.Instance.UpdateActiveGroupId();
			manager.hitItemCounts["Item002"] = 3;
			manager.hitObstacleCounts["Obstacle002"] = 3;
			manager.AchieveMission();
			// Wrong item and obstacle ids and a score one short: group 1 clears nothing.
			Assert.Equal(4, ServerData.achievedMissionIds.Count);	// another item, obstacle, too low a score
			manager.hitItemCounts["Item001"] = 1;
			manager.hitObstacleCounts["Obstacle001"] = 1;
			FreeValue.Set("TotalScore", 500);
			manager.AchieveMission();
			Assert.Equal(new[] { "M005", "M006", "M007" }, ServerData.achievedMissionIds.Skip(4));
			Assert.True(Mission.Instance.IsGroupCleared());
		}
		finally { manager.FinishGamePlay(); }
		// The cleared list keeps the order in which the missions were achieved.
		Assert.Equal("M004,M001,M002,M003,M005,M006,M007", FreeValue.Get<string>("ClearedMissionIds"));
	}

	[Fact]
	public void AGroupWhoseListHasAnEmptyEntryClearsWithItsMissions()
	{
		Fresh();
		ServerData.achievedMissionIds.AddRange(new[] { "M001", "M002", "M003" });
		string[] ids = Mission.Instance.groups[0].missionIds;
		// An appended empty id must not hold back the group's clear.
		Mission.Instance.groups[0].missionIds = ids.Append("").ToArray();	// an empty slot in the group's list
		try
		{
			Assert.True(Mission.Instance.IsGroupCleared(0));
			Mission.Instance.UpdateActiveGroupId();
			Assert.Equal(1, Mission.Instance.activeGroupId);
		}
		finally { Mission.Instance.groups[0].missionIds = ids; Mission.Instance.UpdateActiveGroupId(); }
	}

	[Fact]
	public void APanelSetAgainShowsTheNewMissionsNumberAndReward()
	{
		Fresh();
		DialogManager.Open("Mission");
		// The template is set before settling, so filling the panel must replace the %s with the
		// quantity.
		GameStart.Find("MissionWindow(Clone)/Today/quantityLabel").GetComponent<UILabel>().text = "x[%s]";
		GameStart.Settle();
		MissionPanel today = GameStart.Find("MissionWindow(Clone)/Today").GetComponent<MissionPanel>();
		today.SetMission("M001", false);
		// A second SetMission must overwrite every label the first call set, leaving M003's
		// number, reward and quantity.
		today.SetMission("M003", false);
		Assert.Equal(new[] { "No.3", "良い子シール x1", "x1" },
			new[] { "No", "Reward", "quantityLabel" }.Select(l => GameStart.Find("MissionWindow(Clone)/Today/" + l).GetComponent<UILabel>().text));
		game.CloseAll();
	}

	[Fact]
	public void AClearWindowResumedForMoreMissionsSendsAndPaysOnlyThose()
	{
		Fresh("M002", "M005");
		int coin = ServerData.coin, item = ServerData.accessoryList.GetValueOrDefault("Accessory002"), gmoney = (int)Server("gmoney");
		FreeValue.Set("ClearedMissionIds", "M002");
		DialogManager.Open("MissionClear");
		GameStart.Settle();
		FreeValue.Set("ClearedMissionIds", "M005");
		// Resuming with only M005 listed must send and pay M005 alone; M002 was paid on the first
		// open, so the totals show each mission paid once.
		GameStart.Find("MissionClear(Clone)").GetComponent<WindowMissionClear>().Resume();
		GameStart.Settle();
		Assert.Equal(new[] { coin + 50, item + 1 }, new[] { ServerData.coin, ServerData.accessoryList["Accessory002"] });
		Assert.Equal(gmoney + 50, (int)Server("gmoney"));
		game.CloseAll();
	}

	[Fact]
	public void EachRewardKindIsSentWithItsCodeAndAddedOnceTheServerTakesIt()
	{
		// Seal, item and coin map to the server's vmoney, items and gmoney.
		string[] ids = { "M003", "M005", "M007" };	// seal, item, coin
		Fresh(ids);
		int coin = ServerData.coin, seal = ServerData.seal, item = ServerData.accessoryList.GetValueOrDefault("Accessory002");
		int gmoney = (int)Server("gmoney"), vmoney = (int)Server("vmoney");
		// GetValueOrDefault because the server may hold no Accessory002 yet.
		int items = ((Dictionary<string, int>)Server("items")).GetValueOrDefault("Accessory002");
		FreeValue.Set("ClearedMissionIds", string.Join(",", ids));
		DialogManager.Open("MissionClear");
		GameStart.Settle();
		Assert.Equal(new[] { coin + 50, seal + 1, item + 1 }, new[] { ServerData.coin, ServerData.seal, ServerData.accessoryList["Accessory002"] });
		Assert.Equal(new[] { gmoney + 50, vmoney + 1, items + 1 },
			new[] { (int)Server("gmoney"), (int)Server("vmoney"), ((Dictionary<string, int>)Server("items"))["Accessory002"] });
		game.CloseAll();
	}
}
