/*
 * Spawns collectible items along the course, section by section. OnResume picks the placement
 * data, sums accessory bonuses into encountRate and groups item ids by their group number. When no
 * band work remains, Update moves to the next section, splits the height range into bands and
 * makes one PlacementInfo per band. Each frame it then places items for bands whose last item is
 * gone or has been seen on screen. An item is picked by a weighted group draw, then uniformly
 * within that group, and a band is dropped once it reaches its item count.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム中のアイテムの配置を行う.
/// </summary>
public class GameItemManager : FU2Behaviour<GameItemManager>
{
	//--------------------------------------------------
	// 定義
	//--------------------------------------------------
	//
	
	/// <summary>
	/// 配置状況のワーク.
	/// </summary>
	public class PlacementInfo
	{
		/// <summary>
		/// id is the band's index into the section's height array, used to read the band back while
		/// spawning.
		/// </summary>
		public int id;
		/// <summary>
		/// encounter counts the items placed so far, and it also fixes each item's slot along x.
		/// </summary>
		public int encounter;
		public int maxEncounter;
		public float minHeight;
		public float maxHeight;
		public float interval;
		public int incidenceSum;
		public GameItemObject createdObject;
	};



	//--------------------------------------------------
	// 非公開フィールド
	//--------------------------------------------------
	//

	/// <summary>
	/// 配置情報.
	/// </summary>
	private ItemPlacement placement = null;

	/// <summary>
	/// アイテムグループの一覧. [ IDs[] ]
	/// </summary>
	private Dictionary<int, List<string>> groupList = null;

	/// <summary>
	/// 現在のセクション. -1 ならデフォルト配置情報を使用する.
	/// </summary>
	private int section = -1;

	/// <summary>
	/// 現在の距離.
	/// </summary>
	private float distance = 0f;

	/// <summary>
	/// 配置を処理するときのワーク.
	/// </summary>
	private List<PlacementInfo> info = new List<PlacementInfo>();

	/// <summary>
	/// 遭遇率のキャッシュ.
	/// </summary>
	private float encountRate = 1f;




	//--------------------------------------------------
	// 公開フィールド
	//--------------------------------------------------
	//

	/// <summary>
	/// 配置情報.
	/// </summary>
	[ SerializeField, BeginGroup("アイテムの配置管理") , DisplayName("デフォルトの配置情報")
	, DisallowNullOrEmpty
	]
	private ItemPlacement defaultPlacement = null;

	/// <summary>
	/// 出現するY座標の最小値.
	/// </summary>
	[ SerializeField, DisplayName("出現するY最小値") ]
	private float bottomPosition = 0f;

	/// <summary>
	/// 出現するY座標の最大値.
	/// </summary>
	[ SerializeField, DisplayName("出現するY最大値"), BeginGroup("アイテムの出現範囲") ]
	private float topPosition = 9.0f;

	/// <summary>
	/// コンボ関係するアイテムで取得数、ボーナス充填数、コンボ速度に関わる.
	/// </summary>
	[ SerializeField, DisplayName("コンボ数を使用する"), BeginGroup("スコア関係") ]
	private bool comboFactor = true;

	/// <summary>
	/// 取得したときのエフェクト.
	/// </summary>
	[ SerializeField, DisplayName("取得したときのエフェクト"), BeginGroup("外部参照")
	, DisallowNullOrEmpty
	]
	private GameObject[] getEffects = new GameObject[] {};

	/// <summary>
	/// 取得したときの音.
	/// </summary>
	[ SerializeField, DisplayName("取得したときのサウンド")
	, DisallowNullOrEmpty
	]
	private AudioClip[] getSounds = new AudioClip[] { };



	//--------------------------------------------------
	// 初期化
	//--------------------------------------------------
	//

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void OnResume()
	{
		// An empty server asset name selects the inspector default.
		if (string.IsNullOrEmpty(ServerData.itemPlacementAsset))
		{
			placement = defaultPlacement;
		}
		else
		{
			placement = AssetBundleManager.GetObject<ItemPlacement>(ServerData.itemPlacementAsset);
		}
		section = -1;
		distance = 0f;
		info.Clear();




		// 遭遇率のキャッシュ作成.
		encountRate = 1f;
		// Comma-separated ids of the used accessories; empty entries are dropped.
		string[] itemUseds = FreeValue.Get<string>("UseItem").Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (string itemUsed in itemUseds)
		{
			string assetId = ServerData.accessoryAssets[itemUsed];
			AccessoryAsset accessory = AssetBundleManager.GetObject<AccessoryAsset>(assetId);
			// Each accessory adds its itemEncount minus 1: values 1.2 and 1.5 give 1 + 0.2 + 0.5 =
			// 1.7, so bonuses add rather than multiply.
			encountRate += accessory.itemEncount - 1f;
		}



		// アイテム一覧グループを作成.
		groupList = new Dictionary<int,List<string>>();
		// Every item asset's id is added to the list for its group, so a group key exists only
		// when some item has that group.
		foreach (string assetId in ServerData.itemAssets.Values)
		{
			ItemAsset itemAsset = AssetBundleManager.GetObject<ItemAsset>(assetId);

			if (!groupList.ContainsKey(itemAsset.group))
			{
				groupList.Add(itemAsset.group, new List<string>());
			}

			groupList[itemAsset.group].Add(itemAsset.id);
			
		}
	}

	/// <summary>
	/// フレーム更新.
	/// </summary>
	private void Update()
	{
		// 配置情報作成.
		if (info.Count == 0 && placement.section.Length > 0)
		{
			// This runs only when every band of the current section has finished, or when no
			// section has started yet.
			if (section == -1)
			{
				distance = 0f;
			}
			else
			{
				// Each section starts where the previous one ends: distances 300 and 500 give
				// starts of 0 and 300, then 800, 1300 and so on as the last section repeats.
				distance += placement.section[section].distance;
			}
			section = section + 1;
			// Clamping keeps the last section repeating.
			if (section >= placement.section.Length)
			{
				section = placement.section.Length - 1;
			}

			  
			int sum = 0;
			foreach (ItemPlacement.Height h in placement.section[section].height)
			{
				sum += h.split;
			}
			// A section with no split weight makes no bands, so the next frame moves on again.
			if (sum != 0)
			{
				float minHeight = bottomPosition;
				// Bands share the height in proportion to split: bottom 0, top 9 and splits 1 and
				// 2 give bands from 0 to 3 and from 3 to 9.
				float oneHeight = (topPosition - bottomPosition) / sum;

				for (int i = 0, max = placement.section[section].height.Length; i < max; i++)
				{
					ItemPlacement.Height h = placement.section[section].height[i];
					// Empty bands, and bands whose scaled count rounds down to 0, still use their
					// share so the later bands stay in place.
					if (Mathf.FloorToInt(h.count * encountRate) <= 0 || h.incidence.Length == 0)
					{
						minHeight += oneHeight * h.split;
					}
					else
					{
						PlacementInfo p = new PlacementInfo();

						p.id = i;
						p.encounter = 0;
						// The count is scaled by encountRate and floored: 5 at 1.7 gives 8.
						p.maxEncounter = Mathf.FloorToInt(h.count * encountRate);
						p.minHeight = minHeight;
						// The assignment both stores the band's top and moves minHeight up for the
						// next band.
						p.maxHeight = minHeight += oneHeight * h.split;
						p.createdObject = null;

						if (h.count == 0)
						{
							p.interval = 0f;
						}
						else
						{
							// Items are spaced evenly over the section, for example 500 / 8 = 62.5
							// per slot.
							p.interval = placement.section[section].distance / p.maxEncounter;
						}
						p.incidenceSum = 0;
						foreach (ItemPlacement.Incidence incidence in h.incidence)
						{
							p.incidenceSum += incidence.probability;
						}

						info.Add(p);
					}
				}
			}
		}




		// 遭遇が最大数になった配置情報を除去する配列
		List<PlacementInfo> remove = new List<PlacementInfo>();


		// 作成するアイテムを決める.
		foreach (PlacementInfo p in info)
		{
			// A band places its next item only once the previous one is gone, inactive or has
			// entered the screen, so items appear just ahead of the view.
			if (p.createdObject == null || !p.createdObject.gameObject.activeSelf || p.createdObject.IsLooking)
			{
				while (p.encounter < p.maxEncounter)
				{
					ItemPlacement.Height h = placement.section[section].height[p.id];
					int select = 0;
					// Weighted pick: with probabilities 30 and 70, rand 45 fails the first entry,
					// becomes 15 and picks the second group.
					int rand = Random.Range(0, p.incidenceSum);
					for (int j = 0; j < h.incidence.Length; j++)
					{
						if (rand < h.incidence[j].probability)
						{
							select = h.incidence[j].group;
							break;
						}
						rand -= h.incidence[j].probability;
					}

					if (!groupList.ContainsKey(select))
					{
						// An unknown group stops this band for this frame, and it tries again next
						// frame.
						break;
					}

					// 選ばれたグループの中からランダムでアイテムを決める.
					rand = Random.Range(0, groupList[select].Count);
					string itemId = groupList[select][rand];
					string assetId = ServerData.itemAssets[itemId];
					ItemAsset itemAsset = AssetBundleManager.GetObject<ItemAsset>(assetId);

					GameObject itemObject = ObjectManager.Instantiate(itemAsset.gameItemObject, transform);
					itemObject.name = p.id + "-" + p.encounter;
					itemObject.tag = "Item";

                    // デバッグ作成.
					GameDebug.Instance.CreateColliderPrimitive(itemObject, GameDebug.ColliderVisible.Item);
					

					// オブジェクトのサイズ.
					float width = itemObject.collider.bounds.size.x / 2f;
					float height = itemObject.collider.bounds.size.y / 2f;
					
					// アイテム間の距離.
					float x = distance + p.interval * p.encounter + Random.Range(width, p.interval - width * 2f);
					// y stays inside the band, inset by half the item's height.
					float y = Random.Range(p.minHeight + height, p.maxHeight - height);

					Transform t = itemObject.transform;
					t.localPosition = new Vector3(x, y, 0);


                    // 後ろにずらす.
					if (itemObject.collider is BoxCollider)
					{
						BoxCollider bc = itemObject.collider as BoxCollider;
						// The local center z becomes minus the world z, so with no scale or
						// rotation the trigger sits on z = 0.
						bc.center = new Vector3(bc.center.x, bc.center.y, -t.position.z);
					}
					else if (itemObject.collider is SphereCollider)
					{
						SphereCollider sc = itemObject.collider as SphereCollider;
						// Same shift for sphere colliders.
						sc.center = new Vector3(sc.center.x, sc.center.y, -t.position.z);
					}



					p.createdObject = itemObject.GetComponent<GameItemObject>();
					p.createdObject.Initialize(itemAsset);

					p.encounter++;

					if (p.encounter >= p.maxEncounter)
					{
						// Finished bands are removed after the loop, because removing from info
						// while enumerating it throws.
						remove.Add(p);
						break;
					}
					// カメラの右が範囲で右からしか来ないオブジェクトならそこで処理終了.
					if (GameCamera.Instance.ScreenBounds.max.x < t.position.x)
					{
						// Once an item lands beyond the screen's right edge, the band waits until
						// that item is seen.
						break;
					}
				}
			}
		}

		foreach (PlacementInfo p in remove)
		{
			info.Remove(p);
		}
	}


	/// <summary>
	/// エフェクトの再生
	/// </summary>
	/// <param name="index">エフェクトの番号.</param>
	/// <param name="position">再生する位置.</param>
	public void PlayEffect(int index, Vector3 position)
	{
		// Out-of-range indices fall back to the last effect: length 3 and index 5 play index 2,
		// and an empty array plays nothing.
		if (index >= getEffects.Length)
		{
			index = getEffects.Length - 1;
		}

		if (index >= 0)
		{
			ObjectManager.Instantiate(getEffects[index], position, null);
		}
	}



	/// <summary>
	/// サウンドの再生
	/// </summary>
	/// <param name="index">サウンドの番号.</param>
	public void PlaySound(int index)
	{
		// Same clamping as PlayEffect, applied to sounds.
		if (index >= getSounds.Length)
		{
			index = getSounds.Length - 1;
		}

		if (index >= 0)
		{
			SoundPlayer.PlayOneShot(getSounds[index]);
		}
	}


	
	//--------------------------------------------------
	// 公開プロパティ
	//--------------------------------------------------
	//

	/// <summary>
	/// <para>bool. 初期化に設定したフラグ ( 読み込み専用 )</para>
	/// <para>置いたアイテムのコンボ数を増やす.</para>
	/// </summary>
	public bool IsComboScore
	{
		get
		{
			return comboFactor;
		}
	}

}
