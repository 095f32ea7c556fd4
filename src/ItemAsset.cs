/*
 * Stores the editable data for one pickup item: its id and name, whether it counts as a plus or
 * minus effect, its group, score, gauge recovery, run and money gains, an optional timed special
 * effect, and the prefab, effect and sound used when it is picked up.
 */
using UnityEngine;

public class ItemAsset : FU2ScriptableObject {
	[DisplayName("ID"), BeginGroup("基本情報")]
	public string			id = string.Empty;
	[DisplayName("名前")]
	public string			displayName = string.Empty;

	[DisplayName("効果タイプ"), DrawBoolList("プラス効果", "マイナス効果")]	//!< プラス/マイナスアイテムを判別する
	public bool				plusEffect = true;

	[DisplayName("グループ"), BeginGroup("パラメータ"), DrawStringList(typeof(IngameGroupDefine), "GetItemGroup")]
	public int				group;

	[DisplayName("スコアの基礎ポイント")]
	public int				score;
	/// <summary>
	/// Recovery as a share, clamped to the range -100 to 100, kept apart from the fixed recovery
	/// value below.
	/// </summary>
	[DisplayName("アクションゲージの回復割合"), FloatClamp(-100f, 100f)]
	public float			actionRecovery;
	[DisplayName("アクションゲージの回復値")]
	public int				actionRecoveryFix;
	[DisplayName("水着写真集の加算量")]
	public int				addRun;
	[DisplayName("ゲーム内マネーの加算量")]
	public int				addMoney;
	[DisplayName("効果の種類")]
	public EffectType		effectType;
	/// <summary>
	/// The duration is hidden in the inspector while effectType is None.
	/// </summary>
	[DisplayName("効果時間"), ShowNotIfProperty("effectType", EffectType.None)]
	public float			effectTime;
		
	[BeginGroup("外部参照"), DisplayName("アニメーションのプレハブ")]
	public GameObject		gameItemObject = null;
	[DisplayName("取得したときのエフェクトID")]
	public int				getEffectId = 0;
	[DisplayName("取得したときのサウンドID")]
	public int				getSoundId = 0;

	public enum EffectType : int {
		[DisplayName("なし")]
		None,
		[DisplayName("巨大化")]
		Giant,
		[DisplayName("一直線に進行")]
		Rocket,
		[DisplayName("アクションゲージ無限")]
		ActionInfinity,
	}
}
