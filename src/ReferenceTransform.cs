/*
 * Copies chosen parts of another transform onto this object in every LateUpdate, so the copy
 * follows the reference's changes made earlier in the frame. The flags select position, rotation
 * and scale separately. Local copies the reference's local values unchanged. Global copies world
 * position and rotation, and turns the reference's world scale into a local scale under this
 * object's parent. While the reference is unset nothing is copied.
 */
using UnityEngine;

/// <summary>
/// Transformの参照を扱うコンポーネントです。
/// </summary>
[AddComponentMenu("FU2/Controller/Reference Transform")]
public class ReferenceTransform : FU2Behaviour {

	/// <summary>
	/// 参照する方法の列挙型です。
	/// </summary>
	public enum ReferenceType {
		/// <summary>
		/// Transformの値をそのまま参照します。
		/// </summary>
		Local,
		/// <summary>
		/// ワールド座標で参照します。
		/// </summary>
		Global,
	}

	/// <summary>
	/// 参照するフラグの列挙型です。
	/// </summary>
	public enum ReferenceFlags {
		/// <summary>
		/// 座標を参照します。
		/// </summary>
		Position = 1 << 0,
		/// <summary>
		/// 回転を参照します。
		/// </summary>
		Rotate = 1 << 1,
		/// <summary>
		/// 大きさを参照します。
		/// </summary>
		Scale = 1 << 2,
	}

	[DisplayName("参照するオブジェクト")]
	[DisallowNullOrEmpty]
	[SerializeField]
	Transform reference;
	[SerializeField]
	[DisplayName("参照方法")]
	[Tooltip("<Local>の場合はTransformの値がそのままコピーされ、<Global>の場合は対象オブジェクトのワールド空間上の座標がコピーされます。")]
	ReferenceType type;
	[SerializeField]
	[DisplayName("参照する項目")]
	ReferenceFlags flags = EnumMask<ReferenceFlags>.Nothing;

	Transform cachedTransform;

	/// <summary>
	/// 開始処理です。
	/// </summary>
	protected override void OnStart() {
		// LateUpdate writes through this cached transform, so it relies on OnStart having run.
		cachedTransform = transform;
	}

	void LateUpdate() {
		if (reference == null) {
			return;
		}

		switch (type) {
		case ReferenceType.Local:
			if (EnumMask.Contains(flags, ReferenceFlags.Position)) {
				cachedTransform.localPosition = reference.localPosition;
			}
			if (EnumMask.Contains(flags, ReferenceFlags.Rotate)) {
				cachedTransform.localRotation = reference.localRotation;
			}
			if (EnumMask.Contains(flags, ReferenceFlags.Scale)) {
				cachedTransform.localScale = reference.localScale;
			}
			break;
		case ReferenceType.Global:
			if (EnumMask.Contains(flags, ReferenceFlags.Position)) {
				cachedTransform.position = reference.position;
			}
			if (EnumMask.Contains(flags, ReferenceFlags.Rotate)) {
				cachedTransform.rotation = reference.rotation;
			}
			if (EnumMask.Contains(flags, ReferenceFlags.Scale)) {
				if (cachedTransform.parent == null) {
					// 親オブジェクトがいない場合
					cachedTransform.localScale = reference.lossyScale;
				} else {
					// The world scale is matched by dividing each axis by the parent's world
					// scale: a reference world scale of (4,4,4) under a parent of (2,2,2) gives a
					// local scale of (2,2,2).
					Vector3 parentScale = cachedTransform.parent.lossyScale;
					Vector3 targetScale = reference.lossyScale;
					// 親オブジェクトと見た目の大きさを合わせる
					cachedTransform.localScale = new Vector3(targetScale.x / parentScale.x, targetScale.y / parentScale.y, targetScale.z / parentScale.z);
				}
			}
			break;
		}
	}
}
