/*
 * Spawns bonus-area items just ahead of the camera while play is on. OnResume picks the placement
 * data and clears the playing flag. Play picks an area loop and resets the spawn cursor. Each
 * Update then places whole areas until the cursor passes the screen's right edge plus overSize.
 * Stop destroys everything spawned, and OnDrawGizmos previews one default area in the editor.
 */
using UnityEngine;

public class GameBonusManager : FU2Behaviour<GameBonusManager> {

	[DisallowNullOrEmpty]
	[SerializeField][BeginGroup("ボーナスエリアのアイテム配置管理")][DisplayName("デフォルトの配置情報")]
	BonusPlacement defaultPlacement;
	
	[Tooltip("アイテムを作成しておく画面外の距離です。\n画面右端からこの距離だけ進んだところからアイテムが作成されていきます。")]
	[SerializeField][BeginGroup("ボーナスエリアの情報")][DisplayName("画面外までの距離")]
	float overSize = 5.0f;

	[SerializeField][BeginGroup("デバッグ情報")][DisplayName("配置グループの表示")]
	bool drawItemPreview = false;
	[SerializeField][DisplayName("配置グループのパーツ番号")]
	int previewIndex = 0;
	[SerializeField][DisplayName("配置グループの繰り返し数")]
	int previewLoopCount = 2;


	/// <summary>
	/// Set in OnResume; Play and Update index into its areaLoop and area arrays.
	/// </summary>
	BonusPlacement placement;
	bool isPlaying = false;

	int areaType = 0;
	/// <summary>
	/// World x where the next area starts; it only grows during play.
	/// </summary>
	float distance = 0.0f;
	/// <summary>
	/// partsIndex and partsCount walk the chosen loop's parts, and each part places its area
	/// loopCount times before moving on.
	/// </summary>
	int partsIndex = 0;
	int partsCount = 0;
#region FU2Behaviour
	protected override void OnResume() {
		// 配置データを作成
		if(string.IsNullOrEmpty(ServerData.bonusPlacementAsset)) {
			placement = defaultPlacement;
		} else {
			placement = AssetBundleManager.GetObject<BonusPlacement>(ServerData.bonusPlacementAsset);
		}

		// 初期状態
		isPlaying = false;
	}
#endregion
	void Update() {
		if(!isPlaying) return;
		
		// With a right edge of 10, overSize 5, a start of -10 and area.distance 4, areas are
		// placed at -10, -6, -2, 2, 6, 10 and 14, and the loop stops once distance reaches 18.
		while(distance < GameCamera.Instance.ScreenBounds.max.x + overSize) {

			BonusPlacement.AreaLoop areaLoop = placement.areaLoop[areaType];
			BonusPlacement.Parts parts = areaLoop.parts[partsIndex];
			BonusPlacement.Area area = placement.area[parts.areaIndex];
			foreach(BonusPlacement.Item item in area.item) {

				string assetName = ServerData.itemAssets[item.id];
				ItemAsset asset = AssetBundleManager.GetObject<ItemAsset>(assetName);
				// Parented to this object, so Stop can find and destroy it.
				GameObject gameItemObject = ObjectManager.Instantiate(asset.gameItemObject, transform, true); // ゲーム中にInstantiateバグが発生するので、回避
				gameItemObject.name = "[" + area + "] (" + item.pos.x + ", " + item.pos.y + ")";
				gameItemObject.tag = "Item";

				// Colliderを表示オブジェクトに設定
				GameDebug.Instance.CreateColliderPrimitive(gameItemObject, GameDebug.ColliderVisible.Item);

				// 座標を設定
				gameItemObject.transform.localPosition = new Vector3(distance + item.pos.x, item.pos.y, 0);

				// Z座標を再設定
				if(gameItemObject.collider is BoxCollider) {
					BoxCollider box = gameItemObject.collider as BoxCollider;
					box.center = new Vector3(box.center.x, box.center.y, -1);
				} else if (gameItemObject.collider is SphereCollider) {
					SphereCollider sphere = gameItemObject.collider as SphereCollider;
					sphere.center = new Vector3(sphere.center.x, sphere.center.y, -1);
				}

				gameItemObject.GetComponent<GameItemObject>().Initialize(asset);
			}
			distance += area.distance;
			partsCount++;
			// With loopCount 2, the same area is placed twice, then the cursor moves to the next
			// part.
			if(partsCount >= parts.loopCount) {
				partsIndex++;
				partsCount = 0;
				// Once clamped, the last part repeats for the rest of play.
				if(partsIndex >= areaLoop.parts.Length) {
					// 存在しないところのデータが欲しいようなら、最後のパーツを繰り返す
					partsIndex = areaLoop.parts.Length - 1;
				}
			}
		}
	}

	public void Play(int index) {
		areaType = index;
		// Only indexes past the end are clamped to the last loop.
		if(areaType >= placement.areaLoop.Length) {
			// 存在しないところのデータが欲しいようなら、最後のエリアループを繰り返す
			areaType = placement.areaLoop.Length - 1;
		}
		distance = GameCamera.Instance.ScreenBounds.min.x; // アイテム作成処理を即呼べるように、ゲーム中で動かないカメラの最小座標を原点にする
		partsIndex = 0;
		partsCount = 0;

		isPlaying = true;
	}

	public void Stop() {
		// Removes every child, which includes all items spawned by Update.
		foreach(Transform child in transform) {
			ObjectManager.Destroy(child.gameObject);
		}
		isPlaying = false;
	}

	void OnDrawGizmos() {
		if(!Application.isPlaying &&
			drawItemPreview) {
			// デフォルトの配置情報の範囲外を指定されているなら処理しない。
			if(previewIndex < 0 || previewIndex >= defaultPlacement.area.Length) return;
			BonusPlacement.Area area = defaultPlacement.area[previewIndex];
			// Draws previewLoopCount copies spaced area.distance apart, each with a red line at
			// its start; colors depend on item id, and unlisted ids are white.
			for(int j = 0; j < previewLoopCount; j++) {
				float distance = area.distance * j;
				foreach(BonusPlacement.Item item in area.item) {
					Vector3 pos = new Vector3(distance + item.pos.x, item.pos.y, transform.position.z);
					switch(item.id) {
						case "0":
							Gizmos.color = Color.green;
							break;
						case "1":
							Gizmos.color = Color.green;
							break;
						case "2":
							Gizmos.color = Color.magenta;
							break;
						case "3":
							Gizmos.color = Color.cyan;
							break;
						case "4":
							Gizmos.color = Color.yellow;
							break;
						case "5":
							Gizmos.color = Color.red;
							break;
						case "6":
							Gizmos.color = Color.blue;
							break;
						default:
							Gizmos.color = Color.white;
							break;
					}
					Gizmos.DrawSphere(pos, 0.5f);
				}
				Gizmos.color = Color.red;
				Gizmos.DrawLine(new Vector3(distance, 20, transform.position.z), new Vector3(distance, -20, transform.position.z));
			}
		}
	}
}
