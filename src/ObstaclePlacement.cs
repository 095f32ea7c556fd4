/*
 * Holds obstacle placement as lines of sections: each section spans a distance, places a count of
 * obstacles near a base height with random offsets along the track and in height, and picks
 * obstacle groups by weighted incidence.
 */
using UnityEngine;

/// <summary>
/// 障害物管理情報
/// </summary>
public class ObstaclePlacement : FU2ScriptableObject {
	/// <summary>
	/// 出現率管理
	/// </summary>
	[System.Serializable]
	public class Incidence {
		[DisplayName("グループ"), DrawStringList(typeof(IngameGroupDefine), "GetObstacleGroup")]
		public int					group;

		[DisplayName("出現率")]
		public int					probability;
	};

	/// <summary>
	/// 区間の管理情報
	/// </summary>
	[System.Serializable]
	public class Section {
		/// <summary>
		/// 配置の位置をランダムずらし幅。配置の位置にこの距離の幅を乗算し、-width/2や+width/2した値を加算
		/// </summary>
		[DisplayName("配置位置のランダムずれ距離")]
		public float				displace;

		/// <summary>
		/// 配置する高度
		/// </summary>
		[DisplayName("配置する高度")]
		public float				height;

		/// <summary>
		/// 高度のランダムずら幅。高度にこの高さの幅を乗算し、-height/2や+height/2した値を加算
		/// </summary>
		[DisplayName("高度のランダムずれ幅")]
		public float				heightRange= 0.0f;

		/// <summary>
		/// A new section defaults to distance 100 with 10 obstacles.
		/// </summary>
		[DisplayName("区間の距離")]
		public float				distance = 100f;

		[DisplayName("出現する障害物の数")]
		public int					count= 10;

		[DisplayName("グループの出現率")]
		public Incidence[]			incidence = new Incidence[0];
	}

	/// <summary>
	/// ラインの管理情報
	/// </summary>
	[System.Serializable]
	public class Line {
		[DisplayName("区間情報")]
		public Section[]			section= new Section[0];
	}

	[DisplayName("ライン管理")]
	public Line[]					line = new Line[0];
}
