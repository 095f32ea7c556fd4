/*
 * Keeps counters for the current run: item hits, obstacle hits by id and by group, bonus areas,
 * and friends passed. It checks active mission conditions against these counters and against the
 * totals stored in ServerData, and marks missions as achieved. StartGamePlay resets the counters
 * and loads friend positions from the weekly ranking. While a run is in progress, LateUpdate
 * records passed friends every frame and re-checks missions each time the stopwatch second
 * changes. FinishGamePlay checks once while still playing and once after, so end-of-play
 * conditions are covered. Each new achievement is written to ServerData, raised through
 * ClearMissionEvent and appended to the "ClearedMissionIds" free value.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Missionの状況を保持し、達成状況を更新。
/// </summary>
public class MissionManager : FU2Behaviour<MissionManager>
{
	/// <summary>
	/// Key=ItemのID、Value=ヒット回数
	/// </summary>
	public Dictionary<string, int> hitItemCounts = new Dictionary<string, int>();
	/// <summary>
	/// Key=ObstacleのID、Value=ヒット回数
	/// </summary>
	public Dictionary<string, int> hitObstacleCounts = new Dictionary<string, int>();
	/// <summary>
	/// Key=ObstacleのGroup値、Value=ヒット回数
	/// </summary>
	public Dictionary<int, int> hitObstacleGroupCounts = new Dictionary<int, int>();
	/// <summary>
	/// これまでにすれ違ったrankingのuseridです。先頭が直近です。
	/// </summary>
	public static LinkedList<int> passingFriendUserIds = new LinkedList<int>();
	/// <summary>
	/// Key=UserId、Value=localPositionX
	/// </summary>
	private Dictionary<int, int> friendPositions = new Dictionary<int, int>();

	public static string willAchieveMissionGroupId = string.Empty;

	/// <summary>
	/// Id recorded in ClearedMissionIds for today's mission; ClearMission replaces it with
	/// ServerData.todayMissionId only when raising ClearMissionEvent.
	/// </summary>
	public const string todayMissionText = "today";
	/// <summary>
	/// Handlers receive the real mission id, with today's mission already mapped from
	/// todayMissionText.
	/// </summary>
	public static event System.Action<string> ClearMissionEvent;//missionId

	[SerializeField, BeginGroup("イベント")]
	[DisplayName("課題クリアDLG開く"), DisallowNullOrEmpty]
	private EventManager openMissionClearDialogEvent;

	[SerializeField, BeginGroup("変数用")]
	[DisplayName("ストップウォッチ"), DisallowNullOrEmpty]
	private GameObject stopWatch;

	private bool isPlaying = false;
	public bool isKanchoMax = false;
	public int bonusCount = 0;

	/// <summary>
	/// Created once on the stopWatch object by the first StartGamePlay and reused by later runs
	/// after a Reset.
	/// </summary>
	private StopwatchTimer timer;
	/// <summary>
	/// Last stopwatch second at which missions were checked; it limits checks to one per elapsed
	/// second instead of one per frame.
	/// </summary>
	private int oldSecond = 0; // ローカル変数にしないため。

	/// <summary>
	/// ゲームのプレイ状況を監視するよう更新。
	/// </summary>
	private void LateUpdate()
	{
		// ゲーム中でない場合はなにもしない。
		if (!isPlaying)
		{
			return;
		}

		// The passing check runs every frame so no crossing is missed, while the full mission
		// check runs only when the second changes.
		UpdatePassingCount();

		// ゲーム中のみ監視する課題を更新。
		if (oldSecond != timer.NowSecond)
		{
			// Called with no arguments, so the skip delegate always returns false and every active
			// mission is checked.
			AchieveMission();
			oldSecond = timer.NowSecond;
		}
	}

	/// <summary>
	/// プレイヤーの現在地を更新。
	/// </summary>
	private void UpdatePassingCount()
	{
		// A friend counts as passed when the player's local x exceeds the distance that
		// StartGamePlay stored for that friend.
		var playerTransform = GameBullet.Instance.transform;
		var passedUserIds = new List<int>();

		// ランキングのフレンドを対象に。
		foreach (var userId in friendPositions.Keys)
		{
			if (playerTransform.localPosition.x > friendPositions[userId])
			{
				passedUserIds.Add(userId);
				// AddFirst keeps the most recent friend at the head; friends passed in the same
				// frame are added in dictionary enumeration order.
				passingFriendUserIds.AddFirst(userId);
			}
		}

		// Removal happens after the loop because changing a Dictionary while enumerating its Keys
		// throws InvalidOperationException.
		foreach (var userId in passedUserIds)
		{
			friendPositions.Remove(userId);
		}
	}

	/// <summary>
	/// 達成した数を計算。
	/// </summary>
	private void CheckAchievement(ref int clearedCount, int targetValue, params int[] compareValues)
	{
		// Only the first value is a threshold, and reaching it counts as cleared; for example, a
		// target of 120 against a threshold of 100 increments clearedCount. An empty array throws
		// IndexOutOfRangeException.
		if (targetValue >= compareValues[0])
		{
			++clearedCount;
		}
	}

	/// <summary>
	/// 達成した数を計算。
	/// </summary>
	private void CheckAchievement(ref int clearedCount, int targetValue, params string[] compareValues)
	{
		// Condition arguments keep the threshold at index 0, and any ids follow from index 1. A
		// non-numeric threshold throws FormatException.
		if (targetValue >= int.Parse(compareValues[0]))
		{
			++clearedCount;
		}
	}

	/// <summary>
	/// ゲームプレイ開始時に呼び出し、変数をリセット。
	/// </summary>
	public void StartGamePlay()
	{
		// プレイ中にはリセットしない
		if (isPlaying)
		{
			return;
		}

		isPlaying = true;
		isKanchoMax = false;
		bonusCount = 0;
		hitItemCounts.Clear();
		hitObstacleCounts.Clear();
		hitObstacleGroupCounts.Clear();

		// Friend positions are reloaded from the weekly ranking. Because Dictionary.Add throws on
		// a duplicate uid, each uid must appear once in the ranking.
		friendPositions.Clear();

		// ランキングのフレンドを対象に。
		foreach (var friend in ServerData.weeklyRanking)
		{
			// 自分は含まない。
			if (friend.uid == ServerData.userId)
			{
				continue;
			}

			// The ranking distance becomes the x position the player must exceed to pass this
			// friend.
			friendPositions.Add(friend.uid, friend.distance);
		}

		passingFriendUserIds.Clear();

		if (timer == null)
		{
			timer = stopWatch.AddComponent<StopwatchTimer>();
			timer.Setup(false, true, StopwatchTimer.MeasureType.CountUp);
		}
		// The count-up stopwatch restarts, and oldSecond is set back to 0, so the first check runs
		// when NowSecond first moves past 0.
		timer.Reset();

		oldSecond = 0;
	}

	/// <summary>
	/// ゲームプレイ終了時に呼び出し、課題を達成判定。
	/// </summary>
	public void FinishGamePlay()
	{
		// プレイ中のまま呼び出し、チェック漏れを無くす。
		AchieveMission();

		// The first call checks the in-play conditions against the final run values. After this
		// flag flips, the second call checks the conditions that are gated on not playing. A
		// mission counts as achieved only when all of its conditions pass in the same call.
		isPlaying = false;

		// プレイ終了時のみチェックする課題をついでに行う。
		AchieveMission();
	}

	/// <summary>
	/// Returning true skips the mission being checked.
	/// </summary>
	public delegate bool ContinueFunction(Mission.ContentData content);

	public bool AchieveMission(params string[] arguments)
	{
		return AchieveMission(data => false, arguments);
	}

	public bool AchieveMission(MissionType missionType, params string[] arguments)
	{
		// Checks only missions that include a condition of the given type; all others are skipped.
		return AchieveMission(data => !data.HasCondition(missionType), arguments);
	}

	/// <summary>
	/// 渡したデリゲートがtrueを返すとcontinue
	/// </summary>
	private bool AchieveMission(ContinueFunction continuFunction, params string[] arguments)
	{
		// Normal missions are checked first, then today's mission as a one-item list. Both are
		// always checked because both results are computed before they are combined with ||.
		List<string> normalMissionIds = Mission.Instance.GetActiveMissionIdsWithoutToday();
		var normalAchieved =
			AchieveMission(continuFunction, normalMissionIds, false, arguments);

		List<string> todayMissionIds = new List<string>();
		todayMissionIds.Add(ServerData.todayMissionId);
		var todayAchieved =
			AchieveMission(continuFunction, todayMissionIds, true, arguments);

		return normalAchieved || todayAchieved;
	}

	/// <summary>
	/// 今日の課題かそれ以外の課題を判定。
	/// 1課題でもクリアを返してもらう。
	/// 渡したデリゲートがtrueを返すとcontinue
	/// </summary>
	private bool AchieveMission(ContinueFunction continuFunction,
		List<string> activeMissionIds, bool isTodoay, params string[] arguments)
	{
		bool isClear = false;

		foreach (var missionId in activeMissionIds)
		{
			// Today's mission is skipped through a single global flag, and normal missions through
			// the achieved-id list, so neither is achieved twice.
			if (isTodoay)
			{
				// 今日の課題をクリア済みの場合
				if (ServerData.isClearTodayMission)
				{
					continue;
				}
			}
			else
			{
				// 達成済み
				if (ServerData.achievedMissionIds.Contains(missionId))
				{
					continue;
				}
			}

			// The indexer throws KeyNotFoundException if an active id is missing from
			// Mission.Instance.contents.
			var mission = Mission.Instance.contents[missionId];

			if (continuFunction(mission))
			{
				continue;
			}

			// Counts the satisfied conditions; the mission is achieved only when this equals the
			// number of conditions.
			int clearedCount = 0;
			string[] missionArguments = null;

			// 課題の条件を満たしているか確認
			for (int j = 0, jmax = mission.conditions.Length; j < jmax; j++)
			{
				// Reset for each condition; the id and group cases add up hit counts into it
				// before comparing.
				int count = 0;
				missionArguments = mission.conditions[j].arguments;

				switch (mission.conditions[j].type)
				{
					//フレンドと関するミッションは使っていない
					case MissionType.HitNakamaTotal:
					case MissionType.HitRareCharactorTotal:
					case MissionType.HitFriendNum:
					case MissionType.HitFriendTotal:
					case MissionType.FirstInvite:
					case MissionType.FirstUseAccesory:
						UnityConsole.Error("使用できない課題です。\n" + mission.conditions[j].type.ToString());
						break;
					// Has no isPlaying gate, so it is checked both during and after play.
					case MissionType.PlayTotal:
						CheckAchievement(ref clearedCount, ServerData.playCount, missionArguments);
						break;

					case MissionType.KanchoMax:
						if (isPlaying)
						{
							// A constant threshold of 1 makes this pass only while isKanchoMax is
							// true.
							CheckAchievement(ref clearedCount, isKanchoMax ? 1 : 0, 1);
						}
						break;

					case MissionType.RunDistance: // ここでゲーム中の更新
						if (isPlaying)
						{
							CheckAchievement(ref clearedCount, FreeValue.Get<int>("Distance"), missionArguments);
						}
						break;

					case MissionType.RunDistanceTotal: // ここでゲーム中の更新
						if (isPlaying)
						{
							// The current run is added to the stored total; for example, 300 this
							// run plus 4700 stored reaches a threshold of 5000.
							CheckAchievement(ref clearedCount, FreeValue.Get<int>("Distance") +// 今回
								ServerData.distanceTotal, missionArguments);// 総計
						}
						break;

					case MissionType.CollectBookNum: // ここでゲーム中の更新
						if (isPlaying)
						{
							CheckAchievement(ref clearedCount, FreeValue.Get<int>("GetRun"), missionArguments);
						}
						break;

					case MissionType.CollectBookTotal: // ここでゲーム中の更新
						if (isPlaying)
						{
							CheckAchievement(ref clearedCount, FreeValue.Get<int>("GetRun") +// 今回
								ServerData.bookTotal, missionArguments);// 総計
						}
						break;

					case MissionType.CollectCoinNum: // ここでゲーム中の更新
						if (isPlaying)
						{
							CheckAchievement(ref clearedCount, FreeValue.Get<int>("GetMoney"), missionArguments);
						}
						break;

					case MissionType.CollectCoinTotal: // ここでゲーム中の更新
						if (isPlaying)
						{
							CheckAchievement(ref clearedCount, FreeValue.Get<int>("GetMoney") +// 今回
								ServerData.coinTotal, missionArguments);// 総計
						}
						break;

					case MissionType.CollectChocobi:
						if (isPlaying)
						{
							// 対象となるchocobiの数をカウント
							for (int i = 1, imax = missionArguments.Length; i < imax; ++i)
							{
								string strId = missionArguments[i];

								if (hitItemCounts.ContainsKey(strId))
								{
									count += hitItemCounts[strId];
								}
							}

							CheckAchievement(ref clearedCount, count, missionArguments);
						}
						break;

					case MissionType.CollectChocobiTotal:
						if (isPlaying)
						{
							for (int i = 1, imax = missionArguments.Length; i < imax; ++i)
							{
								string id = missionArguments[i];

								if (hitItemCounts.ContainsKey(id))
								{
									count += hitItemCounts[id];
								}

								if (ServerData.hitItemCounts.ContainsKey(id))
								{
									count += ServerData.hitItemCounts[id];
								}
							}

							CheckAchievement(ref clearedCount, count, missionArguments);
						}
						break;

					case MissionType.HitSpecifiedGroupObstacleNum:
						if (isPlaying)
						{
							// 対象となる障害物の数をカウント
							for (int i = 1, imax = missionArguments.Length; i < imax; ++i)
							{
								// Group ids are parsed as ints to match the int keys of
								// hitObstacleGroupCounts.
								int groupId = int.Parse(missionArguments[i]);

								if (hitObstacleGroupCounts.ContainsKey(groupId))
								{
									count += hitObstacleGroupCounts[groupId];
								}
							}

							CheckAchievement(ref clearedCount, count, missionArguments);
						}
						break;

					case MissionType.HitSpecifiedGroupObstacleTotal:
						if (isPlaying)
						{
							for (int i = 1, imax = missionArguments.Length; i < imax; ++i)
							{
								int groupId = int.Parse(missionArguments[i]);

								if (hitObstacleGroupCounts.ContainsKey(groupId))
								{
									count += hitObstacleGroupCounts[groupId];
								}

								if (ServerData.hitObstacleGroupCounts.ContainsKey(groupId))
								{
									count += ServerData.hitObstacleGroupCounts[groupId];
								}
							}

							CheckAchievement(ref clearedCount, count, missionArguments);
						}
						break;

					case MissionType.HitSpecifiedObstacleNum:
						if (isPlaying)
						{
							// 対象となる障害物の数をカウント
							for (int i = 1, imax = missionArguments.Length; i < imax; ++i)
							{
								string strId = missionArguments[i];

								if (hitObstacleCounts.ContainsKey(strId))
								{
									count += hitObstacleCounts[strId];
								}
							}

							CheckAchievement(ref clearedCount, count, missionArguments);
						}
						break;

					case MissionType.HitSpecifiedObstacleTotal:
						if (isPlaying)
						{
							for (int i = 1, imax = missionArguments.Length; i < imax; ++i)
							{
								string id = missionArguments[i];

								// 今回
								if (hitObstacleCounts.ContainsKey(id))
								{
									count += hitObstacleCounts[id];
								}

								// トータル
								if (ServerData.hitObstacleCounts.ContainsKey(id))
								{
									count += ServerData.hitObstacleCounts[id];
								}
							}

							CheckAchievement(ref clearedCount, count, missionArguments);
						}
						break;

					case MissionType.HitObstacleMultiple:
						if (isPlaying)
						{
							bool ok = true;
							// Here the threshold applies to each id separately: every listed
							// obstacle must be hit at least that many times, and an id never hit
							// fails the condition. For example, "2","x","y" with x=3 and y=1 is
							// not cleared.
							count = int.Parse(missionArguments[0]);

							for (int i = 1, imax = missionArguments.Length; i < imax; ++i)
							{
								string id = missionArguments[i];

								if (!hitObstacleCounts.ContainsKey(id) || hitObstacleCounts[id] < count)
								{
									ok = false;
									break;
								}
							}

							if (ok)
							{
								++clearedCount;
							}
						}
						break;

					case MissionType.ComboBreak:
						if (isPlaying)
						{
							CheckAchievement(ref clearedCount, FreeValue.Get<int>("ComboCount"), missionArguments);
						}
						break;

					case MissionType.BonusAreaNum:
						if (isPlaying)
						{
							CheckAchievement(ref clearedCount, bonusCount, missionArguments);
						}
						break;

					case MissionType.BestScoreUpdateCount:
						// Counts only when this run's score beats the stored best, and then treats
						// this run as one more best-score update.
						if (isPlaying && FreeValue.Get<int>("TotalScore") > ServerData.bestScore)
						{
							CheckAchievement(ref clearedCount, ServerData.bestScoreUpdateCount + 1, missionArguments);
						}
						break;

					case MissionType.PassingFriendNum:
						if (isPlaying)
						{
							CheckAchievement(ref clearedCount, passingFriendUserIds.Count, missionArguments);
						}
						break;

					case MissionType.PassingFriendTotal:
						if (isPlaying)
						{
							CheckAchievement(ref clearedCount, ServerData.friendPassingTotal + passingFriendUserIds.Count, missionArguments);
						}
						break;

					case MissionType.RankIn:
						if (!isPlaying)
						{
							// The argument is the worst rank allowed. The check is argument >=
							// rank, so "10" with rank 3 clears. If the user is not in the ranking,
							// the condition is not cleared.
							count = int.Parse(missionArguments[0]);

							for (int i = 0, imax = ServerData.weeklyRanking.Count; i < imax; ++i)
							{
								if (ServerData.userId == ServerData.weeklyRanking[i].uid)
								{
									CheckAchievement(ref clearedCount, count, ServerData.weeklyRanking[i].rank);
									break;
								}
							}
						}
						break;

					case MissionType.PlayedInvitedFriend:
						if (!isPlaying)
						{
							if (ServerData.playedInvitedFriend)
							{
								++clearedCount;
							}
						}
						break;

					case MissionType.InviteFriendNum:
						if (!isPlaying)
						{
							// Becomes arguments[0] when any argument exists, and stays 1
							// otherwise.
							count = 1;

							for (int i = 0, imax = missionArguments.Length; i < imax; ++i)
							{
								count = int.Parse(missionArguments[0]);
							}
							CheckAchievement(ref clearedCount, ServerData.inviteCount, count);
						}
						break;

					case MissionType.ReachedCostumeLevel:
						if (!isPlaying)
						{
							// arguments[0] is the costume id and arguments[1] the level threshold.
							// A costume missing from costumeLevel leaves the condition not
							// cleared.
							string costumeId = missionArguments[0];
							if (ServerData.costumeLevel.ContainsKey(costumeId))
							{
								CheckAchievement(ref clearedCount, ServerData.costumeLevel[costumeId], missionArguments[1]);
							}
						}
						break;

					case MissionType.UnlockedCostume:
						if (!isPlaying)
						{
							// Uses the number of entries in costumeLevel as the count of unlocked
							// costumes.
							CheckAchievement(ref clearedCount, ServerData.costumeLevel.Count, missionArguments);
						}
						break;

					case MissionType.ReachedFriendLevel:
						if (!isPlaying)
						{
							CheckAchievement(ref clearedCount, ServerData.everyoneLevel, missionArguments);
						}
						break;

					case MissionType.UseAccesoryTotal:
						{
							count = 1;

							for (int i = 0, imax = missionArguments.Length; i < imax; ++i)
							{
								count = int.Parse(missionArguments[0]);
							}
							CheckAchievement(ref clearedCount, ServerData.useAccesoryTotal, count);
						}
						break;

					case MissionType.UseAllAccesory:
						// Has no isPlaying gate. The comma-separated UseItem ids are counted,
						// empty entries dropped, and the count must equal the number of accessory
						// assets exactly.
						if (FreeValue.Contains("UseItem"))
						{
							var ids = FreeValue.Get<string>("UseItem").Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
							if (ids.Length == ServerData.accessoryAssets.Count)
							{
								++clearedCount;
							}
						}
						break;

					case MissionType.FinishedTutorial:
						if (!isPlaying)
						{
							// Cleared only when every checkedTutorial entry is true; an empty
							// collection also clears.
							bool flag = true;
							foreach (var tut in ServerData.checkedTutorial)
							{
								if (!tut)
								{
									flag = false;
									break;
								}
							}
							if (flag)
							{
								++clearedCount;
							}

						}
						break;

					case MissionType.ReachedNakayoshiLevel:
						if (!isPlaying)
						{
							count = int.Parse(missionArguments[0]);
							CheckAchievement(ref clearedCount, ServerData.level, count);
						}
						break;

					case MissionType.PresentHeartTotal:
						if (!isPlaying)
						{
							count = int.Parse(missionArguments[0]);
							CheckAchievement(ref clearedCount, ServerData.presentTotal, count);
						}
						break;

					case MissionType.PresentedHeartTotal:
						if (!isPlaying)
						{
							count = int.Parse(missionArguments[0]);
							CheckAchievement(ref clearedCount, ServerData.presentedTotal, count);
						}
						break;
					case MissionType.PurchasedGoodChildSeal:
						if (!isPlaying)
						{
							CheckAchievement(ref clearedCount, ServerData.seal, 1);
						}
						break;

					case MissionType.Score: // ここでゲーム中の更新
						if (isPlaying)
						{
							CheckAchievement(ref clearedCount, FreeValue.Get<int>("TotalScore"), missionArguments);
						}
						break;

					case MissionType.ScoreTotal: // ここでゲーム中の更新
						if (isPlaying)
						{
							CheckAchievement(ref clearedCount, FreeValue.Get<int>("TotalScore") +// 今回
								ServerData.scoreTotal, missionArguments);// 総計
						}
						break;

					default:
						// Condition types not listed above always count as satisfied, so they
						// never block a mission.
						++clearedCount; // 自動判定不可の課題は判定を回避しクリア済みと見なす。
						break;
				}
			}

			// 対象を全て満たしている場合には、達成課題リストに追加。
			if (clearedCount == mission.conditions.Length)
			{
				AddList(missionId, isTodoay);
			}

			// Because already-achieved missions are skipped above, this becomes true only when
			// some mission was newly achieved during this call.
			if (!isClear)
			{
				if (isTodoay)
				{
					isClear = ServerData.isClearTodayMission;
				}
				else
				{
					isClear = ServerData.achievedMissionIds.Contains(missionId);
				}
			}
		}//~foreach

		return isClear;
	}

	/// <summary>
	/// 達成課題IDを達成課題一覧に追加。
	/// </summary>
	private void AddList(string missionId, bool isToday)
	{
		// The already-achieved checks stop ClearMission from running twice for the same mission
		// and raising a duplicate event.
		if (isToday)
		{
			// 既達成の場合
			if (ServerData.isClearTodayMission)
			{
				return;
			}

			ServerData.isClearTodayMission = true;
			ClearMission(todayMissionText);
		}
		else
		{
			// 既達成の場合
			if (ServerData.achievedMissionIds.Contains(missionId))
			{
				return;
			}

			ServerData.achievedMissionIds.Add(missionId);
			ClearMission(missionId);
		}
	}

	/// <summary>
	/// Every hit counts by obstacle id, but Friend-type obstacles are left out of the group counts.
	/// </summary>
	public void AddHitCount(ObstacleAsset asset)
	{
		if (!hitObstacleCounts.ContainsKey(asset.id))
		{
			hitObstacleCounts.Add(asset.id, 0);
		}
		hitObstacleCounts[asset.id]++;

		// 友達はグループに含めない
		if (asset.effectType != ObstacleAsset.EffectType.Friend)
		{
			if (!hitObstacleGroupCounts.ContainsKey(asset.group))
			{
				hitObstacleGroupCounts.Add(asset.group, 0);
			}
			hitObstacleGroupCounts[asset.group]++;
		}
	}

	public void AddHitCount(ItemAsset asset)
	{
		if (!hitItemCounts.ContainsKey(asset.id))
		{
			hitItemCounts.Add(asset.id, 0);
		}
		hitItemCounts[asset.id]++;
	}

	public void AddBonusCount()
	{
		bonusCount++;
	}

	/// <summary>
	/// Raises ClearMissionEvent only if it has subscribers, then appends the id to the
	/// ClearedMissionIds free value.
	/// </summary>
	public void ClearMission(string missionId)
	{
		// ゲーム中に課題クリアを受け取りたい場合に使用
		if (ClearMissionEvent != null)
		{
			var id = missionId;
			if (missionId == todayMissionText)
			{
				id = ServerData.todayMissionId;
			}

			ClearMissionEvent(id);
		}

		// Builds a comma-separated list: an empty value becomes "m1", then "m1,m2" on the next
		// clear. Today's mission is stored as todayMissionText.
		var ids = FreeValue.Get<string>("ClearedMissionIds");
		if (string.IsNullOrEmpty(ids))
		{
			FreeValue.Set<string>("ClearedMissionIds", missionId);
		}
		else
		{
			FreeValue.Set<string>("ClearedMissionIds", ids + "," + missionId);
		}
	}


	//==========ダイアログ関連==========================================

	public void OpenMissionClearDialog()
	{
		// Opens the mission-clear dialog through the configured event; the field must be assigned
		// in the inspector.
		openMissionClearDialogEvent.EventExecute();
	}

	private void CheckArgumentsCount(MissionType missionType, int argumentsNum, string[] arguments)
	{
		// Only logs an error when too few arguments are given; it does not throw or stop the
		// check.
		if (arguments.Length < argumentsNum)
		{
			Debug.LogError(missionType + " requires " + argumentsNum + " argument(s) at least.\n");
		}
	}
}
