using System;
using UnityEngine;

/// <summary>
/// ボーナスアイテムの配置アセット.
/// </summary>
public class BonusPlacement : FU2ScriptableObject
{
	/// <summary>
	/// アイテム情報
	/// </summary>
	[Serializable]
	public class Item
	{
		/// <summary>
		/// アイテムID.
		/// </summary>
		[DisplayName("アイテムID")]
		[DisallowNullOrEmpty]
		public string id = string.Empty;
		
		/// <summary>
		/// 座標.
		/// </summary>
		[DisplayName("座標")]
		public Vector2 pos = Vector2.zero;
	}

	/// <summary>
	/// 配置情報配列.
	/// </summary>
	[Serializable]
	public class Area
	{
		/// <summary>
		/// Length of one pass of this group before its items repeat.
		/// </summary>
		[DisplayName("ループする距離")]
		public float distance;
		[DisplayName("アイテムの配置情報")]
		public Item[] item = new Item[] {};
	}

	/// <summary>
	/// ループパーツ情報.
	/// </summary>
	[Serializable]
	public class Parts
	{
		[DisplayName("グループ番号")]
		public int areaIndex;
		[DisplayName("繰り返し回数")]
		public int loopCount = 1;
	}

	/// <summary>
	/// ループ情報.
	/// </summary>
	[Serializable]
	public class AreaLoop
	{
		
		[DisplayName("使用する配置グループ")]
		public Parts[] parts = new Parts[] {};
	}

	/// <summary>
	/// 配置パーツ情報.
	/// </summary>
	[BeginGroup("パーツ")]
	[DisplayName("配置グループ")]
	public Area[] area = new Area[] {};

	/// <summary>
	/// ループ情報.
	/// </summary>
	[BeginGroup("エリア")]
	[DisplayName("各ボーナスの配置情報")]
	[Tooltip("レア障害物の強制ボーナスはElement0が使用されます。\nフィーバーボーナスはElement1以降がフィーバー回数によって使用されます。\nフィーバー回数が登録されているエリアの個数を上回った場合は最後のエリアが使用されます。")]
	public AreaLoop[] areaLoop = new AreaLoop[] {};
}
