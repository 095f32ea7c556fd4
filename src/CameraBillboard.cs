/*
 * Rotates this object each LateUpdate to line up with the target camera's view, after the camera
 * has moved that frame. Both branches use the camera's up vector, so the object rolls with the
 * camera.
 */
using UnityEngine;

[AddComponentMenu("FU2/Controller/Camera Billboard")]
public class CameraBillboard : FU2Behaviour
{
	public enum BillboardDirection
	{
		Forward,
		Back,
	}
	
	[SerializeField]
	[DisplayName("対象のカメラ")]
	[DisallowNullOrEmpty]
	private Camera targetCamera;
	
	[SerializeField]
	[DisplayName("カメラへの向き")]
	private BillboardDirection direction;

	private Transform cachedTransform;
	private Transform cameraTransform;

	// Update is called once per frame
	void LateUpdate()
	{
		if(this.cachedTransform == null)
		{
			this.cachedTransform = base.transform;
		}
		
		if(this.cameraTransform == null)
		{
			this.cameraTransform = this.targetCamera.transform;
		}
		
		if(this.direction == BillboardDirection.Forward)
		{
			// Looking at a point one unit along the camera's forward gives the object the camera's
			// own forward; the Back branch below flips it to face the viewer.
			this.cachedTransform.LookAt(this.cachedTransform.position + this.cameraTransform.rotation * Vector3.forward, this.cameraTransform.rotation * Vector3.up);
		}
		else
		{
			this.cachedTransform.LookAt(this.cachedTransform.position + this.cameraTransform.rotation * Vector3.back, this.cameraTransform.rotation * Vector3.up);
		}
	}
}
