/*
 * UI camera that stores a field of view in degrees and computes the tangent of half that angle
 * once, on the first read of Tangent.
 */
using UnityEngine;

[AddComponentMenu("FU2/UI/UI Camera Perspective")]
public class UICameraPerspective : UICamera
{
	#region プロパティ
	//--------------------------------------------------

	/// <summary>
	/// 切線の長さ.
	/// </summary>
	private bool isCalculated = false;
	[SerializeField]
	public float fieldOfView = 60;
	private float tangent = 1;

	/// <summary>
	/// 切線の長さを取得.
	/// </summary>
	public float Tangent
	{
		get
		{
			if (!isCalculated)
			{
				isCalculated = true;
				// Cached after the first read; 60 degrees gives tan(30°) ≈ 0.577.
				tangent = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			}

			return tangent;
		}
	}

	//--------------------------------------------------
	#endregion
}
