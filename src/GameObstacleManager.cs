/*
 * Spawns obstacles along each placement line as play advances, and places friend obstacles taken
 * from the weekly ranking. OnResume picks the placement asset, groups the unlocked obstacle ids by
 * group number, creates friend objects in order of distance in a queue and resets each line's
 * PlacementInfo. After Begin, Update walks each line's sections and spawns obstacles ahead of the
 * player until one lands past the screen's right edge. It then drops friends that have been seen
 * and refreshes the off-screen markers. Cutin and OnCutinFinished share cutinObject and
 * cutinCallback, and GameMission reads IsCutin to pause its notices.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class GameObstacleManager : FU2Behaviour<GameObstacleManager>
{
	#region STRUCT

	/// <summary>
	/// フレンド情報
	/// </summary>
	public struct FriendData
	{
		public int uid;
		public int distance;
	}

	/// <summary>
	/// 配置情報
	/// </summary>
	public struct PlacementInfo
	{
		/// <summary>
		/// -1 means no section has started yet; -2, set in Update, means the line has finished and
		/// is skipped from then on.
		/// </summary>
		public int section;
		public int encounter;
		/// <summary>
		/// Start distance of the current section, which is the sum of the earlier sections'
		/// distances.
		/// </summary>
		public float firstDistance;
		/// <summary>
		/// Spacing between slots, which is the section distance divided by its count.
		/// </summary>
		public float intervalDistance;
		/// <summary>
		/// Sum of the section's incidence probabilities, used as the exclusive upper bound of the
		/// weighted draw.
		/// </summary>
		public int incidenceSum;
		/// <summary>
		/// Last object spawned on this line; the next spawn waits until it is gone, inactive or has
		/// been seen.
		/// </summary>
		public GameObstacleObject nearObject;
		/// <summary>
		/// Distance of the last spawn on this line, which keeps later positions increasing.
		/// </summary>
		public float lastDistance;
	}

	#endregion

	#region FIELD

	//-- parameter --

	/// <summary>
	/// デフォルトの配置情報
	/// </summary>
	[BeginGroup("障害物の配置管理")]
	[DisplayName("デフォルトの配置情報")]
	[DisallowNullOrEmpty]
	[SerializeField]
	private ObstaclePlacement defaultPlacement = null;

	/// <summary>
	/// フィーバー衝突のサウンド
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("フィーバー衝突のサウンド")]
	[SerializeField]
	private AudioClip bonusSound = null;

	/// <summary>
	/// 接触したときのサウンド
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("接触したときのサウンド")]
	[SerializeField]
	private AudioClip[] hitSounds = new AudioClip[0];
	
	/// <summary>
	/// フレンド障害物の障害物情報 (LINE)
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("フレンド障害物 (LINE)")]
	[BeginGroup("外部参照 (編集できません)")]
	[SerializeField]
	private ObstacleAsset friendAsset = null;

	/// <summary>
	/// フレンド障害物の障害物情報 (OP)
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("フレンド障害物 (OP)")]
	[SerializeField]
	private ObstacleAsset mybestAsset = null;

	/// <summary>
	/// マイベストアイコン
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("マイベストのアイコン")]
	[SerializeField]
	private Texture2D mybestIcon = null;

	/// <summary>
	/// カットイン作成位置
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("カットインの作成位置")]
	[SerializeField]
	private Transform cutinParent = null;

	/// <summary>
	/// 画面外マーカー
	/// </summary>
	[DisallowNullOrEmpty]
	[DisplayName("画面外のマーカー")]
	[SerializeField]
	private GameMarker[] marker = new GameMarker[0];


	//-- content --

	/// <summary>
	/// 配置情報
	/// </summary>
	private ObstaclePlacement placement = null;

	/// <summary>
	/// 再生中
	/// </summary>
	private bool isPlaying = false;

	/// <summary>
	/// カットイン中
	/// </summary>
	private bool isCutin = false;

	/// <summary>
	/// グループのリスト
	/// </summary>
	private Dictionary<int, List<string>> groupList = null;

	/// <summary>
	/// カットオブジェクト
	/// </summary>
	private GameObject cutinObject;

	/// <summary>
	/// カットコールバック
	/// </summary>
	private Action cutinCallback;

	/// <summary>
	/// 配置情報
	/// </summary>
	private PlacementInfo[] info;

	/// <summary>
	/// フレンドのキュー
	/// </summary>
	private Queue<GameFriendObject> friendList;

	#endregion

	#region INITIALIZE

	/// <summary>
	/// 開始
	/// </summary>
	protected override void OnResume()
	{
		// 配置と向き
		if (string.IsNullOrEmpty(ServerData.obstaclePlacementAsset) == true)
		{
			// An empty server asset name falls back to the placement set in the inspector.
			this.placement = this.defaultPlacement;
		}
		else
		{
			this.placement = AssetBundleManager.GetObject<ObstaclePlacement>(ServerData.obstaclePlacementAsset);
		}

		// 初期化
		this.isPlaying = false;
		this.isCutin = false;

		// カットインの初期化
		this.cutinObject = null;

		// 出現グループを初期化
		this.groupList = new Dictionary<int, List<string>>();
		foreach (string pathName in ServerData.obstacleAssets.Values)
		{
			ObstacleAsset obstacle = AssetBundleManager.GetObject<ObstacleAsset>(pathName);

			// ロックされている障害物は出現対象から除外する
			if (obstacle.useLock == true
				&& ServerData.unlockObstacleIds.Contains(obstacle.id) == false)
			{
				// Locked obstacles that have not been unlocked never enter groupList, so they
				// cannot be drawn.
				continue;
			}

			if (this.groupList.ContainsKey(obstacle.group) == false)
			{
				this.groupList.Add(obstacle.group, new List<string>());
			}
			// A group key exists only if at least one of its obstacles is available; Update relies
			// on this when it checks ContainsKey.
			this.groupList[obstacle.group].Add(obstacle.id);
		}

		// フレンドのリストを作成
		this.friendList = new Queue<GameFriendObject>();

		//-- フレンドを作成 --

		// マイベストが使用できて、フレンドが有効の場合のみ
		if (this.friendAsset != null
			&& this.mybestAsset != null
			&& this.mybestIcon != null)
		{
			// Friends are only built when all three friend references are assigned; otherwise the
			// queue stays empty.
			List<FriendData> friendDatas = new List<FriendData>();

			foreach (ServerData.RankingObject data in ServerData.weeklyRanking)
			{
				// 自分以外
				if (data.uid != ServerData.userId)
				{
					FriendData friendData;
					friendData.uid = data.uid;
					friendData.distance = data.distance;
					friendDatas.Add(friendData);
				}
			}

			// Ascending distance puts the nearest friend at the front of the queue, and both the
			// stale-friend loop and ChangeMarker look only at the front.
			friendDatas.Sort(
				(FriendData x, FriendData y) =>
				{
					return(x.distance - y.distance);
				}
			);

			for (int i = 0, length = friendDatas.Count; i < length; i++)
			{
				// コスチュームデータからキャラのプレハブを取得
				string assetPath = ServerData.costumeAssets[ServerData.userDatas[friendDatas[i].uid].costumeId];
				CostumeAsset costume = AssetBundleManager.GetObject<CostumeAsset>(assetPath);
				GameObject friendObject = ObjectManager.Instantiate<GameObject>(costume.obstacleObject, this.transform, true);
				friendObject.name = "Friend " + friendDatas[i].uid; 
				FU2Behaviour<GameDebug>.Instance.CreateColliderPrimitive(friendObject, GameDebug.ColliderVisible.Obstacle);
				GameFriendObject friend = friendObject.GetComponent<GameFriendObject>();
				friend.Initialize(this.friendAsset);

				// コスチュームとアイコンテクスチャのセット
				friend.CreateFriend(costume, ServerData.userDatas[friendDatas[i].uid].iconImage);

				// ワールド座標の設定
				Transform trans = friendObject.transform;
				// Friends sit at their ranking distance along local x, at height 0.
				trans.localPosition = new Vector3(friendDatas[i].distance, 0.0f, 0.0f);

				// コライダのセット
				if (friendObject.collider is BoxCollider)
				{
					BoxCollider col = friendObject.collider as BoxCollider;
					// Offsets the local collider centre by the object's world z, so colliders at
					// different depths meet at world z 0 as long as there is no rotation or z
					// scale.
					col.center = new Vector3(col.center.x, col.center.y, -trans.position.z);
				}
				else if (friendObject.collider is SphereCollider)
				{
					SphereCollider col = friendObject.collider as SphereCollider;
					col.center = new Vector3(col.center.x, col.center.y, -trans.position.z);
				}

				// キューに格納
				this.friendList.Enqueue(friend);
			}
		}

		//-- 配置管理情報の初期化 --

		this.info = new PlacementInfo[this.placement.line.Length];
		for (int i = 0; i < this.info.Length; i++)
		{
			this.info[i].section = -1;
			this.info[i].encounter = 0;
			this.info[i].firstDistance = 0.0f;
			this.info[i].intervalDistance = 0.0f;
			this.info[i].incidenceSum = 0;
			this.info[i].nearObject = null;
			this.info[i].lastDistance = 0.0f;
		}
	}

	#endregion

	#region UPDATE

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		if (this.isPlaying == false)
		{
			return;
		}

		// Lines are handled independently; a line spawns only when its last object is missing,
		// inactive or already seen.
		for (int line = 0; line < this.info.Length; line++)
		{
			if (this.info[line].section < -1)
			{
				// 配置終了
				continue;
			}

			// 可視判定
			if (this.info[line].nearObject == null
				|| this.info[line].nearObject.gameObject.activeSelf == false
				|| this.info[line].nearObject.IsLooking == true)
			{
				// 一度に最大まで作成
				while (this.info[line].section >= -1)
				{
					// Advances sections until it reaches one with unused slots. A zero-count
					// section that is not the last is passed straight through, because its
					// encounter of 0 already equals its count.
					while (this.info[line].section == -1
						|| this.info[line].encounter == this.placement.line[line].section[this.info[line].section].count)
					{
						// 次の区間
						if (this.info[line].section == -1)
						{
							this.info[line].firstDistance = 0.0f;
						}
						else
						{
							// Section starts accumulate: sections of 100 and 150 start at 0, 100
							// and 250.
							this.info[line].firstDistance += this.placement.line[line].section[this.info[line].section].distance;
						}
						this.info[line].section++;

						// 最大区間で無限ループ
						if (this.info[line].section >= this.placement.line[line].section.Length)
						{
							// Past the end, the last section repeats; with a last distance of 200,
							// later repeats start 200 further each time.
							this.info[line].section = this.placement.line[line].section.Length - 1;
						}

						// 次の区間開始
						if (this.placement.line[line].section[this.info[line].section].count == 0)
						{
							this.info[line].intervalDistance = 0.0f;
						}
						else
						{
							// A distance of 100 with a count of 4 gives slots at first + 0, 25, 50
							// and 75.
							this.info[line].intervalDistance = this.placement.line[line].section[this.info[line].section].distance / this.placement.line[line].section[this.info[line].section].count;
						}

						this.info[line].incidenceSum = 0;
						foreach (ObstaclePlacement.Incidence incidence in this.placement.line[line].section[this.info[line].section].incidence)
						{
							this.info[line].incidenceSum += incidence.probability;
						}
						this.info[line].encounter = 0;

						// 終了の判定
						if (this.placement.line[line].section[this.info[line].section].count == 0
							&& this.info[line].section == this.placement.line[line].section.Length - 1)
						{
							// A zero-count last section ends the line: -2 exits this loop, the
							// check below exits the spawn loop, and later frames skip the line.
							this.info[line].section = -2;
							this.info[line].nearObject = null;

							// 画面外マーカー
							if (line < this.marker.Length && this.marker[line] != null)
							{
								// The line has ended, so its off-screen marker is hidden.
								this.marker[line].RotateStop();
							}
							break;
						}
					}

					if (this.info[line].section < 0)
					{
						break;
					}

					int incidenceGroup = 0;
					// Weighted draw: with probabilities 30 and 70, a roll of 45 skips the first
					// entry (45 - 30 = 15) and picks the second. If nothing matches, group 0 is
					// used.
					int prob = UnityEngine.Random.Range(0, this.info[line].incidenceSum);
					for (int i = 0; i < this.placement.line[line].section[this.info[line].section].incidence.Length; i++)
					{
						if (prob < this.placement.line[line].section[this.info[line].section].incidence[i].probability)
						{
							incidenceGroup = this.placement.line[line].section[this.info[line].section].incidence[i].group;
							break;
						}
						prob -= this.placement.line[line].section[this.info[line].section].incidence[i].probability;
					}

					// If the drawn group has no available obstacle, spawning on this line stops
					// for this frame without using up the slot.
					if (this.groupList.ContainsKey(incidenceGroup) == false)
					{
						break;
					}

					// 距離
					float distance = this.info[line].firstDistance + this.info[line].intervalDistance * this.info[line].encounter;
					// Float Random.Range includes both ends, so jitter lies within ±displace.
					distance += UnityEngine.Random.Range(-this.placement.line[line].section[this.info[line].section].displace, this.placement.line[line].section[this.info[line].section].displace);

					// 高さ
					float height = this.placement.line[line].section[this.info[line].section].height;
					height += UnityEngine.Random.Range(-this.placement.line[line].section[this.info[line].section].heightRange, this.placement.line[line].section[this.info[line].section].heightRange);

					// Keeps positions increasing along the line: a jittered 118 after a last spawn
					// at 120 becomes 121.
					if (distance < this.info[line].lastDistance)
					{
						distance = this.info[line].lastDistance + 1.0f;
					}
					this.info[line].lastDistance = distance;

					// 挿入したグループのリストからランダムで選ぶ
					prob = UnityEngine.Random.Range(0, this.groupList[incidenceGroup].Count);
					string obstacleId = this.groupList[incidenceGroup][prob];
					string pathName = ServerData.obstacleAssets[obstacleId];
					ObstacleAsset obstacle = AssetBundleManager.GetObject<ObstacleAsset>(pathName);

					// 障害物を作成
					GameObject obstacleObject = ObjectManager.Instantiate<GameObject>(obstacle.gameObstacleObject, this.transform, true);
					obstacleObject.name = distance.ToString() + " m";
					obstacleObject.tag = "Obstacle";
					FU2Behaviour<GameDebug>.Instance.CreateColliderPrimitive(obstacleObject, GameDebug.ColliderVisible.Obstacle);

					// ワールド座標の設定
					Transform trans = obstacleObject.transform;
					trans.localPosition = new Vector3(distance, height, 0.0f);

					// コライダのセット
					if (obstacleObject.collider is BoxCollider)
					{
						BoxCollider col = obstacleObject.collider as BoxCollider;
						col.center = new Vector3(col.center.x, col.center.y, -trans.position.z);
					}
					else if (obstacleObject.collider is SphereCollider)
					{
						SphereCollider col = obstacleObject.collider as SphereCollider;
						col.center = new Vector3(col.center.x, col.center.y, -trans.position.z);
					}

					// レイヤーのセット
					Utility.SetLayer(trans, this.gameObject.layer);

					// 設定
					this.info[line].nearObject = obstacleObject.GetComponent<GameObstacleObject>();
					this.info[line].nearObject.Initialize(obstacle);
					this.info[line].encounter++;

					// 画面外なので終了
					if (FU2Behaviour<GameCamera>.Instance.ScreenBounds.max.x < trans.position.x)
					{
						break;
					}
				}
			}
		}

		// 過去のフレンドを削除
		while (this.friendList.Count != 0)
		{
			GameFriendObject targetFriend = this.friendList.Peek();
			if (targetFriend == null	// 配置中にシーンが変更された時に削除済みのオブジェクトが残っている
				|| targetFriend.IsLooking == true)
			{
				this.friendList.Dequeue();
			}
			else
			{
				break;
			}
		}

		// Markers are hidden during the bonus state and refreshed every frame otherwise.
		this.ChangeMarker(!GameBullet.Instance.IsBonus);
	}

	/// <summary>
	/// 開始
	/// </summary>
	public void Begin()
	{
		// Update does nothing until this is called; OnResume sets isPlaying back to false.
		this.isPlaying = true;
	}

	/// <summary>
	/// カットインのオブジェクトをセット
	/// </summary>
	public GameObject CutinObject
	{
		// GameObstacleObject sets this to a prefab on contact; Cutin then replaces it with the
		// instantiated copy.
		set { this.cutinObject = value; }
	}

	/// <summary>
	/// カットインの最中かどうか
	/// </summary>
	public bool IsCutin
	{
		get { return this.isCutin; }
	}

	/// <summary>
	/// 画面外マーカーの表示変更
	/// </summary>
	public void ChangeMarker(bool visible)
	{
		// Bounded by both arrays, so lines without a marker are ignored.
		for (int i = 0; i < this.info.Length && i < this.marker.Length; i++)
		{
			if (this.marker[i] == null)
			{
				continue;
			}

			if (visible == true)
			{
				// 最近場所
				GameObstacleObject nearest = this.info[i].nearObject;

				// 0 番目にフレンドがいたら優先的に表示する
				if (i == 0
					&& this.friendList.Count != 0)
				{
					GameFriendObject friend = this.friendList.Peek();
					if (nearest == null)
					{
						nearest = friend;
					}
					else if (friend.transform.localPosition.x < nearest.transform.localPosition.x)
					{
						nearest = friend;
					}
				}

				if (nearest != null)
				{
					// Called every frame; RotateStart returns early for the same target.
					this.marker[i].RotateStart(nearest);
				}
			}
			else
			{
				this.marker[i].RotateStop();
			}
		}
	}

	/// <summary>
	/// カットイン
	/// </summary>
	/// <param name="callback"></param>
	public bool Cutin(Action callback = null)
	{
		// Without a pending prefab, nothing is created, the callback is not stored and false is
		// returned.
		if (this.cutinObject != null)
		{
			// カットインのオブジェクトを作成
			this.cutinObject = ObjectManager.Instantiate<GameObject>(this.cutinObject, this.cutinParent, true);

			this.cutinCallback = callback;

			this.isCutin = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// カットイン終了
	/// </summary>
	private void OnCutinFinished()
	{
		// カットインのオブジェクトを削除
		ObjectManager.Destroy(this.cutinObject);

		this.isCutin = false;

		// The callback is cleared after it is invoked, so it runs only once per cut-in.
		if (this.cutinCallback != null)
		{
			this.cutinCallback();
			this.cutinCallback = null;
		}
	}

	/// <summary>
	/// ヒットサウンドを再生
	/// </summary>
	public void PlaySound(int index, bool bonus)
	{
		// Indices past the end use the last clip; with 3 clips, index 7 becomes 2. With no clips,
		// the index becomes -1 and only the bonus sound can play.
		if (index >= this.hitSounds.Length)
		{
			index = this.hitSounds.Length - 1;
		}

		if (bonus == true)
		{
			SoundPlayer.PlayOneShot(this.bonusSound);
		}
		else if (index >= 0)
		{
			SoundPlayer.PlayOneShot(this.hitSounds[index]);
		}
	}

	#endregion

}
