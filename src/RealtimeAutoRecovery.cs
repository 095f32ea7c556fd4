/*
 * Raises an integer FreeValue over real time: each full recovery period adds the recovery amount,
 * with the result capped at the maximum. oldRealtimeSinceStartup marks the start of the running
 * period and isPlaying says whether recovery is active. StartRecovery sets both unless the value
 * is already full, and LateUpdate stops recovery when the cap is reached. A change listener on the
 * current key restarts a stopped recovery, and SetRestTime can write the remaining seconds to
 * another FreeValue. Initialize adds the time that passed while away and keeps the leftover part
 * of a period.
 */
using UnityEngine;
using System;

/// <summary>
/// リアルタイムで自然回復する処理を扱うコンポーネントです。
/// </summary>
public class RealtimeAutoRecovery : FU2Behaviour {

	/// <summary>
	/// 回復するまでの時間の出力方式
	/// </summary>
	public enum RestTimeType {
		/// <summary>
		/// 使用しない
		/// </summary>
		[DisplayName("使用しない")]
		None,
		/// <summary>
		/// 次に回復するまでの時間
		/// </summary>
		[DisplayName("次に回復するまでの時間")]
		Next,
		/// <summary>
		/// 全回復するまでの時間
		/// </summary>
		[DisplayName("全回復するまでの時間")]
		Total,
	}

	[SerializeField]
	[DisplayName("残り秒数の出力")]
	RestTimeType restTimeType;
	float oldRealtimeSinceStartup;
	bool isPlaying;

	/// <summary>
	/// 回復値の情報が格納されているFreeValueのKeyです。
	/// </summary>
	[DrawStringList(typeof(FreeValueDefine), "GetIntNames")]
	[SerializeField]
	[DisplayName("回復項目の現在値")]
	[Tooltip("最初からFreeValueに入っていた値が初期値になります。回復するたびにFreeValueを更新します。")]
	string currentKey = string.Empty;
	/// <summary>
	/// 回復値の情報が格納されているFreeValueのKeyです。
	/// </summary>
	[SerializeField]
	[DisplayName("回復項目の最大値")]
	IntFreeValue maxKey = new IntFreeValue(100);
	/// <summary>
	/// 回復時間の情報が格納されているFreeValueのKeyです。
	/// </summary>
	[SerializeField]
	[DisplayName("回復するまでの秒数")]
	IntFreeValue recoveryTimeKey = new IntFreeValue(60);
	/// <summary>
	/// 回復量の情報が格納されているFreeValueのKeyです。
	/// </summary>
	[SerializeField]
	[DisplayName("回復する量")]
	IntFreeValue recoveryCount = new IntFreeValue(1);
	/// <summary>
	/// 残り回復時間の情報が格納されているFreeValueのKeyです。
	/// </summary>
	[SerializeField]
	[ShowIfProperty("restTimeType", RestTimeType.Next, RestTimeType.Total)]
	[DrawStringList(typeof(FreeValueDefine), "GetIntNames")]
	[DisplayName("回復するまでの残り秒数")]
	string restTimeKey = string.Empty;

	/// <summary>
	/// 初期化処理を行います。
	/// </summary>
	/// <param name="recoverDeltaTime">現在までの経過時間</param>
	/// <param name="savedCurrentValue">保存されている初期値</param>
	/// <param name="maxValue">最大値</param>
	public void Initialize(float recoverDeltaTime, int savedCurrentValue, int maxValue) {
		// スットックを回復する
		float recoveryTime = recoveryTimeKey.Value;
		// Whole recovery periods since the save are added to the stock, recoveryCount for each, as
		// in LateUpdate: 130 seconds at 60 seconds each adds 2 * recoveryCount.
		int stock = savedCurrentValue + (int)(recoverDeltaTime / recoveryTime) * recoveryCount.Value;
		// The same maxValue is stored next, so the following StartRecovery compares against the
		// maximum that capped the stock.
		FreeValue.Set(currentKey, Mathf.Min(stock, maxValue));
		// 最大値をとってくる
		maxKey.Value = maxValue;
		// ストックに応じて回復再開する時間を調整する
		StartRecovery(Time.realtimeSinceStartup - recoverDeltaTime % recoveryTime);
		// 残り時間のセット
		SetRestTime();
	}

	/// <summary>
	/// 起動処理を行います。
	/// </summary>
	protected override void OnAwake() {
		// 再回復をリスナーに設定
		FreeValue.AddChanged(currentKey, OnFreeValueChanged);
		// 回復開始
		StartRecovery(Time.realtimeSinceStartup);
		// 残り時間のセット
		SetRestTime();
	}

	/// <summary>
	/// Removes the listener that was added on awake.
	/// </summary>
	void OnDestroy() {
		FreeValue.RemoveChanged(currentKey, OnFreeValueChanged);
	}

	void LateUpdate() {
		// Until the current key exists in FreeValue, nothing is recovered and the rest time is not
		// written. The period start stays where it is, so elapsed time keeps adding up.
		if (isPlaying && IsPlayable) {
			int max = maxKey.Value;
			if (FreeValue.Get<int>(currentKey) < max) {
				float recoveryTime = recoveryTimeKey.Value;
				float deltaTime = Time.realtimeSinceStartup - oldRealtimeSinceStartup;
				// deltaをオーバーフローした分は計算しない
				int addCount = (int)(deltaTime / recoveryTime);
				if (addCount >= 1) {
					int currentValue = FreeValue.Get<int>(currentKey) + addCount * recoveryCount.Value;
					FreeValue.Set(currentKey, Mathf.Min(currentValue, max));
					// 回復のために使用した時間分開始位置をずらす
					oldRealtimeSinceStartup = Time.realtimeSinceStartup - deltaTime % recoveryTime;

					// 上限だったら止める
					if (FreeValue.Get<int>(currentKey) == max) {
						isPlaying = false;
					}
				}
			} else {
				// The value is at or above the maximum, so recovery stops until OnFreeValueChanged
				// starts it again.
				isPlaying = false;
			}

			// 残り時間のセット
			SetRestTime();
		}
	}

	/// <summary>
	/// 次に回復するまでの時間をFreeValueに反映させる
	/// </summary>
	void SetRestTime() {

		int max = maxKey.Value;
		int current = FreeValue.Get<int>(currentKey);
		float recoveryTime = recoveryTimeKey.Value;

		if (restTimeType != RestTimeType.None) {
			// 残り時間を算出する
			float restTime = 0;

			// At full value the rest time stays 0.
			if (max != current) {
				if (restTimeType == RestTimeType.Next) {
					// 次に回復するまで
					restTime = recoveryTime - (Time.realtimeSinceStartup - oldRealtimeSinceStartup);
				} else if (restTimeType == RestTimeType.Total) {
					// 全回復するまで
					int recoveryNum = Mathf.CeilToInt((max - current) / (float)recoveryCount.Value);
					// Example: max 100, current 95 and an amount of 2 give ceil(5/2) = 3 periods.
					// At 60 seconds each and 20 seconds into the current one, that is 3*60-20 =
					// 160 seconds.
					restTime = recoveryNum * recoveryTime - (Time.realtimeSinceStartup - oldRealtimeSinceStartup);
				}
			}

			// FreeValueに反映
			FreeValue.Set(restTimeKey, Mathf.CeilToInt(restTime));
		}
	}

	/// <summary>
	/// FreeValueが変化した際の処理です。
	/// </summary>
	void OnFreeValueChanged() {
		// Only a stopped recovery is started again; while it is running, a change keeps the
		// progress of the current period.
		if (!isPlaying) {
			StartRecovery(Time.realtimeSinceStartup);
		}
	}

	void StartRecovery(float startTime) {
		// At the maximum, neither the start time nor isPlaying is touched here.
		if (FreeValue.Get<int>(currentKey) == maxKey.Value) {
			return; 
		}

		oldRealtimeSinceStartup = startTime;
		isPlaying = true;
	}

	bool IsPlayable {
		get {
			return FreeValue.Contains(currentKey);
		}
	}
}
