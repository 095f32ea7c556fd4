/*
 * Pages are the active children of a grid. Moving to a page shifts the grid left by one cell width
 * per page and reports the new page through onCurrentPageChange when it changes.
 */
using UnityEngine;

/// <summary>
/// グリッドの子をページとして、1ページずつスクロールさせる
/// </summary>
[AddComponentMenu("FU2/UI/Scroll Changer")]
public class ScrollChanger : MonoBehaviour
{
	public enum ScrollType
	{
		/// <summary>スクロールして移動する</summary>
		Smooth,
		/// <summary>すぐに移動する</summary>
		Immediate,
	}

	public enum ChangeType
	{
		Increment,
		Decrement,
		SkipMin,
		SkipMax,
		Input,
	}

	[DisplayName("ページのグリッド")]
	public UIGrid grid;

	/// <summary>ページが変わった時に呼ばれる</summary>
	public System.Action<int> onCurrentPageChange;

	int currentPage = 0;

	public int NumberOfPage
	{
		get
		{
			// Inactive children are not counted, so hidden pages take no slot.
			int count = 0;
			foreach (Transform child in grid.transform)
			{
				if (child.gameObject.activeSelf) ++count;
			}
			return count;
		}
	}

	public int CurrentPage
	{
		get { return currentPage; }
		set { ChangePage(value, ScrollType.Immediate); }
	}

	/// <summary>ページを変える(範囲外はページ数に収める)</summary>
	public void ChangePage(int page, ScrollType scrollType)
	{
		// With zero pages, the upper bound is Max(-1, 0) = 0, so the page becomes 0.
		page = Mathf.Clamp(page, 0, Mathf.Max(NumberOfPage - 1, 0));
		Vector3 position = grid.transform.localPosition;
		// For example, page 2 with cellWidth 300 puts the grid at x = -600.
		position.x = -page * grid.cellWidth;
		grid.transform.localPosition = position;
		// The position is always rewritten, but the callback fires only on a real page change.
		if (page == currentPage) return;
		currentPage = page;
		if (onCurrentPageChange != null) onCurrentPageChange(page);
	}

	/// <summary>ページを並べ直す</summary>
	public void Reposition()
	{
		grid.Reposition();
		// Applies the current page again after the grid lays out its children.
		ChangePage(currentPage, ScrollType.Immediate);
	}
}
