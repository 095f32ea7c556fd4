/*
 * Shows or hides a scroll cursor for one UIDraggablePanel whenever any panel raises the static
 * stop-scroll event. The handler ignores other panels and reads the Vector4's four components as
 * left, top, right and bottom flags. It hides the cursor when a flag on the side the cursor is
 * placed on is set, so a Center setting on an axis is never hidden by that axis.
 */
using UnityEngine;

[AddComponentMenu("FU2/Controller/DraggablePanel Cursor")]
public class DraggablePanelCursor : FU2Behaviour
{
	private enum HorizontalType
	{
		Left,
		Center,
		Right,
	}
	
	private enum VerticalType
	{
		Top,
		Center,
		Bottom,
	}
	
	[DisplayName("UIDraggablePanel")]
	[SerializeField]
	[DisallowNullOrEmpty]
	private UIDraggablePanel targetDraggalbePanel;
	
	[TooltipAttribute("有効にすると無効時の表示を設定できるようになります。")]
	[SerializeField]
	[DisplayName("無効時の表示があるか")]
	private bool useDisable;
	
	[TooltipAttribute("カーソルが有効なときに表示するオブジェクトを設定します。")]
	[DisplayName("有効時の表示")]
	[DisallowNullOrEmpty]
	[SerializeField]
	private GameObject enableObject;
	
	[TooltipAttribute("カーソルが無効なときに表示するオブジェクトを設定します。")]
	[DisplayName("無効時の表示")]
	[ShowIfProperty("useDisable", true)]
	[SerializeField]
	[DisallowNullOrEmpty]
	private GameObject disableObject;
	
	[DisplayName("横方向")]
	[SerializeField]
	private HorizontalType horizontalType = HorizontalType.Center;
	
	[SerializeField]
	[DisplayName("縦方向")]
	private VerticalType verticalType = VerticalType.Center;
	
	void OnEnable()
	{
		// The event is static and shared by every panel, so the subscription is added here and
		// removed in OnDisable, which keeps a disabled cursor from reacting.
		UIDraggablePanel.StopScrollEvent += UpdateCursor;
	}
	
	void OnDisable()
	{
		UIDraggablePanel.StopScrollEvent -= UpdateCursor;
	}
	
	private void UpdateCursor(UIDraggablePanel draggalbePanel, Vector4 direction)
	{
		if(draggalbePanel != this.targetDraggalbePanel)
		{
			return;
		}
		
		bool enable = true;
		
		// A component counts as set when it is not approximately zero; its sign and size are not
		// used.
		bool left = !Mathf.Approximately(direction.x, 0f);
		bool top = !Mathf.Approximately(direction.y, 0f);
		bool right = !Mathf.Approximately(direction.z, 0f);
		bool bottom = !Mathf.Approximately(direction.w, 0f);
		
		// The horizontal checks use left and right, and the vertical checks use top and bottom.
		if(left == true && right == true)
		{
			if(this.horizontalType == HorizontalType.Left || this.horizontalType == HorizontalType.Right)
			{
				enable = false;
			}
		}
		else
		{
			// With one side set, only a cursor on that side hides; e.g. direction (1,0,0,0) hides
			// a Left cursor and leaves a Right one shown.
			if(left == true && this.horizontalType == HorizontalType.Left)
			{
				enable = false;
			}
			else if(right == true && this.horizontalType == HorizontalType.Right)
			{
				enable = false;
			}
		}
		
		if(top == true && bottom == true)
		{
			if(this.verticalType == VerticalType.Top || this.verticalType == VerticalType.Bottom)
			{
				enable = false;
			}
		}
		else
		{
			if(top == true && this.verticalType == VerticalType.Top)
			{
				enable = false;
			}
			else if(bottom == true && this.verticalType == VerticalType.Bottom)
			{
				enable = false;
			}
		}
		
		this.SetEnable(enable);
	}
	
	/// <summary>
	/// The disabled-state object is touched only when useDisable is on.
	/// </summary>
	private void SetEnable(bool enable)
	{
		if(enable == true)
		{
			VisibleManager.Show(this.enableObject);

			if(this.useDisable == true)
			{
				VisibleManager.Hide(this.disableObject);
			}
		}
		else
		{
			VisibleManager.Hide(this.enableObject);
			
			if(this.useDisable == true)
			{
				VisibleManager.Show(this.disableObject);
			}
		}
	}
}
