/*
 * Shows mission-cleared notices one at a time and the day's mission text during play. While
 * enabled, it tells MissionManager that play has started and queues the id of each mission raised
 * by ClearMissionEvent. LateUpdate takes the oldest queued id, shows its text with the in
 * animation and, once the wait has elapsed and the animation has stopped, plays the out animation.
 * Notices do not advance while GameShooter is enabled, and the wait does not count down during an
 * obstacle cut-in. OnResume empties the queue and shows or hides the day's mission.
 */
using UnityEngine;

using System.Collections.Generic;

public class GameMission : FU2Behaviour<GameMission>
{
	#region FIELD

	//-- parameter --

	/// <summary>
	/// 課題達成アニメーション
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("課題達成アニメーション")]
	[SerializeField]
	private Animation nortificationAnimation = null;

	/// <summary>
	/// 課題達成の入場アニメーション名
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("達成課題の入場アニメ名")]
	[SerializeField]
	private string nortificationAnimationInName = string.Empty;

	/// <summary>
	/// 課題達成の退場アニメーション名
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("達成課題の退場アニメ名")]
	[SerializeField]
	private string nortificationAnimationOutName = string.Empty;

	/// <summary>
	/// 課題達成の通知ラベル
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("課題達成ラベル")]
	[SerializeField]
	private UILabel nortificationLabel = null;

	/// <summary>
	/// 課題達成の待機時間
	/// </summary>
	[DisplayName("課題達成の待機時間")]
	[SerializeField]
	private float nortificationAnimationWait = 0.5f;

	/// <summary>
	/// 本日の課題
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("本日の課題")]
	[SerializeField]
	private GameObject todayMission = null;

	/// <summary>
	/// 本日の課題ラベル
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("本日の課題のラベル")]
	[SerializeField]
	private UILabel todayMissionLabel = null;

	//-- contents --

	/// <summary>
	/// 通知キュー
	/// </summary>
	private LinkedList<string> notifyList = new LinkedList<string>();

	/// <summary>
	/// 通知アニメーションの可視状態
	/// </summary>
	private bool notifyVisible = false;

	/// <summary>
	/// 通知アニメーションの待機時間
	/// </summary>
	private float notifyTime = 0.0f;

	#endregion

	#region INITIALIZE

	/// <summary>
	/// 開始
	/// </summary>
	protected override void OnResume()
	{
		// 課題通知キューをリセット
		this.notifyList.Clear();
		this.notifyVisible = false;

		// 今日の課題があるかどうか
		if (ServerData.isClearTodayMission == true)
		{
			this.todayMission.SetActive(false);
		}
		else
		{
			this.todayMission.SetActive(true);
			// The label text is looked up by the server's mission id and is only set when the
			// mission is not yet cleared.
			this.todayMissionLabel.text = Mission.Instance.GetMission(ServerData.todayMissionId).body;
		}
	}

	/// <summary>
	/// Paired with OnDisable so the handler is registered only while this component is enabled and
	/// is not left attached after it is disabled.
	/// </summary>
	private void OnEnable()
	{
		// ゲームプレイの開始を通知
		MissionManager.Instance.StartGamePlay();

		// 課題の通知イベントにフック
		MissionManager.ClearMissionEvent += this.ClearMission;
	}

	private void OnDisable()
	{
		// ゲームプレイの終了を通知
		MissionManager.Instance.FinishGamePlay();

		// 課題の通知イベントのフックを解除
		MissionManager.ClearMissionEvent -= this.ClearMission;
	}

	#endregion

	#region UPDATE

	/// <summary>
	/// 課題通知
	/// </summary>
	private void LateUpdate()
	{
		// While the shooter is active, nothing is shown and the wait does not count down; queued
		// ids wait until it is disabled.
		if (GameShooter.Instance.enabled == true)
		{
			return;
		}

		// 課題通知のアニメーション
		if (this.notifyVisible == true)
		{
			// 通知中
			if (GameObstacleManager.Instance == null
				||	GameObstacleManager.Instance.IsCutin == false)
			{
				// The wait only counts down when there is no obstacle manager or no cut-in is
				// running, so a cut-in extends how long the notice stays up.
				this.notifyTime -= Time.deltaTime;
				// Both conditions are required: with a 0.5 s wait and a 1 s in animation, the out
				// animation starts after about 1 s.
				if (this.nortificationAnimation.isPlaying == false
					&&	this.notifyTime <= 0.0f)
				{
					this.nortificationAnimation.Play(this.nortificationAnimationOutName);
					this.notifyVisible = false;
				}
			}
		}
		else if (this.notifyList.Count > 0
			&& this.nortificationAnimation.isPlaying == false)
		{
			// 課題を通知
			LinkedListNode<string> firstNode = this.notifyList.First;
			// The contents indexer is keyed by the queued mission id string.
			Mission.ContentData missionData = Mission.Instance.contents[firstNode.Value];
			this.nortificationLabel.text = missionData.body;
			this.nortificationAnimation.Play(this.nortificationAnimationInName);
			this.notifyVisible = true;
			this.notifyTime = this.nortificationAnimationWait;

			// 課題通知キューから削除
			this.notifyList.RemoveFirst();
		}
	}

	#endregion

	#region EVENT

	/// <summary>
	/// 課題を達成したときに通知
	/// </summary>
	/// <param name="missionId"></param>
	private void ClearMission(string missionId)
	{
		// 課題通知キューに追加
		this.notifyList.AddLast(missionId);
	}

	#endregion

}
