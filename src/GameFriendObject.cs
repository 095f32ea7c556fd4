/*
 * Dresses an obstacle as a friend: CreateFriend stores the costume and an optional icon, then
 * shows the icon on its own material or hides the icon mesh, and MarkerIcon supplies that icon to
 * the off-screen marker.
 */
using UnityEngine;

/// <summary>
/// フレンド応援とする障害物オブジェクト.
/// </summary>
public class GameFriendObject : GameObstacleObject
{
	//--------------------------------------------------
	// 非公開フィールド
	//--------------------------------------------------
	//

	/// <summary>
	/// アイコンを貼り付けているメッシュ.
	/// </summary>
	[SerializeField, DisplayName("アイコンを貼るメッシュ")]
	private MeshRenderer iconMesh;

	/// <summary>
	/// アイコンのシェーダー.
	/// </summary>
	[SerializeField, DisplayName("アイコンのシェーダー")]
	private Shader iconShader;

	/// <summary>
	/// 衣装の情報.
	/// </summary>
	private CostumeAsset costume;

	/// <summary>
	/// アイコン素材.
	/// </summary>
	private Material iconMaterial = null;

	/// <summary>
	/// アイコンをセットするテクスチャ.
	/// </summary>
	private Texture2D iconTexture = null;



	//--------------------------------------------------
	// 公開プロパティ
	//--------------------------------------------------
	//

	/// <summary>
	/// フレンドを画面外表示に出すときに使用する.
	/// </summary>
	public override Texture2D MarkerIcon
	{
		get
		{
			// Without a friend icon the costume's iconNavi is used, which needs CreateFriend to
			// have set costume first.
			if (iconTexture != null)
			{
				return iconTexture;
			}
			return costume.iconNavi;
		}
	}



	//--------------------------------------------------
	// 非公開メソッド
	//--------------------------------------------------
	//

	/// <summary>
	/// 終了処理.
	/// </summary>
	private void OnDestroy()
	{
		if (iconMaterial != null)
		{
			// The material is made in CreateFriend with HideAndDontSave, which Unity does not
			// unload on its own, so it is destroyed together with this object.
			Object.DestroyImmediate(iconMaterial);
		}
	}



	//--------------------------------------------------
	// 公開メソッド
	//--------------------------------------------------
	//

	/// <summary>
	/// 応援コストュームに切り替える.
	/// </summary>
	/// <param name="costume">切り替える衣装の情報.</param>
	/// <param name="iconTex">応援に表示するアイコン.</param>
	public void CreateFriend(CostumeAsset costume, Texture2D iconTex)
	{
		this.costume = costume;
		this.iconTexture = iconTex;


		if (iconTexture != null)
		{
			// Each object gets its own material, so its icon texture is set without touching the
			// shared one.
			iconMaterial = new Material(iconShader);
			iconMaterial.hideFlags = HideFlags.HideAndDontSave;
			iconMaterial.mainTexture = iconTex;
			iconMesh.material = iconMaterial;
		}
		else
		{
			// Without an icon the mesh is hidden and no material is made.
			iconMesh.gameObject.SetActive(false);
		}
	}
}
