/*
 * Fits the UI to a design screen size. It computes a letterbox or pillarbox viewport and a
 * corrected virtual resolution, then applies them to the child UICameras and the UIRoot. OnStart
 * runs Calculate, and runs Setup only if Calculate reports a change; Setup reads the corrected
 * height that Calculate left behind. The design size and ratio-keep mode come from the inspector
 * when overrideSetting is on, otherwise from ApplicationDefine.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIRootのスクリーンサイズを変更.
/// </summary>
[AddComponentMenu("FU2/UI/UI Root Screen Size")]
[ExecuteInEditMode]
public class UIRootScreenSize : FU2Behaviour
{
	/// <summary>
	/// Orthographic size given to each orthographic child camera; the UIRoot height becomes the
	/// corrected height divided by this value.
	/// </summary>
	public const float EDITOR_ORTHOGRAPHICSIZE = 4;

	/// <summary>
	/// 向きの種類.
	/// </summary>
	public enum OrientationType
	{
		None,
		Horizontal,
		Vertical
	}

	[CallFunction("DrawRatioKeep", false)]
	[DisplayName("画面比率の維持")]
	public ApplicationDefine.RatioKeep ratioKeep;
	
	// 計算結果の向き.
	private OrientationType orientation;
	// 計算結果の画面サイズ.
	private int correctionWidth;
	private int correctionHeight;
	// 計算結果のViewport.
	private Rect viewportRect;

	[DisplayName("Override"), Tooltip("チェックを入れなければApplicationDefineの設定が使用されます。")]
	public bool overrideSetting = true;
	[CallFunction("DrawScreenSize", false)]
	[DisplayName("画面サイズ")]
	public Vector2i screenSize = new Vector2i(512, 512);

	/// <summary>
	/// Fit ratio from the last Calculate that ran with a ratio-keep mode; it stays 1 until then.
	/// </summary>
	private float screenRatio = 1;

	protected override void OnStart()
	{
		if (Calculate())
		{
			Setup();
		}
	}

	/// <summary>
	/// 補正値の計算.
	/// </summary>
	/// <returns></returns>
	public bool Calculate()
	{
		// A zero-sized screen would divide by zero below, so it returns false and OnStart skips
		// Setup.
		if (Screen.width == 0 || Screen.height == 0)
		{
			return false;
		}

		int beforeCorrectionWidth = correctionWidth;
		int beforeCorrectionHeight = correctionHeight;
		float x = 0;
		float y = 0;
		float width = 1;
		float height = 1;
		if (RatioKeep != 0)
		{
			float widthRatio = (float)Screen.width / ScreenWidth;
			float heightRatio = (float)Screen.height / ScreenHeight;

			// A screen relatively wider than the design means fitting to its height; a fixed
			// orientation in the mode overrides this test, with Vertical forcing the fit to
			// height.
			bool isWideScreen = widthRatio > heightRatio;

			if (ApplicationDefine.GetRatioKeepOrientation(RatioKeep) != ApplicationDefine.RatioKeepOrientation.Auto)
			{
				isWideScreen = (ApplicationDefine.GetRatioKeepOrientation(RatioKeep) == ApplicationDefine.RatioKeepOrientation.Vertical);
			}

			if (isWideScreen)
			{
				// 縦幅に合わせる.
				screenRatio = heightRatio;

				// E.g. a 640x960 design on a 1280x960 screen gives widthRatio 2 and heightRatio 1,
				// so width = 640/1280 = 0.5 and x = 0.25, a centered half-width viewport.
				width = (ScreenWidth * heightRatio) / Screen.width;
				x = (1f - width) / 2f;
				orientation = OrientationType.Vertical;
			}
			else
			{
				// 横幅に合わせる.
				screenRatio = widthRatio;

				height = (ScreenHeight * widthRatio) / Screen.height;
				y = (1f - height) / 2f;
				orientation = OrientationType.Horizontal;
			}

			if (ApplicationDefine.GetRatioKeepDesign(RatioKeep) == ApplicationDefine.RatioKeepDesign.Solid)
			{
				// Height exceeds 1 only when a forced fit to width meets a screen relatively wider
				// than the design; the corrected height then shrinks by that factor before the
				// viewport is clamped to the screen.
				if (height > 1f)
				{
					correctionWidth = Mathf.CeilToInt(ScreenWidth / width);
					correctionHeight = Mathf.CeilToInt(ScreenHeight / height);
				}
				else
				{
					correctionWidth = ScreenWidth;
					correctionHeight = ScreenHeight;
				}

				x = Mathf.Clamp(x, 0f, 1f);
				y = Mathf.Clamp(y, 0f, 1f);
				width = Mathf.Clamp(width, 0f, 1f);
				height = Mathf.Clamp(height, 0f, 1f);
			}
			else
			{
				// The viewport stays full screen here and the virtual resolution grows instead:
				// with the 0.5 width above, correctionWidth becomes 1280 and correctionHeight
				// stays 960.
				correctionWidth = Mathf.CeilToInt(ScreenWidth / width);
				correctionHeight = Mathf.CeilToInt(ScreenHeight / height);
				x = 0;
				y = 0;
				width = 1;
				height = 1;
			}
		}
		else
		{
			correctionWidth = ScreenWidth;
			correctionHeight = ScreenHeight;
			x = 0;
			y = 0;
			width = 1;
			height = 1;
		}

		// UI用のカメラのViewportをRatioKeepに合わせて調整する.
		// Solid keeps the design size whatever the aspect, so a changed viewport counts as well.
		Rect beforeViewportRect = viewportRect;
		viewportRect = new Rect(x, y, width, height);
		// Cameras are rewritten, and true returned, only when the correction size or the viewport
		// differs from the previous call.
		if (beforeCorrectionWidth != correctionWidth || beforeCorrectionHeight != correctionHeight || !viewportRect.Equals(beforeViewportRect))
		{
			
			UICamera[] children = GetComponentsInChildren<UICamera>();
			foreach (UICamera child in children) {
				child.camera.rect = viewportRect;
			}
			
			return true;
		}

		return false;
	}


	/// <summary>
	/// スクリーンセットアップ.
	/// </summary>
	public void Setup()
	{
		UIRoot root = GetComponent<UIRoot>();

		if (root != null)
		{
			root.automatic = false;
			// manualWidth,MinimumWidth,MaximumWidthは1280で固定となっている為高さでセットアップ.
			root.manualHeight = root.minimumHeight = root.maximumHeight = (int)(correctionHeight / EDITOR_ORTHOGRAPHICSIZE);
		}

		// UIViewportをここでセットアップすると連鎖的にUICameraが更新されViewportが上書きされるので.
		// ループが終了し確定するまでUIViewportは一次保存する.
		List<UIViewport> uiViewportList = new List<UIViewport>();

		// Passing true includes inactive cameras, so disabled UI cameras get set up too.
		UICamera[] children = GetComponentsInChildren<UICamera>(true);
		if (children != null) {
			foreach (UICamera child in children) {
				if (child.camera.orthographic == true)
				{
					// オーソグラフィック.
					child.camera.orthographicSize = EDITOR_ORTHOGRAPHICSIZE;
				}
				else if (child is UICameraPerspective && ApplicationDefine.GetRatioKeepOrientation(RatioKeep) == ApplicationDefine.RatioKeepOrientation.Horizontal)
				{
					// プロジェクション.
					// atan(量) * 2
					// 量 = 0.5f * correctionHeight / D
					float tangent = ((UICameraPerspective)child).Tangent;
					float D = ScreenHeight * 0.5f / tangent;
					// D is the distance at which the design height fills the original angle; the
					// angle is then refit so the corrected height fills it, e.g. tangent 0.577,
					// design 960 and corrected 1280 give about 75.2°.
					float angle = Mathf.Atan(0.5f * CorrectionHeight / D) * 2 * Mathf.Rad2Deg;
					child.camera.fieldOfView = angle;
				}
				
				// カメラに登録されたViewportを取得しておく.
				UIViewport uiViewport = child.GetComponent<UIViewport>();
				if (uiViewport != null)
				{
					// 見つかった.
					uiViewportList.Add(uiViewport);
				}
			}
		}

		foreach (UIViewport uiViewport in uiViewportList)
		{
			Rect viewRect = uiViewport.sourceCamera.rect;
			// E.g. a source camera viewport of height 0.5 gives 4 / 0.5 = 8.
			uiViewport.fullSize = EDITOR_ORTHOGRAPHICSIZE / viewRect.height;
		}
	}

	public ApplicationDefine.RatioKeep RatioKeep
	{
		get
		{
			// overrideSetting switches these values between this component's own fields and
			// ApplicationDefine.
			return overrideSetting ? ratioKeep : ApplicationDefine.ScreenRatioKeep;
		}
	}

	public int ScreenWidth
	{
		get
		{
			return overrideSetting ? screenSize.x : ApplicationDefine.ScreenWidth;
		}
	}

	public int ScreenHeight
	{
		get
		{
			return overrideSetting ? screenSize.y : ApplicationDefine.ScreenHeight;
		}
	}

	public float ScreenRatio
	{
		get
		{
			return overrideSetting ? screenRatio : ApplicationDefine.ScreenRatio;
		}
	}

	public int CorrectionWidth
	{
		get
		{
			return correctionWidth;
		}
	}

	public int CorrectionHeight
	{
		get
		{
			return correctionHeight;
		}
	}

	public OrientationType Orientation
	{
		get
		{
			return orientation;
		}
	}

	/// <summary>
	/// 上位コンポーネントを取得.
	/// ViewPortから使用する事を想定.
	/// </summary>
	/// <param name="transform"></param>
	/// <returns></returns>
	public static UIRootScreenSize GetComponent(Transform transform)
	{
		// WebView.Start calls this with its own transform and falls back to the ApplicationDefine
		// values when it returns null.
		return Utility.FindParentComponent<UIRootScreenSize>(transform);
	}


	#region インスペクタ描画用メソッド
	public void DrawRatioKeep(AttributeVariable variable)
	{
	}

	public void DrawScreenSize(AttributeVariable variable)
	{
	}
	#endregion
}
