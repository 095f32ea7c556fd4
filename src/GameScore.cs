/*
 * Keeps the run's score in FreeValue under "Score" and "TotalScore". AddScore applies the combo
 * multiplier to positive combo scores, clamps the result between 0 and maxScore, stores it and
 * spawns a popup. UpdateTotalScore combines Score with "Distance" using the two factors. Both
 * methods read settings through the static me instance.
 */
using UnityEngine;


public class GameScore : FU2Behaviour<GameScore>
{
	#region FIELD

	//-- parameter --

	/// <summary>
	/// 最大値
	/// </summary>
	[BeginGroup("パラメータ")]
	[DisplayName("最大値")]
	[SerializeField]
	private int maxScore = 0;

	/// <summary>
	/// 飛行距離の係数
	/// </summary>
	[DisplayName("飛距離の係数")]
	[SerializeField]
	private float distanceFactor = 1.0f;

	/// <summary>
	/// スコアの係数
	/// </summary>
	[DisplayName("スコアの係数")]
	[SerializeField]
	private float scoreFactor = 10.0f;

	/// <summary>
	/// コンボ数の係数
	/// </summary>
	[DisplayName("コンボ数の係数")]
	[DisplayNameElement("%d コンボ目", true)]
	[SerializeField]
	private float[] comboFactor = new float[0];

	/// <summary>
	/// ポップアップのプレハブ
	/// </summary>
	[BeginGroup("外部参照")]
	[DisplayName("ポップアップのプレハブ")]
	[SerializeField]
	private GameObject prefabPopup = null;
	#endregion

	#region INITIALIZE

	/// <summary>
	/// 開始
	/// </summary>
	protected override void OnResume()
	{
		FreeValue.Set<int>("Score", 0);
		FreeValue.Set<int>("TotalScore", 0);
	}

	#endregion

	#region PUBLIC

	/// <summary>
	/// スコア加算
	/// </summary>
	/// <param name="score"></param>
	/// <param name="combo"></param>
	public static void AddScore(int score, bool combo, Vector3 position)
	{
		// ゼロなら終了
		if (score == 0)
		{
			// A zero score returns before any popup is created.
			return;
		}

		// ポップアップ
		int popupScore = score;
		string popupOption = null;

		// コンボ加算
		if (combo == true && score > 0)
		{
			// 最初はコンボ数 1
			int comboIndex = FreeValue.Get<int>("ComboCount") - 1;

			// コンボ数が係数以上の場合は最大値
			if (comboIndex >= GameScore.me.comboFactor.Length)
			{
				comboIndex = GameScore.me.comboFactor.Length - 1;
			}

			// A factor of 1 adds no label. For example, 35 at factor 1.5 stores 52, while the
			// popup shows 35 with "x1.5".
			if (comboIndex >= 0 && GameScore.me.comboFactor[comboIndex] != 1.0f)
			{
				popupOption = "x" + GameScore.me.comboFactor[comboIndex].ToString();
				score = Mathf.FloorToInt(score * GameScore.me.comboFactor[comboIndex]);
			}
		}
		score = FreeValue.Get<int>("Score") + score;

		// マイナススコアを制限
		if (score < 0)
		{
			score = 0;
		}

		// MAX スコアの制限
		if (GameScore.me.maxScore > 0 && score > GameScore.me.maxScore)
		{
			score = GameScore.me.maxScore;
		}

		// セット
		FreeValue.Set<int>("Score", score);

		// ポップアップ
		GameObject popupObject = ObjectManager.Instantiate(GameScore.me.prefabPopup, position, null, true);
		GameScoreObject popup = popupObject.GetComponent<GameScoreObject>();
		popup.Setup(popupScore, popupOption);
	}

	/// <summary>
	/// 総合スコアの計算
	/// </summary>
	public static void UpdateTotalScore()
	{
		int score = FreeValue.Get<int>("Score");
		int distance = FreeValue.Get<int>("Distance");
		// A score of 120 at factor 10 plus a distance of 345 at factor 1 gives 1545.
		int totalScore = Mathf.FloorToInt(score * GameScore.me.scoreFactor + distance * GameScore.me.distanceFactor);

		FreeValue.Set<int>("TotalScore", totalScore);
	}

	#endregion

}
