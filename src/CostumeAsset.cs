/*
 * Describes one costume: its prefabs and images, a mask of which game parameters it adjusts, and a
 * per-level table of those adjustments. CurrentParamater and CorrectParamater both read the
 * costume's current level from ServerData.costumeLevel by id, treat it as 1-based, and index the
 * level table with it. CorrectParamater scales a caller's base value by the percentage stored for
 * that level, but only for parameters whose flag is set in useParamater.
 */
using System;
using UnityEngine;

/// <summary>
/// コスチュームの情報のアセットだよ.
/// </summary>
public class CostumeAsset : FU2ScriptableObject
{
	/// <summary>
	/// Each member is a distinct bit, so several can be OR-ed together into the useParamater mask;
	/// CorrectParamater expects a single member.
	/// </summary>
	public enum UseParameter
	{
		[DisplayName("発射速度")]
		ShootSpeed			= 0x0001,
		[DisplayName("最大速度")]
		MaxSpeed			= 0x0002,
		[DisplayName("重力加速度")]
		Gravity				= 0x0004,
		[DisplayName("空気抵抗")]
		AirDrag				= 0x0008,
		[DisplayName("アクションゲージの最大値")]
		MaxAction			= 0x0010,
		[DisplayName("アクションゲージの回復速度")]
		ActionRecovery		= 0x0020,
		[DisplayName("アクションの消費量")]
		ActionCost			= 0x0040,
		[DisplayName("アクションの加速度")]
		ActionSpeed			= 0x0080,
		[DisplayName("アクションの浮き速度")]
		ActionFloating		= 0x0100,
		[DisplayName("障害物のバウンド速度")]
		ObstacleSpeed		= 0x0200,
		[DisplayName("しゅっしゅぽっぽの移動距離")]
		RunDistance			= 0x0400,
		[DisplayName("アイテムの吸引範囲")]
		AbsorbSize			= 0x0800,
		[DisplayName("コインの獲得量")]
		GainCoin			= 0x1000,
		[DisplayName("お助けアイテムの効果時間")]
		AbilityTime			= 0x2000,
		[DisplayName("パワーゲージの最大値")]
		MaxPower			= 0x4000,
	}

	/// <summary>
	/// 各パラメータ.
	/// </summary>
	[Serializable]
	public class Parameter
	{
		/// <summary>
		/// Of the fields in this class, cost is the only one not tied to a flag, and
		/// CorrectParamater never reads it.
		/// </summary>
		[DisplayName("購入/強化費用")]
		public int		cost = 0;

		[DisplayName("発射速度")]
		[ShowIfProperty("../../useParamater", UseParameter.ShootSpeed)]
		public float	shootSpeed = 0.0f;

		[DisplayName("最大速度")]
		[ShowIfProperty("../../useParamater", UseParameter.MaxSpeed)]
		public float	maxSpeed = 0.0f;

		[DisplayName("重力加速度")]
		[ShowIfProperty("../../useParamater", UseParameter.Gravity)]
		public float	gravity = 0.0f;

		[DisplayName("空気抵抗")]
		[ShowIfProperty("../../useParamater", UseParameter.AirDrag)]
		public float	airDrag = 0.0f;

		[DisplayName("アクションゲージの最大値")]
		[ShowIfProperty("../../useParamater", UseParameter.MaxAction)]
		public float	maxAction = 0.0f;

		[DisplayName("アクションゲージの回復速度")]
		[ShowIfProperty("../../useParamater", UseParameter.ActionRecovery)]
		public float	actionRecovery = 0.0f;

		[DisplayName("アクションの消費量")]
		[ShowIfProperty("../../useParamater", UseParameter.ActionCost)]
		public float	actionCost = 0.0f;

		[DisplayName("アクションの加速度")]
		[ShowIfProperty("../../useParamater", UseParameter.ActionSpeed)]
		public float	actionSpeed = 0.0f;

		[DisplayName("アクションの浮き速度")]
		[ShowIfProperty("../../useParamater", UseParameter.ActionFloating)]
		public float	actionFloating = 0.0f;

		[DisplayName("障害物のバウンド速度")]
		[ShowIfProperty("../../useParamater", UseParameter.ObstacleSpeed)]
		public float	obstacleSpeed = 0.0f;

		[DisplayName("しゅっしゅぽっぽの移動距離")]
		[ShowIfProperty("../../useParamater", UseParameter.RunDistance)]
		public float	runDistance = 0.0f;
		
		[DisplayName("アイテムの吸引範囲")]
		[ShowIfProperty("../../useParamater", UseParameter.AbsorbSize)]
		public float	absorbSize = 0.0f;

		/// <summary>
		/// absorbSpeed and absorbCount share the AbsorbSize flag with absorbSize, but
		/// CorrectParamater applies only absorbSize for that flag; the other two must be read from
		/// the level entry directly, e.g. via CurrentParamater.
		/// </summary>
		[DisplayName("アイテムの吸引加速度")]
		[ShowIfProperty("../../useParamater", UseParameter.AbsorbSize)]
		public float	absorbSpeed = 0.0f;

		[DisplayName("アイテムの吸引限界数")]
		[ShowIfProperty("../../useParamater", UseParameter.AbsorbSize)]
		public int		absorbCount = 0;

		[DisplayName("コインの獲得量")]
		[ShowIfProperty("../../useParamater", UseParameter.GainCoin)]
		public float	gainCoin = 0.0f;

		[DisplayName("お助けアイテムの効果時間")]
		[ShowIfProperty("../../useParamater", UseParameter.AbilityTime)]
		public float	abilityTime = 0.0f;
		
		[DisplayName("パワーゲージの最大値")]
		[ShowIfProperty("../../useParamater", UseParameter.MaxPower)]
		public float	maxPower = 0.0f;
	}
	//-------------------------------------------------------
	// 外部参照
	//-------------------------------------------------------
	/// <summary>
	/// コスチュームの弾のゲームオブジェクトだよ.
	/// </summary>
	[DisplayName("アニメーションのプレハブ")]
	[BeginGroup("外部参照")]
	[DisallowNullOrEmpty]
	public GameObject gameBulletObject;

	/// <summary>
	/// フレンド障害物のゲームオブジェクトだよ.
	/// </summary>
	[DisplayName("フレンド障害物のプレハブ")]
	[DisallowNullOrEmpty]
	public GameObject obstacleObject;

	/// <summary>
	/// コスチュームの小さい画像アセットだよ.
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("アイコン画像")]
	public Texture2D iconSmall;

	/// <summary>
	/// コスチュームの大きい画像アセットだよ
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("全身画像")]
	public Texture2D iconLarge;
	
	/// <summary>
	/// コスチュームのシルエット画像.
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("シルエット画像")]
	public Texture2D iconSilhouette;

	/// <summary>
	/// ナビコスチュームの画像.
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("ナビ画像")]
	public Texture2D iconNavi;

	//-------------------------------------------------------
	// 基本情報
	//-------------------------------------------------------
	/// <summary>
	/// コスチュームのIDだよ.
	/// </summary>
	[DisplayName("ID")]
	[BeginGroup("基本情報")]
	[DisallowNullOrEmpty]
	public string id = string.Empty;

	/// <summary>
	/// コスチュームの名前だよ.
	/// </summary>
	[DisplayName("名前")]
	public string displayName = string.Empty;
	
	/// <summary>
	/// コスチュームの効果だよ。
	/// </summary>
	[DisplayName("効果")]
	[StringMultiline(0)]
	public string disctiption = string.Empty;

	//-------------------------------------------------------
	// コスチュームパラメータ
	//-------------------------------------------------------
	/// <summary>
	/// 補正対象
	/// </summary>
	[DisplayName("使用する補正値")]
	[BeginGroup("パラメータ")]
	public UseParameter useParamater = EnumMask<UseParameter>.Nothing;

	/// <summary>
	/// レベル毎の補正値
	/// </summary>
	[DisplayName("レベル毎の情報")]
	[DisplayNameElement("Lv.%d", true)]
	[Tooltip("費用以外の数値は上昇するパーセント表記です。")]
	public Parameter[] paramater = new Parameter[] {};

	/// <summary>
	/// Returns the entry for the stored level: level 1 maps to paramater[0]; a stored level of 0,
	/// or one above paramater.Length, throws IndexOutOfRangeException.
	/// </summary>
	public Parameter CurrentParamater()
	{
		int level = ServerData.costumeLevel[id] - 1;
		return paramater[level];
	}

	/// <summary>
	/// Tests the type's bit against the useParamater mask through EnumMask.
	/// </summary>
	public bool IsUse(UseParameter type)
	{
		return EnumMask.Contains(useParamater, type);
	}

	/// <summary>
	/// Widens the int to float and returns the corrected value as a float, without rounding back to
	/// int.
	/// </summary>
	public float CorrectParamater(UseParameter type, int param)
	{
		return CorrectParamater(type, (float)param);
	}

	/// <summary>
	/// Parameters not in the mask come back unchanged before the level is read, so a costume that
	/// uses nothing needs no level entry.
	/// </summary>
	public float CorrectParamater(UseParameter type, float param)
	{
		if (!IsUse(type)) return param;

		// Same 1-based level lookup as CurrentParamater; level 1 reads paramater[0].
		int level = ServerData.costumeLevel[id] - 1;
		switch (type)
		{
			// Each case multiplies by 1 plus the stored percentage: base 10 with shootSpeed 20
			// gives 10 * 1.2 = 12, and a value of -50 would halve it.
			case UseParameter.ShootSpeed: 		return param * (1.0f + paramater[level].shootSpeed / 100.0f);
			case UseParameter.MaxSpeed: 		return param * (1.0f + paramater[level].maxSpeed / 100.0f);
			case UseParameter.Gravity: 			return param * (1.0f + paramater[level].gravity / 100.0f);
			case UseParameter.AirDrag: 			return param * (1.0f + paramater[level].airDrag / 100.0f);
			case UseParameter.MaxAction: 		return param * (1.0f + paramater[level].maxAction / 100.0f);
			case UseParameter.ActionRecovery: 	return param * (1.0f + paramater[level].actionRecovery / 100.0f);
			case UseParameter.ActionCost: 		return param * (1.0f + paramater[level].actionCost / 100.0f);
			case UseParameter.ActionSpeed: 		return param * (1.0f + paramater[level].actionSpeed / 100.0f);
			case UseParameter.ActionFloating: 	return param * (1.0f + paramater[level].actionFloating / 100.0f);
			case UseParameter.ObstacleSpeed: 	return param * (1.0f + paramater[level].obstacleSpeed / 100.0f);
			case UseParameter.RunDistance: 		return param * (1.0f + paramater[level].runDistance / 100.0f);
			case UseParameter.AbsorbSize: 		return param * (1.0f + paramater[level].absorbSize / 100.0f);
			case UseParameter.GainCoin: 		return param * (1.0f + paramater[level].gainCoin / 100.0f);
			case UseParameter.AbilityTime: 		return param * (1.0f + paramater[level].abilityTime / 100.0f);
			case UseParameter.MaxPower: 		return param * (1.0f + paramater[level].maxPower / 100.0f);
		}
		// Reached for any value with no case of its own, such as several flags combined, which
		// also returns the input unchanged.
		return param;
	}
}
