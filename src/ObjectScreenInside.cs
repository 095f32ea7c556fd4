/*
 * Sends a message with a bool to this object each time the centre of its collider bounds crosses
 * into or out of the viewport of the first camera that renders its layer.
 */
using UnityEngine;

[AddComponentMenu("FU2/Controller/Object Screen Inside")]
public class ObjectScreenInside : FU2Behaviour
{
	[TooltipAttribute("void ( bool inside )\nオブジェクトの内外が変わったときに呼び出される関数名です。")]
	[SerializeField]
	[DisplayName("関数名")]
	private string functionName = "OnInsideChange";
	
	private Camera targetCamera;
	
	private bool screenInside;

	// Update is called once per frame
	void Update()
	{
		if(this.targetCamera == null)
		{
			int layerMask = 1 << this.gameObject.layer;
			
			foreach(Camera camera in Camera.allCameras)
			{
				if((camera.cullingMask & layerMask) != 0)
				{
					this.targetCamera = camera;
					break;
				}
			}
		}
		
		if(this.targetCamera != null)
		{
			Vector3 screenPoint = this.targetCamera.WorldToViewportPoint(this.collider.bounds.center);
			
			bool inside = true;
			
			// Viewport coordinates run from 0 to 1 inside the view, so (1.2, 0.5) is outside.
			// screenInside starts false, so an object that begins outside sends nothing at first.
			if(screenPoint.x < 0f || screenPoint.x > 1f || screenPoint.y < 0f || screenPoint.y > 1f)
			{
				inside = false;
			}
			
			if(this.screenInside != inside)
			{
				this.screenInside = inside;
				this.SendMessage(this.functionName, inside, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
