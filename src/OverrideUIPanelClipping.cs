/*
 * Sizes the clipping rectangle of the UIPanel on this object, in edit mode as well as play, to the
 * span between two marker transforms. Only the size components change; the x and y centre stay as
 * they are.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
[ExecuteInEditMode]
[AddComponentMenu("FU2/Controller/Override UIPanel Clipping")]
public class OverrideUIPanelClipping : FU2Behaviour
{
	[SerializeField]
	[DisplayName("左上のトランスフォーム")]
	[DisallowNullOrEmpty]
	private UnityEngine.Transform clippingTransformTL;
	
	[SerializeField]
	[DisplayName("右下のトランスフォーム")]
	[DisallowNullOrEmpty]
	private UnityEngine.Transform clippingTransformBR;
	
	private UnityEngine.Transform cachedTransform;
	private UIPanel panel;
	
	// Update is called once per frame
	void Update()
	{
		if(this.clippingTransformTL == null)
		{
			return;
		}
		
		if(this.clippingTransformBR == null)
		{
			return;
		}
		
		if(this.cachedTransform == null)
		{
			this.cachedTransform = base.transform;
		}
		
		if(this.panel == null)
		{
			this.panel = base.GetComponent<UIPanel>();
		}
		
		float width = this.clippingTransformBR.position.x - this.clippingTransformTL.position.x;
		float height = this.clippingTransformTL.position.y - this.clippingTransformBR.position.y;
		
		Vector4 clipRange = this.panel.clipRange;
		// The world span is divided by this panel's own lossy scale to give local units; e.g. a
		// 2-unit span at scale 0.005 gives 400.
		clipRange.z = width / this.cachedTransform.lossyScale.x;
		clipRange.w = height / this.cachedTransform.lossyScale.y;
		this.panel.clipRange = clipRange;
	}
}
