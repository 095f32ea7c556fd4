/*
 * Tiles a sprite by giving it its own copy of its atlas and material, with a texture scale equal
 * to how many times the sprite's original rect fits into the transform's scale. OnAwake records
 * the sprite's outer rect; OnResume computes the scale and offset and builds or updates the copy.
 * Each orientation change reruns OnResume while the component is enabled.
 */
using UnityEngine;

/// <summary>
/// 非 Batchable なウィジェットのタイリング（繰り返し）
/// </summary>
[AddComponentMenu("FU2/UI/UI Widget Tiling")]
public class UIWidgetTiling : FU2Behaviour
{
	/// <summary>
	/// Transform
	/// </summary>
	private Transform cachedTransform;

	/// <summary>
	/// 元のスプライト矩形
	/// </summary>
	private Rect originalRect;

	private UISprite targetSprite;

	/// <summary>
	/// 差し替え用アトラス
	/// </summary>
	private UIAtlas replaceAtlas;

	protected override void OnAwake()
	{
		if (cachedTransform == null)
		{
			cachedTransform = transform;
		}

		targetSprite = GetComponent<UISprite>();
		originalRect = targetSprite.GetAtlasSprite().outer;
	}

	protected override void OnResume()
	{
		// タイリングの計算します
		float scaleX = (cachedTransform.localScale.x / originalRect.width);
		float scaleY = (cachedTransform.localScale.y / originalRect.height);
		// E.g. localScale.x 250 over a rect 100 wide gives scale 2.5 and offset -0.5, so the UVs
		// run from -0.5 to 2: half a tile, then two whole tiles.
		float offsetX = (Mathf.Floor(scaleX) - scaleX);
		float offsetY = (Mathf.Floor(scaleY) - scaleY);

		// Only the first call copies the atlas and material; later calls, such as those from
		// orientation changes, update the existing copy.
		if (replaceAtlas == null)
		{
			// 複製しておく
			replaceAtlas = (UIAtlas)Instantiate(targetSprite.atlas);
			targetSprite.atlas = replaceAtlas;

			// アトラスを上書きします
			Material newMaterial = new Material(targetSprite.atlas.spriteMaterial);
			newMaterial.mainTextureScale = new Vector2(scaleX, scaleY);
			newMaterial.mainTextureOffset = new Vector2(offsetX, offsetY);
			
			targetSprite.atlas.spriteMaterial = newMaterial;
		}
		else
		{
			// 既に設定してある場合はアトラスを変更しない.
			targetSprite.atlas.spriteMaterial.mainTextureScale = new Vector2(scaleX, scaleY);
			targetSprite.atlas.spriteMaterial.mainTextureOffset = new Vector2(offsetX, offsetY);
		}
	}


	private void OnDestroy()
	{
		if (replaceAtlas != null)
		{
			// Destroys the material and atlas copy made in OnResume, not the atlas the sprite
			// started with.
			GameObject.Destroy(replaceAtlas.spriteMaterial);
			GameObject.Destroy(replaceAtlas.gameObject);
		}
	}


	private void OnEnable()
	{
		SceneManager.ChangeOrientationEvent += this.OnResume;
	}

	private void OnDisable()
	{
		SceneManager.ChangeOrientationEvent -= this.OnResume;
	}
}
