/*
 * Stretches this object's local x and y scale, in edit mode as well as play, so its world size
 * matches the rectangle spanned by a top-left marker and a bottom-right marker.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("FU2/Controller/Override Scale")]
public class OverrideScale : FU2Behaviour
{
	[SerializeField]
	[DisplayName("左上のトランスフォーム")]
	[DisallowNullOrEmpty]
	private UnityEngine.Transform transformTL;
	
	[SerializeField]
	[DisplayName("右下のトランスフォーム")]
	[DisallowNullOrEmpty]
	private UnityEngine.Transform transformBR;
	
	private UnityEngine.Transform cachedTransform;
	private UnityEngine.Transform parentTransform;
	
	// Update is called once per frame
	void Update()
	{
		if(this.transformTL == null)
		{
			return;
		}
		
		if(this.transformBR == null)
		{
			return;
		}
		
		if(this.cachedTransform == null)
		{
			this.cachedTransform = this.transform;
		}
		
		if(this.parentTransform != this.cachedTransform.parent)
		{
			// Cached again after a reparent; an object with no parent keeps null and divides by 1.
			this.parentTransform = this.cachedTransform.parent;
		}
		
		float width = this.transformBR.position.x - this.transformTL.position.x;
		float height = this.transformTL.position.y - this.transformBR.position.y;
		
		// Dividing by the parent's lossy scale turns the world span into local scale; e.g. TL x -2
		// and BR x 3 give a width of 5, and a parent scale of 0.5 gives a local x of 10. The z
		// scale is kept.
		Vector3 parentScale = (this.parentTransform != null) ? this.parentTransform.lossyScale : Vector3.one;
		width /= parentScale.x;
		height /= parentScale.y;
		
		Vector3 scale = this.cachedTransform.localScale;
		scale.x = width;
		scale.y = height;
		
		if(this.cachedTransform.localScale != scale)
		{
			this.cachedTransform.localScale = scale;
		}
	}
}
