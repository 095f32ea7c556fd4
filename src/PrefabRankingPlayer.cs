/*
 * Shows one ranking row: rank, name, score, a trophy for the top three, an icon, and a heart-send
 * button with a cooldown. Init fills the row from the entry and the cached user data. If the
 * entry's last-send time is within ServerData.sendHeartInterval seconds, Init starts this user's
 * stopwatch, which MenuMain owns, with the seconds left and shows the sent state. SendHeart posts
 * sendActionPoint and, on success, hands the user id to MenuMain. SubSetEnableSendHeartTime
 * records the send time, starts the full cooldown, and adds friend exp, level and mission
 * progress. Update polls the stopwatch each frame to refresh the countdown and restores the send
 * button when it reaches zero.
 */
using System;
using UnityEngine;

/// <summary>
/// Prefab ranking player.
/// </summary>
public class PrefabRankingPlayer : FU2Behaviour {
	#region SerializeField
	[DisplayName("順位")]
	[SerializeField]
	private UILabel rank = null;

	[DisplayName("名前")]
	[SerializeField]
	private UILabel nickname = null;

	[DisplayName("スコア")]
	[SerializeField]
	private UILabel score = null;

	[DisplayName("ハート送信")]
	[SerializeField]
	private GameObject heartSend = null;

	[DisplayName("ハート送信済み")]
	[SerializeField]
	private GameObject heartSent = null;

	[DisplayName("送信可能時刻")]
	[SerializeField]
	private UILabel timeLabel = null;

	[DisplayName("アイコン")]
	[SerializeField]
	private UITexture icon = null;

	[DisplayName("自分自身の表示")]
	[SerializeField]
	private GameObject myself = null;

	[SerializeField]
	[BeginGroup("トロフィー")]
	[DisplayName("グループ")]
	private GameObject trophyGroup = null;

	[DisplayName("金")]
	[SerializeField]
	private GameObject gold = null;

	[DisplayName("銀")]
	[SerializeField]
	private GameObject silver = null;

	[DisplayName("銅")]
	[SerializeField]
	private GameObject bronze = null;

	[SerializeField]
	[DisplayName("仲良し度レベルアップダイアログ")]
	[BeginGroup("ダイアログ")]
	private EventManager levelUp = null;
	#endregion
	#region Private
	/// <summary>
	/// The same pattern both parses entry.time in Init and writes it in SubSetEnableSendHeartTime,
	/// so locally written stamps parse again.
	/// </summary>
	public const string format = "yyyy/MM/dd HH:mm:ss";

	private RankingType type = RankingType.Weekly;
	/// <summary>
	/// The ranking entry's uid, which keys both userDatas and the user's stopwatch in MenuMain.
	/// </summary>
	private int id = -1;

	/// <summary>
	/// False while a cooldown runs, so Update swaps the buttons back only once when the stopwatch
	/// reaches zero.
	/// </summary>
	private bool enableSend = true;
	#endregion
	#region Public
	/// <summary>
	/// Ranking Type. Weekly : 週間シーケンスレース　Events : 期間限定イベントランキング
	/// </summary>
	public enum RankingType {
		Weekly,
		Events
	}


	/// <summary>
	/// Init the specified entry and _type.
	/// </summary>
	/// <param name="entry">Ranking entry.</param>
	/// <param name="_type">Ranking Type</param>
	public void Init(ServerData.RankingObject entry, RankingType _type = RankingType.Weekly) {
		this.id = entry.uid;
		this.nickname.text = ServerData.userDatas[entry.uid].name;
		// Prepends the number to the label's existing text: a score of 1200 with label text "pt"
		// gives "1200pt".
		this.score.text = entry.score.ToString() + this.score.text;
		this.rank.text = entry.rank.ToString() + this.rank.text;

		// Rows ranked below 3 leave the trophy objects as they are in the prefab.
		if (entry.rank == 1) {
			this.trophyGroup.SetActive(true);
			this.gold.SetActive(true);
			this.silver.SetActive(false);
			this.bronze.SetActive(false);
		} else if (entry.rank == 2) {
			this.trophyGroup.SetActive(true);
			this.gold.SetActive(false);
			this.silver.SetActive(true);
			this.bronze.SetActive(false);
		} else if (entry.rank == 3) {
			this.trophyGroup.SetActive(true);
			this.gold.SetActive(false);
			this.silver.SetActive(false);
			this.bronze.SetActive(true);
		}

		this.icon.mainTexture = ServerData.userDatas[this.id].iconImage;
		this.type = _type;

		if (entry.time != null) {
			// Local time is parsed with the current culture; a string that doesn't match the
			// format throws FormatException.
			DateTime sentTime = DateTime.ParseExact(entry.time, PrefabRankingPlayer.format, null);
			TimeSpan ts = DateTime.Now-sentTime;

			// Example: interval 300, sent 120.7 s ago; the cast truncates to 120, so the countdown
			// starts at 180 and reads "3分00秒".
			if (ts.TotalSeconds < ServerData.sendHeartInterval) {
				this.RecoveryTime(ServerData.sendHeartInterval-(int)ts.TotalSeconds);
				this.heartSent.SetActive(true);
				this.heartSend.SetActive(false);
				this.enableSend = false;
			}
		}

		// 自身のidの場合
		if (this.id == ServerData.userId) {
			this.myself.SetActive(true);
			this.heartSent.SetActive(false);
			this.heartSend.SetActive(false);
		}
	}

	/// <summary>
	/// Sends the heart.
	/// </summary>
	public void SendHeart() {
		this.ReqestSendActionPoint();
	}

	/// <summary>
	/// Subs the set enable send heart time.
	/// </summary>
	public void SubSetEnableSendHeartTime() {
		// Stamps the current time on this user's entry in the list matching the row's type, so a
		// rebuilt row's Init sees the cooldown; nothing is written if the uid isn't found.
		switch (this.type) {
		case RankingType.Weekly:
			for (int i=0; i< ServerData.weeklyRanking.Count; i++) {
				if (ServerData.weeklyRanking[i].uid == this.id) {
					ServerData.weeklyRanking[i].time = DateTime.Now.ToString(PrefabRankingPlayer.format);
					break;
				}
			}
			break;
		case RankingType.Events:
			for (int i=0; i< ServerData.eventRanking.Count; i++) {
				if (ServerData.eventRanking[i].uid == this.id) {
					ServerData.eventRanking[i].time = DateTime.Now.ToString(PrefabRankingPlayer.format);
					break;
				}
			}
			break;
		}

		var isComleted = false;
		var isCompletedLevel = false;

		this.heartSent.SetActive(true);
		this.heartSend.SetActive(false);
		this.enableSend = false;
		this.RecoveryTime(ServerData.sendHeartInterval);
		ServerData.exp +=FU2ScriptableObject<ClientDatabaseDefine>.Instance.getFriendExp;
		ServerData.presentTotal += 1;

		// Keeps level a valid index into parameterFriend; at most one level is gained per call,
		// even if several thresholds are passed.
		if (ServerData.level <= FU2ScriptableObject<ClientDatabaseDefine>.Instance.parameterFriend.Length-1) {
			// Example: level 2, threshold parameterFriend[2].exp = 50, exp rising from 45 to 55
			// makes level 3 with MinExp 50.
			if (ServerData.exp >= FU2ScriptableObject<ClientDatabaseDefine>.Instance.parameterFriend[ServerData.level].exp) {
				ServerData.level += 1;
				// After the increment, level-1 is the threshold just passed and level is the next
				// one; at the top level there is none, so the last entry's exp stands in, as on the home screen.
				FreeValue.Set("MinExp", FU2ScriptableObject<ClientDatabaseDefine>.Instance.parameterFriend[ServerData.level-1].exp);
				FreeValue.Set("MaxExp", FU2ScriptableObject<ClientDatabaseDefine>.Instance.parameterFriend[Mathf.Min(ServerData.level, FU2ScriptableObject<ClientDatabaseDefine>.Instance.parameterFriend.Length-1)].exp);
				// Both mission results are kept, so the clear dialog below opens once even if both
				// missions complete.
				isCompletedLevel = MissionManager.Instance.AchieveMission(MissionType.ReachedNakayoshiLevel);

				this.levelUp.EventExecute();
			}
		}

		// Checked on every send, whether or not the level changed.
		isComleted = MissionManager.Instance.AchieveMission(MissionType.PresentHeartTotal);

		if (isComleted == true || isCompletedLevel == true) {
			MissionManager.Instance.OpenMissionClearDialog();
		}
	}
	#endregion
	#region Private
	/// <summary>
	/// Recoverys the time.
	/// </summary>
	/// <param name="rest">Rest.</param>
	private void RecoveryTime(int rest = -1) {
		// rest -1 is the Update path and reads the seconds left from the stopwatch; any other
		// value resets the stopwatch to rest and displays it.
		TimeSpan sp;

		if (rest == -1) {
			sp = new TimeSpan(0, 0, MenuMain.Instance.GetStopwatochTimer(this.id).NowSecond);
		} else {
			MenuMain.Instance.GetStopwatochTimer(this.id).Reset(rest);
			sp = new TimeSpan(0, 0, rest);
		}

		// 3725 s shows as "1時間02分"; 185 s has Hours 0 and shows as "3分05秒".
		if (sp.Hours > 0) {
			this.timeLabel.text = Math.Floor(sp.TotalHours).ToString("0") + "時間" + sp.Minutes.ToString("00") + "分";
		} else {
			this.timeLabel.text = Math.Floor(sp.TotalMinutes).ToString("0") + "分" + sp.Seconds.ToString("00") + "秒";
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update() {
		// Polled every frame; at zero the enableSend check limits the button swap to once per
		// cooldown.
		if (MenuMain.Instance.GetStopwatochTimer(this.id).NowSecond > 0) {
			this.RecoveryTime();
		} else if (MenuMain.Instance.GetStopwatochTimer(this.id).NowSecond == 0 && this.enableSend == false) {
			this.heartSent.SetActive(false);
			this.heartSend.SetActive(true);
			this.enableSend = true;
		}
	}

	/// <summary>
	/// Sets the recovery time for4 free value.
	/// </summary>
	private void SetRecoveryTime4FreeValue() {
		// Copies whatever countdown text the label currently shows.
		FreeValue.Set("HeartSendEnableTime", this.timeLabel.text);
	}
	#endregion
	#region API
	/// <summary>
	/// Reqests the send action point.
	/// </summary>
	/// <param name="rk">Rk.</param>
	private void ReqestSendActionPoint(string rk = null) {		// 結果がOKの場合、呼び出し先でEnableTime処理を行う
		var req = new APIReqSendActionPoint(this.id);
		var conn = DWRequest.Create("message/sendActionPoint", req);
		conn.OnResponse += this.OnSendActionPoint;
		conn.Send(true);
	}

	/// <summary>
	/// Raises the send action point event.
	/// </summary>
	/// <param name="response">Response.</param>
	private void OnSendActionPoint(WWW response) {
		var res = DWResponse.GetResponse<APIResSendActionPoint>(response);

		if (res.IsError) {
			ErrorDialogManager.OpneErrorDialog(res, this.ReqestSendActionPoint);
			return;
		}

		// This row's button and timer aren't changed here; success only passes the user id to
		// MenuMain.
		MenuMain.Instance.SetEnableSendHeartTime(this.id);
	}
	#endregion
}
