/*
 * Keeps a chosen pivot point of the widgets under this object at its local origin by shifting
 * every direct child. Each Update measures the widget bounds relative to this transform. On the
 * first run, or when their size or the selected pivot changes, it moves the children so that the
 * chosen point lands on the origin, then records the size and pivot.
 */
using UnityEngine;

/// <summary>
/// ウィジェットのピボットを変更.
/// localPositionがピボットの位置になる様に、子オブジェクトの位置を変更する.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("FU2/UI/UI Pivot")]
public class UIPivot : FU2Behaviour
{
	#region プロパティ
	//--------------------------------------------------

	/// <summary>
	/// ピボット.
	/// </summary>
	public enum Pivot
	{
		[DisplayName("左上")]
		TopLeft = 0,
		[DisplayName("上")]
		Top,
		[DisplayName("右上")]
		TopRight,
		[DisplayName("左")]
		Left,
		[DisplayName("中央")]
		Center,
		[DisplayName("右")]
		Right,
		[DisplayName("左下")]
		BottomLeft,
		[DisplayName("下")]
		Bottom,
		[DisplayName("右下")]
		BottomRight
	}

	private Transform myTransform;
	private bool isInitialized = false;
	[DisplayName("ピボット位置")]
	[SerializeField] private Pivot pivot = Pivot.Center;
	private Pivot currentPivot = Pivot.Center;
	private Vector3 currentSize = Vector3.zero;

	//--------------------------------------------------
	#endregion
	#region 初期化・破棄
	//--------------------------------------------------

	/// <summary>
	/// アウェイク.
	/// </summary>
	protected override void OnAwake()
	{
		myTransform = transform;
	}

	/// <summary>
	/// アップデート
	/// </summary>
	void Update()
	{
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(myTransform, myTransform);

		// Only the size is compared, not the center, so widgets that move without resizing leave
		// the children where they are.
		if (!isInitialized || currentSize != bounds.size || currentPivot != pivot)
		{
			Vector3 boundsHalf = Vector3.zero;
			boundsHalf.x = bounds.size.x * 0.5f;
			boundsHalf.y = bounds.size.y * 0.5f;

			Vector3 offset = Vector3.zero;


			// Negating the center puts the bounds' center on the origin, which already fits
			// Center; the edge pivots then shift by half the size.
			offset -= bounds.center;

			if (pivot == Pivot.Left || pivot == Pivot.TopLeft || pivot == Pivot.BottomLeft)
			{
				offset.x += boundsHalf.x;
			}
			else if (pivot == Pivot.Right || pivot == Pivot.TopRight || pivot == Pivot.BottomRight)
			{
				offset.x -= boundsHalf.x;
			}

			// E.g. bounds of 100x40 centered on the origin with TopLeft give an offset of (+50,
			// -20), which moves the top-left corner to the origin.
			if (pivot == Pivot.Top || pivot == Pivot.TopLeft || pivot == Pivot.TopRight)
			{
				offset.y -= boundsHalf.y;

			}
			else if (pivot == Pivot.Bottom || pivot == Pivot.BottomLeft || pivot == Pivot.BottomRight)
			{
				offset.y += boundsHalf.y;
			}


			int count = myTransform.childCount;
			for (int i = 0; i < count; i++)
			{
				Transform child = myTransform.GetChild(i);
				child.localPosition += offset;
			}


			// 聖域.
			{
				currentPivot = pivot;
				currentSize = bounds.size;
				isInitialized = true;
			}
		} // if (!isInitialized || currentSize != bounds.size || currentPivot != pivot)
	}

	//--------------------------------------------------
	#endregion
}
