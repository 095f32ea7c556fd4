/*
 * Places a dialog element at a screen-edge or centre anchor in world space, using DialogManager's
 * camera. The anchor is recomputed only when the screen size changes; on every other frame the
 * cached world position is re-applied relative to the parent. With Center and centerFix, the
 * element instead follows the dialog parent of an enclosing DialogAnimation. OnStart records the
 * designer's local position and runs LateUpdate once, so the element is placed before its first
 * frame.
 */
using UnityEngine;

/// <summary>
/// Dialog anchor.
/// </summary>
[AddComponentMenu("FU2/Dialog/Dialog Anchor")]
[ExecuteInEditMode()]
public class DialogAnchor : FU2Behaviour
{
	/// <summary>
	/// Selects which of the nine screen points the anchor maps to. The x choice uses the left,
	/// centre or right column and the y choice uses the bottom, middle or top row.
	/// </summary>
	[DisplayNameAttribute("アンカー位置")] public UIAnchor.Side side = UIAnchor.Side.Center;
	/// <summary>
	/// Pushes edge anchors one full screen further out. For example, Right on a 1280x720 screen
	/// gives x = 2560, and Left gives x = -1280.
	/// </summary>
	[DisplayNameAttribute("画面外"), ShowNotIfProperty("side", UIAnchor.Side.Center)] public bool offScreen = false;
	[DisplayNameAttribute("演出を無視して中央に固定"), ShowIfProperty("side", UIAnchor.Side.Center)] public bool centerFix = false;

	private int screenWidth = 0;
	private int screenHeight = 0;
	private Vector3 basePosition = Vector3.zero;
	private Vector3 anchorPosition = Vector3.zero;
	/// <summary>
	/// Set only when a parent DialogAnimation is found, and then used only by centerFix.
	/// </summary>
	private Transform dialogParent = null;

	protected override void OnStart()
	{
		basePosition = transform.localPosition;

		// When an enclosing DialogAnimation is found, its dialogParent becomes the target that
		// centerFix sticks to.
		DialogAnimation anim = Utility.FindParentComponent<DialogAnimation>(transform);
		if (anim != null)
		{
			dialogParent = anim.dialogParent;
		}

		LateUpdate();
	}

	private void LateUpdate()
	{
		// Without a manager there is no camera to convert screen points, so nothing is moved.
		if (DialogManager.Instance == null)
		{
			return;
		}

		Transform thisTransform = transform;
		Transform parentTransform = thisTransform.parent;

		// Both sizes start at 0, so the first call always computes the anchor, as long as the
		// screen is not zero-sized.
		if (screenWidth != Screen.width || screenHeight != Screen.height)
		{
			screenWidth = Screen.width;
			screenHeight = Screen.height;

			Vector3 anchorScreen = Vector3.zero;

			if (side == UIAnchor.Side.Center || side == UIAnchor.Side.Top || side == UIAnchor.Side.Bottom)
			{
				anchorScreen.x = (float)Screen.width * 0.5f;
			}
			else if (side == UIAnchor.Side.Left || side == UIAnchor.Side.TopLeft || side == UIAnchor.Side.BottomLeft)
			{
				anchorScreen.x = (offScreen) ? -(float)Screen.width : 0.0f;
			}
			else if (side == UIAnchor.Side.Right || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.BottomRight)
			{
				anchorScreen.x = (float)Screen.width * ((offScreen) ? 2.0f : 1.0f);
			}

			if (side == UIAnchor.Side.Center || side == UIAnchor.Side.Left || side == UIAnchor.Side.Right)
			{
				anchorScreen.y = (float)Screen.height * 0.5f;
			}
			else if (side == UIAnchor.Side.Top || side == UIAnchor.Side.TopLeft || side == UIAnchor.Side.TopRight)
			{
				// Screen y runs from 0 at the bottom edge, so Top maps to height, or to 2 * height when
				// offScreen.
				anchorScreen.y = (float)Screen.height * ((offScreen) ? 2.0f : 1.0f);
			}
			else if (side == UIAnchor.Side.Bottom || side == UIAnchor.Side.BottomLeft || side == UIAnchor.Side.BottomRight)
			{
				anchorScreen.y = (offScreen) ? -(float)Screen.height : 0.0f;
			}

			// anchorScreen.z stays 0, so the screen point is converted at zero depth from the main
			// camera.
			thisTransform.position = DialogManager.Instance.mainCamera.ScreenToWorldPoint(anchorScreen);

			Vector3 localPosition = thisTransform.localPosition;

			// Top and Bottom keep the designer's x, and Left and Right keep the designer's y.
			// Corners and Center take both axes from the anchor.
			if (side == UIAnchor.Side.Top || side == UIAnchor.Side.Bottom)
			{
				localPosition.x = basePosition.x;
			}

			if (side == UIAnchor.Side.Left || side == UIAnchor.Side.Right)
			{
				localPosition.y = basePosition.y;
			}

			thisTransform.localPosition = localPosition;

			// Cached in world space so that later frames can offset it by the parent without
			// converting again.
			anchorPosition = thisTransform.position;
		}

		if (side == UIAnchor.Side.Center && centerFix)
		{
			if (dialogParent != null)
			{
				thisTransform.position = dialogParent.position;
			
				// Dividing by the parent chain's world scale cancels that scale, so the element
				// keeps unit size while its parent animates.
				Vector3 scale = dialogParent.lossyScale;
				scale.x = 1.0f / scale.x;
				scale.y = 1.0f / scale.y;
				scale.z = 1.0f / scale.z;
				thisTransform.localScale = scale;
			}
			else
			{
				thisTransform.localPosition = Vector3.zero;
				thisTransform.localScale = Vector3.one;
			}
		}
		else if (parentTransform != null)
		{
			// Adding the parent's world position moves this object along with the parent as it
			// animates.
			thisTransform.position = anchorPosition + parentTransform.position;
		}

		// Applied last so every branch ends with the element at a local z of 0.
		Utility.Operation.SetLocalPositionZ(thisTransform, 0.0f);
	}
}
