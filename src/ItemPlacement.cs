using UnityEngine;

/// <summary>
/// アイテム配置情報
/// </summary>
/// <remarks>
/// 配置条件
/// ・区間 (distance で指定する)
/// ・区間の高さの情報 (height で指定する)
/// ・出現するアイテムの数 (count)
/// ・上記条件で使用するアイテムグループ (incidence で指定)
/// </remarks>
public class ItemPlacement : FU2ScriptableObject {
	/// <summary>
	/// 出現率管理
	/// </summary>
	[System.Serializable]
	public class Incidence {
		/// <summary>
		/// Must be a group index from IngameGroupDefine's item list, not an obstacle group.
		/// </summary>
		[DisplayName("グループ"), DrawStringList(typeof(IngameGroupDefine), "GetItemGroup")]
		public int					group;

		/// <summary>
		/// Relative weight against the other entries in the same incidence array.
		/// </summary>
		[DisplayName("出現率")]
		public int					probability;
	};

	/// <summary>
	/// 高度情報
	/// </summary>
	[System.Serializable]
	public class Height {
		/// <summary>
		/// 高度の分割割合(高度の間隔 = 高さの数値 / split)
		/// </summary>
		[DisplayName("高度の分割割合")]
		public int					split;

		/// <summary>
		/// 出現するアイテム数(基礎)
		/// </summary>
		[DisplayName("出現するアイテム数")]
		public int					count;

		/// <summary>
		/// グループの出現確率
		/// </summary>
		[DisplayName("グループの出現率")]
		public Incidence[]			incidence = new Incidence[0];
	};

	/// <summary>
	/// 区間の指定
	/// </summary>
	[System.Serializable]
	public class Section {
		/// <summary>
		/// Length of this section along the course; defaults to 100.
		/// </summary>
		[DisplayName("区間の距離")]
		public float				distance = 100f;

		/// <summary>
		/// Each entry is one height band with its own split, base count and group weights.
		/// </summary>
		[DisplayName("高度情報")]
		public Height[]				height = new Height[0];
	}

	/// <summary>
	/// Sections are kept in course order; an empty array means no item placement rules.
	/// </summary>
	[DisplayName("区間情報")]
	public Section[]				section  = new Section[0];
}
