/*
 * Runs the result screen after a play: it reports the run's totals to the server, lays out icons
 * for friends passed during the run, and queues the follow-up events shown to the player. OnStart
 * builds an achievement list from FreeValue and MissionManager counts and sends it through
 * RequestEndInGame. OnResume compares the score with ServerData, updates the best score, the
 * weekly ranking and the running totals, and fills the event queue. ExecuteQueue runs queued
 * events one per call, and the last one runs from the ad-close handler after an interstitial ad.
 * The share methods post to LINE, Twitter or Facebook, taking a screenshot first where the share
 * needs one.
 */
using UnityEngine;
using SmoothMoves;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class MenuScore : FU2Behaviour
{
	/// <summary>
	/// Seconds added per icon to each friend icon's start delay, on top of baseDelayTime.
	/// </summary>
	[SerializeField, DisplayName("アイコン表示間隔")]
	float delayTime = 0.15f;
	/// <summary>
	/// Only icons whose index is below this count get the effect prefab; with 5, icons 0 to 4 get
	/// it and the rest get null.
	/// </summary>
	[SerializeField, DisplayName("演出を使用するアイコン数")]
	int useFriendEffectNum = 5;

	#region 参照

	[SerializeField, BeginGroup("参照"), DisplayName("ベストスコア強調表示")]
	GameObject bestScoreMarker;
	[SerializeField, DisplayName("追い越した友だち用Grid"), DisallowNullOrEmpty]
	UIGrid passingFriendGrid;

	[SerializeField, BeginGroup("友だち"), DisplayName("アイコンプレハブ"), DisallowNullOrEmpty]
	GameObject friendIconPrefab;
	[SerializeField, DisplayName("アイコン演出プレハブ")]
	GameObject friendEffectPrefab;
	[SerializeField, DisplayName("アイコン演出親")]
	Transform friendEffectParent;

	/// <summary>
	/// Events shown after the result, run in queue order: mission clear, best score and ranking
	/// change when they apply, then mainEvent, which OnResume always enqueues last.
	/// </summary>
	Queue<EventManager> events = new Queue<EventManager>();
	/// <summary>
	/// Delay before the first friend icon. Icon n starts at 0.5 + n × delayTime seconds, so with
	/// the defaults the fourth icon (n = 3) starts at 0.95 s.
	/// </summary>
	float baseDelayTime = 0.5f;

	[SerializeField, DisplayName("ミッションクリアイベント"), DisallowNullOrEmpty, BeginGroup("イベント")]
	EventManager missionClearEvent;
	[SerializeField, DisplayName("ベストスコア更新イベント"), DisallowNullOrEmpty]
	EventManager bestScoreEvent;
	[SerializeField, DisplayName("ランキング更新イベント"), DisallowNullOrEmpty]
	EventManager rankingChangeEvent;
	[SerializeField, DisplayName("メイン画面への遷移イベント"), DisallowNullOrEmpty]
	EventManager mainEvent;
	[SerializeField, DisplayName("自己スコア更新通知イベント"), DisallowNullOrEmpty]
	EventManager updateScoreNoticeEvent;
	#endregion

	/// <summary>
	/// Records sent with the end-of-game request; kept as a field so an error retry through
	/// RequestEndInGame resends the same list.
	/// </summary>
	List<APIReqEndInGame.AchievementList> achievement_list = new List<APIReqEndInGame.AchievementList>();
	/// <summary>
	/// Set in OnResume before ServerData.bestScore is overwritten, so it compares against the best
	/// held before this run.
	/// </summary>
	bool isBestScore;

	protected override void OnStart()
	{
		// 記録の送信をする。
		APIReqEndInGame.AchievementList distance = new APIReqEndInGame.AchievementList();
		// Each fixed record pairs an achievement type with this run's value, read from FreeValue
		// or MissionManager.
		distance.achievement_type = (int)AchievementType.TotalDistance;
		distance.num = FreeValue.Get<int>("Distance");
		achievement_list.Add(distance);
		APIReqEndInGame.AchievementList flying_num = new APIReqEndInGame.AchievementList();
		flying_num.achievement_type = (int)AchievementType.TotalPlayCount;
		// Each finished run counts as one play.
		flying_num.num = 1;
		achievement_list.Add(flying_num);
		APIReqEndInGame.AchievementList passing_num = new APIReqEndInGame.AchievementList();
		passing_num.achievement_type = (int)AchievementType.TotalPassingFriends;
		passing_num.num = MissionManager.passingFriendUserIds.Count;
		achievement_list.Add(passing_num);
		APIReqEndInGame.AchievementList money = new APIReqEndInGame.AchievementList();
		money.achievement_type = (int)AchievementType.TotalGetCoin;
		money.num = FreeValue.Get<int>("GetMoney");
		achievement_list.Add(money);
		// The bonus record is sent only when at least one bonus was collected.
		if (MissionManager.Instance.bonusCount != 0)
		{
			APIReqEndInGame.AchievementList bonus = new APIReqEndInGame.AchievementList();
			bonus.achievement_type = (int)AchievementType.TotalBonusCount;
			bonus.num = MissionManager.Instance.bonusCount;
			achievement_list.Add(bonus);
		}
		APIReqEndInGame.AchievementList totalScore = new APIReqEndInGame.AchievementList();
		totalScore.achievement_type = (int)AchievementType.TotalScore;
		totalScore.num = FreeValue.Get<int>("TotalScore");
		achievement_list.Add(totalScore);
		APIReqEndInGame.AchievementList getRun = new APIReqEndInGame.AchievementList();
		getRun.achievement_type = (int)AchievementType.TotalBook;
		getRun.num = FreeValue.Get<int>("GetRun");
		achievement_list.Add(getRun);

		// UseItem holds comma-separated item ids with empty entries dropped, so "a,,b" gives two
		// records and an empty string gives none.
		string[] used = FreeValue.Get<string>("UseItem").Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (var use in used)
		{
			APIReqEndInGame.AchievementList item = new APIReqEndInGame.AchievementList();
			// Per-id records carry the id in value and use type 50 for used items, 51 for obstacle
			// hits and 52 for item hits.
			item.achievement_type = 50;
			item.value = use;
			item.num = 1;
			achievement_list.Add(item);
		}
		if (MissionManager.Instance.hitObstacleCounts.Count != 0)
		{
			foreach (var obstacleId in MissionManager.Instance.hitObstacleCounts.Keys)
			{
				APIReqEndInGame.AchievementList obstacle = new APIReqEndInGame.AchievementList();
				obstacle.achievement_type = 51;
				obstacle.value = obstacleId;
				obstacle.num = MissionManager.Instance.hitObstacleCounts[obstacleId];
				achievement_list.Add(obstacle);
			}
		}
		if (MissionManager.Instance.hitItemCounts.Count != 0)
		{
			foreach (var itemId in MissionManager.Instance.hitItemCounts.Keys)
			{
				APIReqEndInGame.AchievementList item = new APIReqEndInGame.AchievementList();
				item.achievement_type = 52;
				item.value = itemId;
				item.num = MissionManager.Instance.hitItemCounts[itemId];
				achievement_list.Add(item);
			}
		}
		// Adds this run's per-key hit counts into the cumulative counts in ServerData. A key seen
		// for the first time is created at 0 so the += has an entry; 2 stored plus 3 this run
		// gives 5.
		foreach (var key in MissionManager.Instance.hitObstacleGroupCounts.Keys)
		{
			if (ServerData.hitObstacleGroupCounts.ContainsKey(key) == false)
			{
				ServerData.hitObstacleGroupCounts.Add(key, 0);
			}
			ServerData.hitObstacleGroupCounts[key] += MissionManager.Instance.hitObstacleGroupCounts[key];
		}
		foreach (var key in MissionManager.Instance.hitObstacleCounts.Keys)
		{
			if (ServerData.hitObstacleCounts.ContainsKey(key) == false)
			{
				ServerData.hitObstacleCounts.Add(key, 0);
			}
			ServerData.hitObstacleCounts[key] += MissionManager.Instance.hitObstacleCounts[key];
		}
		foreach (var key in MissionManager.Instance.hitItemCounts.Keys)
		{
			if (ServerData.hitItemCounts.ContainsKey(key) == false)
			{
				ServerData.hitItemCounts.Add(key, 0);
			}
			ServerData.hitItemCounts[key] += MissionManager.Instance.hitItemCounts[key];
		}

		if (achievement_list.Count == 0)
		{
			achievement_list = null;
		}
		RequestEndInGame();

		// The banner stays up on the result screen until ExecuteQueue hides it.
		AdfurikunUtility.instance.showBannerAd(0);
	}

	/// <summary>
	/// Sends the total score and the coins earned, where coins are GetMoney plus passing friends ×
	/// ServerData.bonusCoin; 120 coins and 3 friends at a bonus of 10 send 150. Its string
	/// parameter lets it be passed as the error dialog's retry callback.
	/// </summary>
	void RequestEndInGame(string rk = null)
	{
		var money = FreeValue.Get<int>("GetMoney");
		var bonus = MissionManager.passingFriendUserIds.Count * ServerData.bonusCoin;
		APIReqEndInGame req = new APIReqEndInGame(FreeValue.Get<int>("TotalScore"), money + bonus, achievement_list);
		var con = DWRequest.Create("application/endInGame", req);
		con.OnResponse += OnEndInGame;
		con.Send();
	}

	void OnEndInGame(WWW response)
	{
		// A successful response needs no handling here; on error the dialog re-sends the whole
		// request through RequestEndInGame.
		var res = DWResponse.GetResponse<APIResEndInGame>(response);
		if (res.IsError)
		{
			ErrorDialogManager.OpneErrorDialog(res, RequestEndInGame);
			return;
		}
	}

	protected override void OnAwake()
	{
		// SceneChangeFinished unsubscribes itself after one run, so icons are built only for the
		// first finished scene change after this object wakes.
		SceneManager.SceneChangeFinishedEvent += SceneChangeFinished;
	}

	void SceneChangeFinished()
	{
		if (MissionManager.passingFriendUserIds.Count > 0)
		{
			var num = 0;
			var trans = passingFriendGrid.transform;
			foreach (var userId in MissionManager.passingFriendUserIds)
			{
				// Every passed friend gets an icon object named by its index. Only users found in
				// ServerData.userDatas get a ResultIcon with their image.
				var iconObject = ObjectManager.Instantiate(friendIconPrefab, trans);
				iconObject.name = num.ToString();
				if (ServerData.userDatas.ContainsKey(userId))
				{
					var icon = iconObject.AddComponent<ResultIcon>();
					var iconImage = ServerData.userDatas[userId].iconImage;
					icon.Show(iconImage, num < useFriendEffectNum ? friendEffectPrefab : null, friendEffectParent, baseDelayTime + num * delayTime);
				}
				num++;
			}
			// Reposition runs once, after all icons are added, so the grid lays them out together.
			passingFriendGrid.Reposition();
		}

		SceneManager.SceneChangeFinishedEvent -= SceneChangeFinished;
	}

	protected override void OnResume()
	{
		// The comparison is strict: equalling the best score does not count as a new best.
		isBestScore = FreeValue.Get<int>("TotalScore") > ServerData.bestScore;
		var money = FreeValue.Get<int>("GetMoney");
		var bonus = MissionManager.passingFriendUserIds.Count * ServerData.bonusCoin;
		// The old best is stored before CheckBestScore can overwrite ServerData.bestScore.
		FreeValue.Set("OldBestDistance", ServerData.bestScore);
		FreeValue.Set("BonusCoin", bonus);

		if (isBestScore && bestScoreMarker != null)
		{
			bestScoreMarker.SetActive(true);
		}

		// Order matters here. IsUpdateWeeklyRankingScore must run before CheckRankingChange, which
		// writes the new score into the weekly entry and would make the comparison false.
		// mainEvent is enqueued after the others so it runs last.
		CheckMissionClear();
		CheckBestScore();
		if (IsUpdateWeeklyRankingScore())
		{
			// The score notice runs immediately rather than through the queue.
			updateScoreNoticeEvent.EventExecute();
		}
		CheckRankingChange();

		events.Enqueue(mainEvent);

		// The coin balance gains the friend bonus, while coinTotal gains only the coins picked up.
		ServerData.coin += money + bonus;
		ServerData.distanceTotal += FreeValue.Get<int>("Distance");
		ServerData.bookTotal += FreeValue.Get<int>("GetRun");
		ServerData.coinTotal += money;
		ServerData.friendPassingTotal += MissionManager.passingFriendUserIds.Count;
		ServerData.scoreTotal += FreeValue.Get<int>("TotalScore");
	}

	/// <summary>
	/// 今回のスコアが週間ランキングの自己スコアを上回ったか確認
	/// </summary>
	bool IsUpdateWeeklyRankingScore()
	{
		// Looks only at the player's own entry; returns false when the player has no weekly entry
		// or the score does not exceed it.
		foreach (var rank in ServerData.weeklyRanking)
		{
			if (rank.uid != ServerData.userId)
			{
				continue;
			}

			if (FreeValue.Get<int>("TotalScore") > rank.score)
			{
				return true;
			}
		}

		return false;
	}

	void CheckMissionClear()
	{
		if (FreeValue.Contains("ClearedMissionIds"))
		{
			events.Enqueue(missionClearEvent);
		}
	}

	/// <summary>
	/// Relies on isBestScore set in OnResume; records the new best, counts the update and queues
	/// the best-score event.
	/// </summary>
	void CheckBestScore()
	{
		if (isBestScore)
		{
			ServerData.bestScore = FreeValue.Get<int>("TotalScore");
			ServerData.bestScoreUpdateCount++;
			events.Enqueue(bestScoreEvent);
		}
	}


	/// <summary>
	/// Rank 1 is the top. When the score beats the player's stored weekly score, each other entry
	/// ranked above the old rank with a score not above the new one drops one place, and the player
	/// moves up one for each. Example: old rank 5 and new score 900, with entries at rank 3 (800)
	/// and rank 4 (850), gives them ranks 4 and 5 and the player rank 3, so the ranking event is
	/// queued.
	/// </summary>
	void CheckRankingChange()
	{
		var rank = GetWeeklyRanking(ServerData.userId);
		if (rank == -1)
		{
			// 動作確認用の仮データ作成
			var obj = new ServerData.RankingObject();
			ServerData.weeklyRanking.Add(obj.Set(ServerData.userId, FreeValue.Get<int>("TotalScore"), FreeValue.Get<int>("Distance"), ServerData.weeklyRanking.Count + 1));
			// A newly added entry holds exactly this score, so the check below finds no
			// improvement and queues no ranking event for it.
			rank = ServerData.weeklyRanking.Count;
		}
		var isChange = false;
		foreach (var ranking in ServerData.weeklyRanking)
		{
			if (ranking.uid == ServerData.userId)
			{
				if (ranking.score < FreeValue.Get<int>("TotalScore"))
				{
					ranking.score = FreeValue.Get<int>("TotalScore");
					isChange = true;
					WindowRankingChange.myRank = ranking;
				}
				break;
			}
		}

		if (isChange)
		{
			foreach (var r in ServerData.weeklyRanking)
			{
				if (r.uid == ServerData.userId)
				{
					continue;
				}
				// Compares with the rank held before the change, kept in rank, not with the
				// decreasing myRank.rank.
				if (r.rank < rank && WindowRankingChange.myRank.score >= r.score)
				{
					r.rank++;
					WindowRankingChange.myRank.rank--;
				}
			}

			if (rank != WindowRankingChange.myRank.rank)
			{
				events.Enqueue(rankingChangeEvent);
			}
		}
	}

	/// <summary>
	/// Returns the stored rank of the first entry with this user id, or -1 when there is none.
	/// </summary>
	int GetWeeklyRanking(int userId)
	{
		foreach (var r in ServerData.weeklyRanking)
		{
			if (r.uid == userId)
			{
				return r.rank;
			}
		}
		return -1;
	}

	/// <summary>
	/// Each call runs one queued event. With a single event left, an interstitial ad is shown
	/// instead, and that event runs from the ad-close handler below. An empty queue only hides the
	/// banner.
	/// </summary>
	void ExecuteQueue()
	{
		AdfurikunUtility.instance.hideBannerAd(0);
		if (events.Count == 1)
		{
			AdfurikunUtility.instance.showIntersAd(gameObject, 0);
		}
		else if (0 < events.Count)
		{
			events.Dequeue().EventExecute();
		}
	}

	/// <summary>
	/// Runs the event left after the interstitial. The queue must not be empty here, since Dequeue
	/// on an empty Queue throws InvalidOperationException.
	/// </summary>
	void AdfurikunIntersAdClose(int id)
	{
		events.Dequeue().EventExecute();
	}

	void ShareLine()
	{
		string url = string.Empty;
		url = "https://play.google.com/store/apps/details?id=com.example.soratobu";
		// LINE gets the text and store link only; no screenshot is taken.
		SocialConnector.LineShare("オラ、こんなにできるぞ！ ", url);
	}

	void ShareTwitter()
	{
		string url = string.Empty;
		url = "https://play.google.com/store/apps/details?id=com.example.soratobu";
		// The screenshot is written once the frame is drawn, and sharing begins after it is on file.
		StartCoroutine(ShareScreenshot(() => SocialConnector.TwitterShare("オラ、こんなにできるぞ！ ", url, Application.persistentDataPath + "/share.png")));
	}

	void ShareFacebook()
	{
		string url = string.Empty;
		url = "https://play.google.com/store/apps/details?id=com.example.soratobu";

		// Logged-in users post a feed link that includes the score; everyone else shares a
		// screenshot through the social connector.
		if( FacebookMng.Instance.IsLogin() )
		{
			// Clearing the callback first leaves FacebookPostingResult as the only handler, even
			// across repeated shares.
			FacebookMng.Instance.feedLinkScreenCallback_ = null;
			FacebookMng.Instance.feedLinkScreenCallback_ += FacebookPostingResult;
			FacebookMng.Instance.FeedLink( "空飛ぶ", url, "オラ、こんなにできるぞ！ \nScore: " + FreeValue.Get<int>("TotalScore"), "http://assets.example/BANANA/icon.png" );
		}
		else{
			
			StartCoroutine(ShareScreenshot(() => SocialConnector.FacebookShare("オラ、こんなにできるぞ！ ", url, Application.persistentDataPath + "/share.png")));
		}
	}

	/// <summary>
	/// Writes the drawn screen to share.png under persistentDataPath, then runs the share.
	/// </summary>
	IEnumerator ShareScreenshot(System.Action share)
	{
		// Reading pixels before the frame has finished drawing would capture an incomplete image.
		yield return new WaitForEndOfFrame();
		var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		System.IO.File.WriteAllBytes(Application.persistentDataPath + "/share.png", tex.EncodeToPNG());
		// The texture is needed only for encoding and is released before the share starts.
		Destroy(tex);
		share();
	}

	void FacebookPostingResult( bool bSuc )
	{
		// Only a failed post opens a dialog; success is silent.
		if( !bSuc )
		{
			DialogManager.Open("FacebookPostFail");
		}
	}
}
