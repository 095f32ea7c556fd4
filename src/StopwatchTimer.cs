using UnityEngine;

/// <summary>
/// カウントアップ・カウントダウンをするタイマーを制御するコンポーネントです。
/// </summary>
[AddComponentMenu("FU2/Controller/Stopwatch Timer")]
public class StopwatchTimer : FU2Behaviour {

	/// <summary>
	/// 計測の方法
	/// </summary>
	public enum MeasureType {
		/// <summary>
		/// カウントアップ
		/// </summary>
		[DisplayName("カウントアップ")]
		CountUp,
		/// <summary>
		/// カウントダウン
		/// </summary>
		[DisplayName("カウントダウン")]
		CountDown,
	}

	/// <summary>
	/// イベント呼び出し情報
	/// </summary>
	[System.Serializable]
	public class EventReceiver {
		[HashListKey(true)]
		[DisplayName("呼び出す時間(秒)")]
		public int callSecond;
		[DisplayName("対象のオブジェクト")]
		[DisallowNullOrEmpty]
		public KeyEventInvoker target;
		[DisallowNullOrEmpty]
		[Tooltip("KeyEventInvokerに設定した管理名を指定します。")]
		[DisplayName("イベントの管理名")]
		public string eventKey = string.Empty;

		/// <summary>
		/// The hash is the call second, so each second holds at most one event.
		/// </summary>
		public override int GetHashCode() {
			return callSecond;
		}
	}

	/// <summary>
	/// 呼び出すイベント受け取り情報のリスト
	/// </summary>
	[System.Serializable]
	public class EventReceiverList : HashList<EventReceiver> {}

	[Tooltip("チェックがついていない場合は別のシーンやアプリが非アクティブのときに時間が経過しません。")]
	[SerializeField]
	[DisplayName("リアルタイムで管理する")]
	bool isRealTime = false;
	[SerializeField]
	[DisplayName("測定方法")]
	MeasureType measureType;
	[DisplayName("開始時間(秒)")]
	[SerializeField]
	float startTime;
	float resetTime = 0;
	float startRealTime = 0;
	float elapsedTime = 0;
	int nowSecond = 0;
	[SerializeField]
	[DisplayName("アクティブ時にリセットする")]
	bool isResetInActive = true;

	[DisplayName("整数型のFreeValue名")]
	[DrawStringList(typeof(FreeValueDefine), "GetIntNames", " ")]
	[SerializeField]
	string paramKey = string.Empty;
	[DisplayName("イベント一覧")]
	[SerializeField]
	EventReceiverList eventReceiver = new EventReceiverList();

	/// <summary>
	/// 経過時間です。
	/// </summary>
	public float ElapsedTime { get { return elapsedTime; } }

	/// <summary>
	/// 現在の時刻の秒を返します。
	/// </summary>
	public int NowSecond { get { return nowSecond; } }

	/// <summary>
	/// 起動処理です。
	/// </summary>
	protected override void OnAwake() {
		resetTime = startTime;
		Reset();
	}

	/// <summary>
	/// 更新処理です。
	/// </summary>
	void Update() {
		// 経過時間の計算
		if (isRealTime) {
			// Real time keeps counting while the app or scene is inactive; the deltaTime branch
			// does not.
			elapsedTime = Time.realtimeSinceStartup - startRealTime;
		} else {
			elapsedTime += Time.deltaTime;
		}

		// 秒数の計算
		int oldNowSecond = nowSecond;
		switch (measureType) {
		case MeasureType.CountUp:
			// Counting up rounds down and counting down rounds up, so a 10-second countdown shows
			// 10 until a full second has passed.
			nowSecond = Mathf.FloorToInt(resetTime + elapsedTime);
			break;
		case MeasureType.CountDown:
			nowSecond = Mathf.CeilToInt(resetTime - elapsedTime);
			break;
		}

		// 数値が設定されていて変化していた場合にセットする
		if (oldNowSecond != nowSecond) {
			// A single space or an empty name means no key is chosen.
			if (paramKey != " " && paramKey != string.Empty) {
				FreeValue.Set(paramKey, nowSecond);
			}

			// イベントが呼び出されるタイミングならイベントを呼び出す
			if (eventReceiver.Contains(nowSecond)) {
				EventReceiver receiver = eventReceiver[nowSecond];
				receiver.target.EventInvoke(receiver.eventKey);
			}
		}
	}

	/// <summary>
	/// isAwaked stops this from resetting before OnAwake has set resetTime.
	/// </summary>
	void OnEnable() {
		// 自動リセットがONになっている場合は、処理を再開したときにリセットする
		if (isAwaked && isResetInActive) {
			Reset();
		}
	}

	public void Setup(bool isResetInActive, bool isRealTime, MeasureType measureType) {
		this.isResetInActive = isResetInActive;
		this.isRealTime = isRealTime;
		this.measureType = measureType;
	}

	/// <summary>
	/// カウントを最初に戻す
	/// </summary>
	public void Reset() {
		Reset(resetTime);
	}

	/// <summary>
	/// カウントを指定場所に戻す
	/// </summary>
	/// <param name="startTime">開始時刻</param>
	public void Reset(float startTime) {
		elapsedTime = 0;
		resetTime = startTime;

		// 秒数の計算 (rounded down when counting up and up when counting down, as in Update)
		nowSecond = (measureType == MeasureType.CountDown) ? Mathf.CeilToInt(resetTime) : Mathf.FloorToInt(resetTime);

		// 経過時間の計算
		startRealTime = Time.realtimeSinceStartup;

		// 数値が設定されていた場合はセットする
		if (paramKey != " " && paramKey != string.Empty) {
			FreeValue.Set(paramKey, nowSecond);
		}
	}
}
