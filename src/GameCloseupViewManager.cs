/*
 * Builds a randomly chosen set of close-up backgrounds. OnResume picks one Background group,
 * instantiates its three fixed backgrounds, loads its random prefabs and places the first one.
 * NextCreate places each later view further along x, and GameCloseupView calls it when a placed
 * view passes off the screen, so one view is added for each one removed. Views cycle through a
 * shuffled order that is drawn once per OnResume and then repeats.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム中のカメラが接近して映す背景を管理する.
/// </summary>
public class GameCloseupViewManager : FU2Behaviour<GameCloseupViewManager>
{
	//--------------------------------------------------
	// 定義
	//--------------------------------------------------
	//

	/// <summary>
	/// 近距離背景を複数作るための定義.
	/// </summary>
	[System.Serializable]
	public class Background
	{
		/// <summary>
		/// ノーマル背景以外が量産背景でかぶるのを防ぐためのリソースパス.
		/// </summary>
		[DisplayName("通常背景のリソースパス")]
		public string bg2Path = string.Empty;
		[DisplayName("ボーナス背景のリソースパス")]
		public string bg3Path = string.Empty;
		[DisplayName("突入時背景のリソースパス")]
		public string bonusPath = string.Empty;

		/// <summary>
		/// ランダムで出現する背景のリソースパス.
		/// </summary>
		[DisplayName("近距離背景のリソースパス")]
		public string[] prefabPath = new string[0];
	}



	//--------------------------------------------------
	// 非公開フィールド
	//--------------------------------------------------
	//

	/// <summary>
	/// 量産背景を作成する位置.
	/// </summary>
	[SerializeField, DisplayName("通常背景の作成位置")]
	private Transform bg2Parent;

	/// <summary>
	/// ボーナス背景を作成する位置.
	/// </summary>
	[SerializeField, DisplayName("ボーナス背景の作成位置")]
	private Transform bg3Parent;

	/// <summary>
	/// 突入時背景を作成する位置.
	/// </summary>
	[SerializeField, DisplayName("突入時背景の作成位置")]
	private Transform bonusParent;

	/// <summary>
	/// 現在のグループ.
	/// </summary>
	private int currentGroup;

	/// <summary>
	/// 現在の背景.
	/// </summary>
	private int currentIndex;

	/// <summary>
	/// ランダムの配置.
	/// </summary>
	private List<int> randomIndex = new List<int>();

	/// <summary>
	/// 距離.
	/// </summary>
	private float distance;

	/// <summary>
	/// ロードされた背景プレハブ一覧.
	/// </summary>
	private GameObject[] loadedPrefabs;



	//--------------------------------------------------
	// 公開フィールド
	//--------------------------------------------------
	//

	/// <summary>
	/// 背景が最初に表示される距離.
	/// </summary>
	[SerializeField, BeginGroup("近距離背景のパラメータ"), DisplayName("出現する最初の距離")]
	private float firstDistance = 100f;

	/// <summary>
	/// ランダムでの背景が再度表示されるまでの距離.
	/// </summary>
	[SerializeField, DisplayName("再度出現するまでの間隔")]
	private float intervalDistance = 100f;

	/// <summary>
	/// ランダムで出現する背景.
	/// </summary>
	[SerializeField, DisplayName("ランダム背景の一覧")]
	private Background[] background = new Background[0];
	
	
		
	//--------------------------------------------------
	// 初期化
	//--------------------------------------------------
	//
	
	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void OnResume()
	{
		// With no groups, the earlier state is left unchanged and nothing is created.
		if (background.Length == 0)
		{
			return;
		}

		currentIndex = 0;
		randomIndex = new List<int>();
		distance = firstDistance;

		// Integer Random.Range excludes its upper bound, so every result is a valid group index.
		currentGroup = Random.Range(0, background.Length);

		Background b = background[currentGroup];

		ObjectManager.Instantiate(Resources.Load(b.bg2Path, typeof(GameObject)) as GameObject, bg2Parent);
		ObjectManager.Instantiate(Resources.Load(b.bg3Path, typeof(GameObject)) as GameObject, bg3Parent);
		ObjectManager.Instantiate(Resources.Load(b.bonusPath, typeof(GameObject)) as GameObject, bonusParent);

		// Prefabs are loaded once here, so NextCreate only has to instantiate them.
		loadedPrefabs = new GameObject[b.prefabPath.Length];
		for (int i = 0, max = loadedPrefabs.Length; i < max; i++)
		{
			loadedPrefabs[i] = Resources.Load(b.prefabPath[i], typeof(GameObject)) as GameObject;
		}

		for (int i = 0, max = b.prefabPath.Length; i < max; i++)
		{
			randomIndex.Add(i);
		}
		// randomIndex now holds 0 to n-1 in shuffled order, for example 2, 0, 1 for three prefabs.
		Utility.ShuffleList(ref randomIndex);
		
		// With no random prefabs NextCreate is never called, which keeps it from indexing an empty
		// list.
		if (randomIndex.Count != 0)
		{
			NextCreate();
		}
	}


	/// <summary>
	/// 次の近距離背景生成を行う.
	/// </summary>
	public void NextCreate()
	{
		GameObject view = ObjectManager.Instantiate(loadedPrefabs[randomIndex[currentIndex]], base.transform);
		// Each view is named after its x offset, for example 100, 200 and 300 when firstDistance
		// and intervalDistance are both 100.
		view.name = distance.ToString();

		view.transform.localPosition = new Vector3(distance, 0, 0);
		distance += intervalDistance;
		
		currentIndex++;
		// The index wraps to the start of the same shuffled order; a new order only comes from
		// OnResume.
		if (currentIndex >= randomIndex.Count)
		{
			currentIndex = 0;
		}
	}
}
