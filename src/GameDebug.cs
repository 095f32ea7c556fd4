using UnityEngine;

/// <summary>
/// デバッグ表示の管理.
/// </summary>
public class GameDebug : FU2Behaviour<GameDebug>
{
	//--------------------------------------------------
	// 定義
	//--------------------------------------------------
	//

	/// <summary>
	/// 可視化対象の定義.
	/// </summary>
	public enum ColliderVisible
	{
		/// <summary>
		/// Order matches the show and color fields below.
		/// </summary>
		Bullet, Absorb, Item, Obstacle,
	}


	//--------------------------------------------------
	// 公開フィールド
	//--------------------------------------------------
	//

	/// <summary>
	/// しんちゃんの当たり判定を可視化.
	/// </summary>
	[BeginGroup("表示 (リアルタイムで反映されます)"), DisplayName("しんちゃんの当たり範囲")]
	public bool bulletShow;

	/// <summary>
	/// アイテムの吸い込み判定を可視化.
	/// </summary>
	[DisplayName("アイテム吸収範囲")]
	public bool absorbShow;

	/// <summary>
	/// アイテムの当たり判定を可視化.
	/// </summary>
	[DisplayName("アイテムの当たり範囲")]
	public bool itemShow;

	/// <summary>
	/// 障害物の当たり判定を可視化.
	/// </summary>
	[DisplayName("障害物の当たり範囲")]
	public bool obstacleShow;

	/// <summary>
	/// Y軸の補助線を可視化.
	/// </summary>
	[DisplayName("Y軸ライン")]
	public bool lineShow;

	/// <summary>
	///当たり判定の色 (Bullet)
	/// </summary>
	[DisplayName("しんちゃんの当たり範囲"), BeginGroup("範囲の色")]
	public Color bulletColor = Color.white;

	/// <summary>
	/// 当たり判定の色 (Absorb)
	/// </summary>
	[DisplayName("アイテム吸収範囲")]
	public Color absorbColor = Color.white;

	/// <summary>
	/// 当たり判定の色 (Item)
	/// </summary>
	[DisplayName("アイテムの当たり範囲")]
	public Color itemColor = Color.white;

	/// <summary>
	/// 当たり判定の色 (Obstacle)
	/// </summary>
	[DisplayName("障害物の当たり範囲")]
	public Color obstacleColor = Color.white;



	//--------------------------------------------------
	// 公開メソッド
	//--------------------------------------------------
	//

	/// <summary>
	/// 対象のオブジェクトの当たり判定を可視化する. 現在は何も作成しない.
	/// </summary>
	/// <param name="target">対象のオブジェクト.</param>
	/// <param name="type">可視化する対象.</param>
	/// <returns>常にnull.</returns>
	public GameObject CreateColliderPrimitive(GameObject target, ColliderVisible type)
	{
		// Callers must accept null; no primitive is made.
		return null;
	}
}
