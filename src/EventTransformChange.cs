/*
 * Overwrites the target's local position, Euler rotation and scale with fixed values, each only
 * when its bit is set in mask. The enum values are distinct bit flags, so any combination can be
 * chosen; with Nothing, the event changes nothing.
 */
using UnityEngine;

[EventObjectSetting("Transformの値を変更します", -10)]
public class EventTransformChange : EventObject
{
	public enum TransformMask
	{
		Position		= 0x01,
		Rotation		= 0x02,
		Scale			= 0x04,
	}

	[DisplayName("設定する項目")]
	public TransformMask mask = EnumMask<TransformMask>.Nothing;

	[ShowIfProperty("mask", TransformMask.Position)]
	[DisplayName("Position")]
	public Vector3 position = Vector3.zero;

	[ShowIfProperty("mask", TransformMask.Rotation)]
	[DisplayName("Rotate")]
	public Vector3 rotate = Vector3.zero;

	[ShowIfProperty("mask", TransformMask.Scale)]
	[DisplayName("Scale")]
	public Vector3 scale = Vector3.one;

	[DisallowNullOrEmpty]
	[DisplayName("対象のオブジェクト")]
	public GameObject target;

	public override bool Execute()
	{
		Transform tf = this.target.transform;
		if (EnumMask.Contains(this.mask, TransformMask.Position)) tf.localPosition = this.position;
		// Rotation is written as local Euler angles in degrees.
		if (EnumMask.Contains(this.mask, TransformMask.Rotation)) tf.localEulerAngles = this.rotate;
		if (EnumMask.Contains(this.mask, TransformMask.Scale)) tf.localScale = this.scale;
		return true;
	}
}
