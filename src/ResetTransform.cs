/*
 * Records the local position, Euler rotation and scale on awake and writes all three back on each
 * resume. This undoes any movement, rotation or scaling made while the UI was shown.
 */
using UnityEngine;

/// <summary>
/// 再表示時にTransformを初期設定に戻すコンポーネントです。
/// </summary>
[AddComponentMenu("FU2/Controller/Reset Transform")]
public class ResetTransform : FU2Behaviour {

	Transform cachedTransform;
	Vector3 originalPosition = Vector3.zero;
	Vector3 originalRotate = Vector3.zero;
	Vector3 originalScale = Vector3.zero;

	protected override void OnAwake() {
		// 値の初期化
		cachedTransform = transform;
		originalPosition = cachedTransform.localPosition;
		originalRotate = cachedTransform.localEulerAngles;
		originalScale = cachedTransform.localScale;
	}
	
	protected override void OnResume() {
		// 値の初期化
		cachedTransform.localPosition = originalPosition;
		cachedTransform.localEulerAngles = originalRotate;
		cachedTransform.localScale = originalScale;
	}
}
