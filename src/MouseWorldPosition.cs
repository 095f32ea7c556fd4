/*
 * Moves this object each frame to the world point under the mouse, using the first camera whose
 * culling mask includes the object's layer. The depth comes either from a fixed distance or from
 * the camera's distance to another object. With mouseDownOnly on, the object moves only while the
 * left button is held.
 */
using UnityEngine;

[AddComponentMenu("FU2/Controller/Mouse World Position")]
public class MouseWorldPosition : FU2Behaviour
{
	
	[SerializeField]
	[DisallowNullOrEmpty]
	[ShowIfProperty("distanceType", false)]
	[DisplayName("距離のオブジェクト")]
	private UnityEngine.Transform distanceObject;
	
	private UnityEngine.Transform cachedTransform;
	private UnityEngine.Camera targetCamera;
	
	[SerializeField]
	[DisplayName("タッチしている場合のみ有効")]
	private bool mouseDownOnly = true;
	
	[SerializeField]
	[DrawBoolList("距離の指定", "オブジェクトの指定")]
	[DisplayName("奥行きの算出方法")]
	private bool distanceType = true;

	[SerializeField]
	[ShowIfProperty("distanceType", true)]
	[DisplayName("カメラからの距離")]
	private float distanceFromCamera = 10f;
	
	void Update()
	{
		// 初期化
		if(this.cachedTransform == null)
		{
			this.cachedTransform = this.transform;
		}
		
		// 対象のカメラ取得
		if(this.targetCamera == null)
		{
			// Layer 5 gives mask 32. The search repeats each frame until a camera is found, and
			// nothing moves until then.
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

		if(this.cachedTransform != null && this.targetCamera != null)
		{
			if(this.mouseDownOnly == false || Input.GetMouseButton(0) == true)
			{
				Vector3 position = Input.mousePosition;
				
				if(this.distanceType == true)
				{
					position.z = this.distanceFromCamera;
				}
				else
				{
					position.z = Vector3.Magnitude(this.distanceObject.position - this.targetCamera.transform.position);
				}
				
				this.cachedTransform.position = this.targetCamera.ScreenToWorldPoint(position);
			}
		}
	}
}
