using UnityEngine;

/// <summary>
/// 強化アイテムの情報のアセット.
/// </summary>
public class AccessoryAsset : FU2ScriptableObject
{
	//-------------------------------------------------------
	// 基本情報
	//-------------------------------------------------------
	/// <summary>
	/// ID.
	/// </summary>
	[DisplayName("ID")]
	[BeginGroup("基本情報")]
	public string id = string.Empty;

	/// <summary>
	/// 名前.
	/// </summary>
	[DisplayName("名前")]
	public string displayName = string.Empty;
	
	/// <summary>
	/// 効果.
	/// </summary>
	[DisplayName("効果")]
	[StringMultiline(0)]
	public string disctiption = string.Empty;

	/// <summary>
	/// アクションゲージの増加率
	/// </summary>
	[DisplayName("アクションゲージの増加率")]
	public float actionGauge = 1;

	/// <summary>
	/// アイテム出現の増加率
	/// </summary>
	[DisplayName("アイテム出現の増加率")]
	public float itemEncount = 1;

	/// <summary>
	/// アイテムの吸引範囲
	/// </summary>
	[DisplayName("アイテムの吸引範囲")]
	public float absorbScale = 1;

	//-------------------------------------------------------
	// 価格
	//-------------------------------------------------------
	/// <summary>
	/// 価格(コイン)
	/// </summary>
	[DisplayName("価格 (コイン)")]
	public int coin = 0;

	//-------------------------------------------------------
	// パラメータ
	//-------------------------------------------------------
	/// <summary>
	/// 強制停止の回避回数
	/// </summary>
	[DisplayName("強制停止の回避回数")]
	[BeginGroup("パラメータ")]
	public int avoidCount = 0;

	/// <summary>
	/// アイテムの吸引加速度
	/// </summary>
	[DisplayName("アイテムの吸引加速度")]
	public float absorbSpeed = 0.0f;

	/// <summary>
	/// アイテムの吸引限界数
	/// </summary>
	[DisplayName("アイテムの吸引限界数")]
	public int absorbCount = 0;

	//-------------------------------------------------------
	// リンクオブジェクト
	//-------------------------------------------------------
	/// <summary>
	/// アイコン画像
	/// </summary>
	[DisplayName("アイコン画像")]
	[BeginGroup("外部参照")]
	public Texture2D image;
}
