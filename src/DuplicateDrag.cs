/*
 * Lets the user drag a copy of a template object away from this one. The first OnDrag instantiates
 * the copy under the parent given by the DuplicateDragCamera on this layer's UICamera. Update then
 * keeps the copy under the touch, and releasing sends OnDuplicateDrop to whatever the pointer last
 * hit before the copy is destroyed. A non-null duplicateTransform marks a drag in progress.
 */
using UnityEngine;

[AddComponentMenu("FU2/Controller/Duplicate Drag")]
public class DuplicateDrag : FU2Behaviour
{
	private enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}
	
	[DisplayName("複製対象")]
	[TooltipAttribute("複製するオブジェクトを設定します。")]
	[SerializeField]
	[DisallowNullOrEmpty]
	private GameObject targetDuplicateObject;
	
	[TooltipAttribute("ピボットする方向を指定します。")]
	[SerializeField]
	[DisplayName("ピボット方向")]
	private Pivot pivot = Pivot.Bottom;
	
	private Transform duplicateTransform;
	private UICamera targetParentCamera;
	
	void OnPress(bool isDown)
	{
		if(isDown == false)
		{
			if(this.duplicateTransform != null)
			{
				// 離した
				Transform lastHitTransform = UICamera.lastHit.transform;
				
				if(lastHitTransform != null)
				{
					// Releasing over this same object sends nothing, but the copy is still
					// destroyed below.
					if(lastHitTransform.gameObject.GetInstanceID() != this.gameObject.GetInstanceID())
					{
						lastHitTransform.SendMessage("OnDuplicateDrop", this.gameObject, SendMessageOptions.DontRequireReceiver);
					}
				}
				
				ObjectManager.Destroy(this.duplicateTransform.gameObject);
				this.duplicateTransform = null;
			}
		}
	}
	
	void OnDrag(Vector2 delta)
	{
		if(this.duplicateTransform == null)
		{
			this.DuplicateObject();
			// Later drag events in the same press do nothing because the copy already exists; the
			// touch is then marked as not draggable.
			UICamera.currentTouch.isDraggable = false;
		}
	}
	
	protected override void OnResume()
	{
		this.duplicateTransform = null;
		this.targetParentCamera = null;
	}
	
	void Update()
	{
		if(this.duplicateTransform != null)
		{
			Vector3 screenPosition = Utility.TouchPosition();
			
			// The copy lives under another parent and layer, so the touch is converted through
			// that layer's camera rather than this object's camera.
			Vector3 position = this.targetParentCamera.cachedCamera.ScreenToWorldPoint(screenPosition);
			position.z = 0f;
			
			// Half of this object's collider size, not the copy's, shifts the copy so the chosen
			// pivot sits at the touch; e.g. size 2×1 with Bottom places the copy 0.5 above the
			// touch. Center has no case and keeps the touch point.
			Vector3 offset = base.collider.bounds.size * 0.5f;
			
			switch(this.pivot)
			{
				case Pivot.TopLeft:
					position.x += offset.x;
					position.y -= offset.y;
					break;
					
				case Pivot.Top:
					position.y -= offset.y;
					break;
					
				case Pivot.TopRight:
					position.x -= offset.x;
					position.y -= offset.y;
					break;
				
				case Pivot.Left:
					position.x += offset.x;
					break;
					
				case Pivot.Right:
					position.x -= offset.x;
					break;
					
				case Pivot.BottomLeft:
					position.x += offset.x;
					position.y += offset.y;
					break;
					
				case Pivot.Bottom:
					position.y += offset.y;
					break;
					
				case Pivot.BottomRight:
					position.x -= offset.x;
					position.y += offset.y;
					break;
			}
			
			this.duplicateTransform.position = position;
		}
	}
	
	private void DuplicateObject()
	{
		// Requires a DuplicateDragCamera on the UICamera that renders this object's layer.
		UICamera camera = UICamera.FindCameraForLayer(base.gameObject.layer);
		DuplicateDragCamera dragCamera = camera.GetComponent<DuplicateDragCamera>();
		
		// ここからは複製元とは違う領域
		this.duplicateTransform = ObjectManager.Instantiate(this.targetDuplicateObject, dragCamera.TargetParent, true).transform;
		this.duplicateTransform.gameObject.name = this.duplicateTransform.gameObject.name + " (Duplicate)";
		Utility.SetLayer(this.duplicateTransform, dragCamera.TargetParent.gameObject.layer);
		
		if(this.targetParentCamera == null)
		{
			this.targetParentCamera = UICamera.FindCameraForLayer(dragCamera.TargetParent.gameObject.layer);
		}
	}
}
