using UnityEngine;

/// <summary>
/// AD用のView.
/// iosのみ。
/// </summary>
[AddComponentMenu("FU2/UI/UI AD View")]
public class UIADView : FU2Behaviour
{
	#region プロパティ
	//--------------------------------------------------

	/// <summary>
	/// ピボットの位置.
	/// </summary>
	public enum Pivot
	{
		/// <summary>
		/// Manual is 0, so it is the value of a pivot field that was never set.
		/// </summary>
		[DisplayName("手動")]
		Manual = 0,
		[DisplayName("左上")]
		TopLeft,
		[DisplayName("上")]
		Top,
		[DisplayName("右上")]
		TopRight,
		[DisplayName("右下")]
		BottomLeft,
		[DisplayName("下")]
		Bottom,
		[DisplayName("右下")]
		BottomRight,
	}
	
	[SerializeField, DisplayName("自動サイズにするか"), Tooltip("有効にするとバナーサイズがスクリーンの向きに対応した表示になります。")]
	public bool autoSize;
	[SerializeField, DisplayName("ピボット方向"), Tooltip("")]
	public Pivot pivot;

	//--------------------------------------------------
	#endregion
	#region 初期化・破棄
	//--------------------------------------------------
	private static UIADView instance = null;

	/// <summary>
	/// Awake.
	/// </summary>
	protected override void OnAwake()
	{
		// The static members act on the last instance to Awake. SetPivot before any Awake fails on
		// a null instance.
		instance = this;
	}

	/// <summary>
	/// Resume.
	/// </summary>
	protected override void OnResume()
	{
	}

	/// <summary>
	/// Enabling and disabling the component shows and hides the banner.
	/// </summary>
	private void OnEnable()
	{
		Show();
	}

	private void OnDisable()
	{
		Hide();
	}

	/// <summary>
	/// Destroy.
	/// </summary>
	private void OnDestroy()
	{
	}

	/// <summary>
	/// Shows the bannar.
	/// </summary>
	public static void Show()
	{
	}

	/// <summary>
	/// Hides the bannar.
	/// </summary>
	public static void Hide()
	{
	}

	/// <summary>
	/// Locks the bannar.
	/// </summary>
	public static void Lock()
	{
	}

	/// <summary>
	/// Unlocks the bannar.
	/// </summary>
	public static void Unlock()
	{
	}

	/// <summary>
	/// Gets the size of the banner.
	/// </summary>
	/// <value>The size of the banner.</value>
	public static Vector2 BannerSize
	{
		get
		{
			return Vector2.zero;
		}
	}


	/// <summary>
	/// Position of the AD banner.
	/// </summary>
	public static Vector2 Position
	{
		get
		{
			return Vector2.zero;
		}

		set
		{
		}
	}


	/// <summary>
	/// Whether AD Has been read from the server.
	/// </summary>
	public static bool IsLoadCompleted
	{
		get
		{
			return false;
		}
	}


	/// <summary>
	/// Setups the pivot.
	/// </summary>
	/// <param name="pivot">Pivot.</param>
	public static void SetPivot(Pivot pivot)
	{
		instance.pivot = pivot;
		instance.RePivot();
	}

	/// <summary>
	/// Res the pivot.
	/// </summary>
	private void RePivot()
	{
		// Pivot changes are not applied until the ad reports it has loaded; the pivot field is
		// still stored by SetPivot.
		if (!IsLoadCompleted)
		{
			return;
		}

	}

	//--------------------------------------------------
	#endregion
}
