/*
 * Describes one obstacle type: its effect kind, group, lock state, how its shot behaves, score,
 * linked prefabs and images, and per-level tuning. GetParamater picks the tuning entry for the
 * current level, using ServerData.level for friend obstacles and ServerData.everyoneLevel for the
 * rest, and returns null for bonus-area obstacles, whose level list the inspector hides.
 */
using UnityEngine;

public class ObstacleAsset : FU2ScriptableObject {
	// 効果タイプ
	[DisplayName("効果の種類"), BeginGroup("パラメータ")]
	public EffectType		effectType;
	/// <summary>
	/// Friend hides the group and navi image fields in the inspector; the other kinds show them.
	/// </summary>
	public enum EffectType : int {
		// プラス
		[DisplayName("プラス効果 (ナビが青)")]
		Plus,
		// マイナス
		[DisplayName("マイナス効果 (ナビが赤)")]
		Minus,
		// フレンド
		[DisplayName("フレンド障害物")]
		Friend,
		// レア
		[DisplayName("レア障害物 (ナビが黄)")]
		Rare,
	};
	
	// グループ
	[DisplayName("グループ")]
	[ShowNotIfProperty("effectType", EffectType.Friend)]	//!< フレンド障害物以外に存在
	[DrawStringList(typeof(IngameGroupDefine), "GetObstacleGroup")]
	public int				group;

	// ロック状態
	[DisplayName("初期のロック状態")]
	[Tooltip("ONの場合は課題等の報酬で開放されなければ出現しません。")]
	public bool				useLock;
	
	// 行動タイプ
	[DisplayName("弾の操作方法")]
	public ActionType		actionType;
	/// <summary>
	/// Chooses which Paramater fields the inspector shows: the accel types expose the speed change
	/// rate, BoostShoot a flight distance, CoinShoot coin cost and coin rate, and Bonus hides the
	/// level list.
	/// </summary>
	public enum ActionType : int {
		[DisplayName("強制停止")]
		Stop,
		[DisplayName("同じ方向で固定発射")]
		StraightShoot,
		[DisplayName("違う方向で固定発射")]
		RotateShoot,
		[DisplayName("同じ方向で速度変化")]
		StraightAccel,
		[DisplayName("違う方向で速度変化")]
		RotateAccel,
		[DisplayName("無敵で直進する発射")]
		BoostShoot,
		
		[DisplayName("コインを消費する発射")]
		CoinShoot,
		
		[DisplayName("ボーナスエリアに突入")]
		Bonus,
	}

	[DisplayName("スコアの基礎ポイント")]
	public int				score;

	[BeginGroup("外部参照")]
	[DisplayName("アニメーションのプレハブ")]
	public GameObject		gameObstacleObject;
	[DisplayName("接触したときのサウンドID")]
	public int				hitSoundId = 0;

	[DisplayName("カットイン演出")]
	[Tooltip("カットインが表示される場合のみプレハブを設定してください。")]
	public GameObject		cutinPrefab;
	
	[DisplayName("全身画像")]
	[DisallowNullOrEmpty]
	public Texture2D		iconLarge;
	[DisplayName("ナビ画像")]
	[DisallowNullOrEmpty]
	[ShowNotIfProperty("effectType", EffectType.Friend)]
	public Texture2D		iconNavi;

	[BeginGroup("基本情報")]
	[DisplayName("ID")]
	public string			id = string.Empty;
	[DisplayName("名前")]
	public string			displayName = string.Empty;
	[DisplayName("説明文"), StringMultiline(0)]
	public string			description = string.Empty;
	[DisplayName("ズーム演出の使用")]
	public bool				useZoom = true;

	[DisplayName("カテゴリ"), DrawStringList(typeof(IngameGroupDefine), "GetObstacleCategory")]
	public int[]			category = new int[0];

	/// <summary>
	/// GetParamater reads entry i for level i + 1.
	/// </summary>
	[DisplayName("レベル毎の情報"), ShowNotIfProperty("actionType", ActionType.Bonus)]
	[DisplayNameElement("Lv.%d", true)]
	public Paramater[]		paramater = new Paramater[0];

	/// <summary>
	/// レベル毎の情報
	/// </summary>
	[System.Serializable]
	public class Paramater {
		// 角度
		[FloatClamp(0, 180)]
		[DisplayName("角度")]
		// 全行動
		[ShowIfProperty("../../actionType", ObstacleAsset.ActionType.Stop,
		                ObstacleAsset.ActionType.RotateShoot, ObstacleAsset.ActionType.RotateAccel,
		                ObstacleAsset.ActionType.BoostShoot, ObstacleAsset.ActionType.CoinShoot)]
		public float				angle = 45;

		// 速度
		[DisplayName("速度")]
		[ShowIfProperty("../../actionType", ObstacleAsset.ActionType.Stop,
		                ObstacleAsset.ActionType.StraightShoot, ObstacleAsset.ActionType.RotateShoot,
		                ObstacleAsset.ActionType.BoostShoot, ObstacleAsset.ActionType.CoinShoot)]
		public float				speed = 20;

		// 速度変化率
		[DisplayName("速度変化率")]
		[ShowIfProperty("../../actionType", ObstacleAsset.ActionType.StraightAccel,
		                ObstacleAsset.ActionType.RotateAccel)]
		public float				rate = 1;

		// 飛距離
		[DisplayName("飛距離")]
		// 無敵の突進
		[ShowIfProperty("../../actionType", ObstacleAsset.ActionType.BoostShoot)]
		public float				distance = 30f;

		// コインの消費量
		[DisplayName("コインの消費量 (%)")]
		[ShowIfProperty("../../actionType", ObstacleAsset.ActionType.CoinShoot)]
		public float				coinCost = 50f;

		// コインの消費1でパワーアップする力
		[DisplayName("コインの速度変化率 (+%)")]
		[Tooltip("コイン1枚の消費で上昇する速度変化率です。")]
		[ShowIfProperty("../../actionType", ObstacleAsset.ActionType.CoinShoot)]
		public float				coinRate = 1f;
	};

	/// <summary>
	/// レベル毎の情報を取得する
	/// </summary>
	public Paramater GetParamater() {
		if (this.actionType != ActionType.Bonus) {
			var level = 0;

			// Friend obstacles follow the player's own level, all others the shared level; both
			// are 1-based, hence the minus one.
			if (this.effectType == EffectType.Friend) {
				level = ServerData.level - 1;
			} else {
				level = ServerData.everyoneLevel - 1;
			}
			
			// Clamped at both ends, so a level of 0 or below reads Lv.1; an empty array gives the
			// default parameters.
			if (level >= this.paramater.Length) {
				// With three entries, level 5 gives index 4, lowered to 2 (Lv.3); level 0 gives
				// -1, raised to 0 below.
				level = this.paramater.Length - 1;
			}
			if (level < 0) {
				level = 0;
			}
			
			// The comparison fails only for an empty array, where level has become 0.
			return level < this.paramater.Length ? this.paramater[level] : new Paramater();
		}

		// Bonus obstacles have no level data, so callers get null and must check for it.
		return null;
	}
}
