/*
 * Holds the mission catalogue and works out which missions the player faces now. Groups unlock in
 * array order: GetActiveGroupId finds the first group with an unachieved mission,
 * UpdateActiveGroupId stores it in activeGroupId, and the active-list, opened and cleared queries
 * read that stored index, so it must be refreshed after ServerData.achievedMissionIds changes.
 * Missions are looked up by id through contents, while the secret list, the group lists and
 * ServerData.todayMissionId decide which ids are active.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mission : FU2ScriptableObject {
	/// <summary>
	/// Set only through UpdateActiveGroupId; it equals groups.Length once every group is cleared
	/// and -1 when there are no groups, and HasActiveGroup treats both as no active group.
	/// </summary>
	[HideInInspector]
	public int					activeGroupId;

	/// <summary>
	/// ミッションクリア報酬の管理情報へのポインター
	/// </summary>
	[System.Serializable]
	public class Reward {
		[DisplayName("種類")]
		public RewardType		type;

		[DisplayName("数量"), ShowNotIfProperty("type", RewardType.Obstacle), IntClamp(1)]
		public int				quantity;
		[DisplayName("アイテム"), DrawAssetNameList(AssetType.Accessory), ShowIfProperty("type", RewardType.Item)]
		public string			itemId = string.Empty;
		[DisplayName("障害物"), DrawAssetNameList(AssetType.Obstacle), ShowIfProperty("type", RewardType.Obstacle)]
		public string			obstacleId = string.Empty;
	};

	/// <summary>
	/// 達成条件管理
	/// </summary>
	[System.Serializable]
	public class Condition {
		[DisplayName("達成条件")]
		public MissionType		type;
		[DisplayName("条件に使用する値")]
		public string[]			arguments = new string[0];
	};
	
	/// <summary>
	/// 課題グループ
	/// </summary>
	[System.Serializable]
	public class GroupData {
		[DisplayName("タイトル"), StringMultiline(0)]
		public string			title = string.Empty;
		[DisplayName("報酬")]
		public Reward			reward = new Reward();
		[DisplayName("課題"), CallFunction("../../../DrawMisionList", elementOnly: true)]
		public string[]			missionIds = new string[0];
	};

	/// <summary>
	/// 課題情報
	/// </summary>
	[System.Serializable]
	public class ContentData : HashKeyObject {
		[DisplayName("本日の課題で使用する")]
		public bool				today;
		[DisplayName("ID"), HashListKey]
		public string			id = string.Empty;

		[DisplayName("タイトル")]
		public string			title = string.Empty;
		[DisplayName("説明文")]
		public string			body = string.Empty;

		// 達成条件の情報
		[DisplayName("報酬")]
		public Reward			reward = new Reward();
		[DisplayName("内容一覧")]
		public Condition[]		conditions = new Condition[1];

		/// <summary>
		/// Keying on id lets contents be indexed by mission id, which GetMission relies on.
		/// </summary>
		public override object HashKey {
			get { return this.id; }
		}

		public bool HasCondition(MissionType missionType) {
			foreach (var it in this.conditions) {
				if (it.type == missionType) {
					return true;
				}
			}

			return false;
		}
	};

	[System.Serializable]
	public class ContentList : HashList<ContentData> {}


	[CallFunction("../DrawMisionList", elementOnly: true)]
	[DisplayName("課題一覧"), BeginGroup("秘密の課題")]
	public string[]				secretMissionIds = new string[0];

	[BeginGroup("課題グループ")]
	[DisplayName("グループリスト")]
	public GroupData[]			groups = new GroupData[0];

	[BeginGroup("課題内容")]
	[DisplayName("")]
	public ContentList			contents = new ContentList();

	private static Mission		me = null;

	protected void DrawMisionList(AttributeVariable variable) {
	}

	/// <summary>
	/// ミッションのNo.をグループ無視で取得する
	/// </summary>
	/// <returns>0: 見つからない</returns>
	public int GetNumber(string missionId) {
		var counter = 1;	//!< 1が有効な値なので1スタート

		// The two lists are numbered separately: a secret id counts through secretMissionIds only,
		// any other id through all group lists joined in order, so with groups [a, b] and [c], c
		// gets 3.
		if (this.IsSecretMission(missionId)) {
			for (int i = 0, count = this.secretMissionIds.Length; i < count; i++) {
				if (this.secretMissionIds[i] == missionId) {
					return counter;
				}
				counter++;
			}
		} else {
			foreach (var it in this.groups) {
				for (int i = 0, count = it.missionIds.Length; i < count; i++) {
					if (it.missionIds[i] == missionId) {
						return counter;
					}
					counter++;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// 今のグループで有効な課題のIDを取得する
	/// </summary>
	public List<string> GetActiveMissionIds() {
		// Order is secret missions, then today's mission, then the active group's, each added once
		// and none already achieved.
		var activeMissionIds = new List<string>();

		// 有効なグループでない場合は、本日のミッションと秘密の課題が取得できる
		foreach (var it in this.secretMissionIds) {
			if (string.IsNullOrEmpty(it)) {
				continue;
			}

			// クリア済の場合は取得しない
			if (!ServerData.achievedMissionIds.Contains(it)) {
				activeMissionIds.Add(it);
			}
		}

		// 今日のミッションを取得する
		if (!string.IsNullOrEmpty(ServerData.todayMissionId) && !activeMissionIds.Contains(ServerData.todayMissionId)
		    && !ServerData.achievedMissionIds.Contains(ServerData.todayMissionId)) {
			// Today's id is skipped when empty, already listed as a secret mission, or achieved.
			activeMissionIds.Add(ServerData.todayMissionId);
		}

		// Nothing comes from groups when no groups exist or all are cleared.
		if (this.HasActiveGroup) {
			var groupData = this.groups[this.activeGroupId];

			foreach (var it in groupData.missionIds) {
				if (string.IsNullOrEmpty(it)) {
					continue;
				}
				if (!activeMissionIds.Contains(it) && !ServerData.achievedMissionIds.Contains(it)) {
					activeMissionIds.Add(it);
				}
			}
		}

		return activeMissionIds;
	}

	/// <summary>
	/// 課題の報酬を受け取る時に使用します。
	/// </summary>
	public List<string> GetActiveMissionIdsWithoutToday() {
		// Like GetActiveMissionIds without today's mission: secret missions first, then the active
		// group's.
		var activeMissionIds = new List<string>();
		
		// 有効なグループでない場合は、秘密の課題のみ取得できる
		foreach (var it in this.secretMissionIds) {
			if (string.IsNullOrEmpty(it)) {
				continue;
			}

			// クリア済の場合は取得しない
			if (!ServerData.achievedMissionIds.Contains(it)) {
				activeMissionIds.Add(it);
			}
		}
		
		if (this.HasActiveGroup) {
			var groupData = this.groups[this.activeGroupId];
			
			foreach (var it in groupData.missionIds) {
				if (string.IsNullOrEmpty(it)) {
					continue;
				}
				if (!activeMissionIds.Contains(it) && !ServerData.achievedMissionIds.Contains(it)) {
					activeMissionIds.Add(it);
				}
			}
		}
		
		return activeMissionIds;
	}

	public ContentData GetMission(string missionId) {
		return this.contents[missionId];
	}

	/// <summary>
	/// Returns the first group not yet cleared; with three groups where the first two are cleared
	/// it gives 2, with all three cleared 3, and with no groups -1.
	/// </summary>
	public int GetActiveGroupId() {
		var clearCount = 0;
		
		for (int i = 0, count = this.groups.Length; i < count; i++) {
			if (!this.IsGroupCleared(i)) {
				return i;
			}
			clearCount++;
		}

		return clearCount > 0 ? this.groups.Length : -1;
	}

	/// <summary>
	/// Once activeGroupId reaches groups.Length every group counts as opened; at -1 none does.
	/// </summary>
	public bool IsGroupOpend(int groupId) {
		return groupId <= this.activeGroupId;
	}

	public bool IsGroupCleared() {
		return IsGroupCleared(this.activeGroupId);
	}

	/// <summary>
	/// Out-of-range ids, including -1 and groups.Length, count as not cleared; a group holding no
	/// non-empty ids counts as cleared.
	/// </summary>
	public bool IsGroupCleared(int groupId) {
		if (groupId < 0 || groupId >= this.groups.Length) {
			return false;
		}

		var groupData = this.groups[groupId];

		// Empty mission ids are skipped, as in the active-mission lists, since they can never be
		// achieved.
		foreach (var missionId in groupData.missionIds) {
			if (!string.IsNullOrEmpty(missionId) && !ServerData.achievedMissionIds.Contains(missionId)) {
				return false;
			}
		}

		return true;
	}

	private bool HasActiveGroup 
		{get{return 0 <= this.activeGroupId && this.activeGroupId < this.groups.Length;}}

	/// <summary>
	/// Indexes with the stored activeGroupId, so it needs HasActiveGroup to hold; at groups.Length
	/// or -1 the array access throws.
	/// </summary>
	public GroupData GetGroupData() {
		return this.GetGroupData(this.activeGroupId);
	}

	public GroupData GetGroupData(int groupId) {
		return this.groups[groupId];
	}

	public bool IsSecretMission(string missionId) {
		foreach (var it in this.secretMissionIds) {
			if (missionId == it) {
				return true;
			}
		}

		return false;
	}

	public void UpdateActiveGroupId() {
		this.activeGroupId = this.GetActiveGroupId();
	}

	/// <summary>
	/// Loaded on first access from the asset named by ServerData.missionAsset, then kept in the
	/// static field for later calls.
	/// </summary>
	public static Mission Instance {get{
		if (me == null) {
			me = AssetBundleManager.GetObject<Mission>(ServerData.missionAsset);
		}

		return me;
	}}

	/// <summary>
	/// 本日の課題で使用するミッションから、本日のミッションを抽選します。
	/// ミッションクリア以外のタイミングで使用して下さい。
	/// </summary>
	public void SettingTodayMission() {
		// Candidates are the Instance contents entries marked today; one is drawn uniformly, since
		// the int Random.Range excludes its upper bound, and no candidates leave todayMissionId
		// empty.
		var todayMissionIds = new List<string>();

		foreach (var it in Mission.Instance.contents) {
			if (it.today) {
				todayMissionIds.Add(it.id);
			}
		}

		ServerData.todayMissionId = todayMissionIds.Count > 0 
			? todayMissionIds[Random.Range (0, todayMissionIds.Count)]
			: string.Empty;
	}

	/// <summary>
	/// With no active group it falls back to the last index, giving 2 for three cleared groups and
	/// -1 when there are no groups.
	/// </summary>
	public int GetActiveGroupId4WindowMission() {
		var ret = this.activeGroupId;

		if (!this.HasActiveGroup) {
			ret = this.groups.Length - 1;
		}

		return ret;
	}
}
