/*
 * Randomises chosen axes of the target's local position, Euler rotation and scale. Each axis has
 * its own bit in mask and its own min–max range. The current values are read first and only the
 * selected components are replaced, so unselected axes keep their values. DrawRandomRange is the
 * inspector hook named by the CallFunction attributes.
 */
using UnityEngine;

[EventObjectSetting("Transformの値をランダムで変更します", -10)]
public class EventTransformRandom : EventObject
{
	public enum TransformMask
	{
		PositionX = 0x01,
		PositionY = 0x02,
		PositionZ = 0x04,
		RotationX = 0x08,
		RotationY = 0x10,
		RotationZ = 0x20,
		ScaleX = 0x40,
		ScaleY = 0x80,
		ScaleZ = 0x100
	}

	/// <summary>
	/// Range for one axis; both bounds default to 0, so an axis that is enabled without editing its
	/// range is set to exactly 0, which for a scale axis flattens the object.
	/// </summary>
	[System.Serializable]
	public class RandomRange
	{
		public float min = 0f;
		public float max = 0f;
	}

	[DisplayName("設定する項目")]
	public TransformMask mask = EnumMask<TransformMask>.Nothing;

	[ShowIfProperty("mask", TransformMask.PositionX)]
	[CallFunction("DrawRandomRange", false)]
	[DisplayName("Position X")]
	public RandomRange positionX = new RandomRange();

	[ShowIfProperty("mask", TransformMask.PositionY)]
	[CallFunction("DrawRandomRange", false)]
	[DisplayName("Position Y")]
	public RandomRange positionY = new RandomRange();

	[ShowIfProperty("mask", TransformMask.PositionZ)]
	[CallFunction("DrawRandomRange", false)]
	[DisplayName("Position Z")]
	public RandomRange positionZ = new RandomRange();

	[ShowIfProperty("mask", TransformMask.RotationX)]
	[CallFunction("DrawRandomRange", false)]
	[DisplayName("Rotation X")]
	public RandomRange rotateX = new RandomRange();

	[ShowIfProperty("mask", TransformMask.RotationY)]
	[CallFunction("DrawRandomRange", false)]
	[DisplayName("Rotation Y")]
	public RandomRange rotateY = new RandomRange();

	[ShowIfProperty("mask", TransformMask.RotationZ)]
	[CallFunction("DrawRandomRange", false)]
	[DisplayName("Rotation Z")]
	public RandomRange rotateZ = new RandomRange();

	[ShowIfProperty("mask", TransformMask.ScaleX)]
	[CallFunction("DrawRandomRange", false)]
	[DisplayName("Scale X")]
	public RandomRange scaleX = new RandomRange();

	[ShowIfProperty("mask", TransformMask.ScaleY)]
	[CallFunction("DrawRandomRange", false)]
	[DisplayName("Scale Y")]
	public RandomRange scaleY = new RandomRange();

	[ShowIfProperty("mask", TransformMask.ScaleZ)]
	[CallFunction("DrawRandomRange", false)]
	[DisplayName("Scale Z")]
	public RandomRange scaleZ = new RandomRange();

	[DisallowNullOrEmpty]
	[DisplayName("対象のオブジェクト")]
	public GameObject target;

	public override bool Execute()
	{
		Transform tf = this.target.transform;
		// Working copies are needed because Vector3 is a value type; assigning tf.localPosition.x
		// directly would not compile.
		Vector3 position = tf.localPosition;
		// Euler angles are read back in Unity's normalised form, so unselected rotation axes may
		// show different numbers (for example 0, 180, 0 instead of 180, 0, 180) while the
		// orientation stays the same.
		Vector3 rotation = tf.localEulerAngles;
		Vector3 scale = tf.localScale;

		// Float Random.Range includes both ends, so a range of 2 to 2 always yields 2.
		if (EnumMask.Contains(this.mask, TransformMask.PositionX)) position.x = Random.Range(this.positionX.min, this.positionX.max);
		if (EnumMask.Contains(this.mask, TransformMask.PositionY)) position.y = Random.Range(this.positionY.min, this.positionY.max);
		if (EnumMask.Contains(this.mask, TransformMask.PositionZ)) position.z = Random.Range(this.positionZ.min, this.positionZ.max);
		if (EnumMask.Contains(this.mask, TransformMask.RotationX)) rotation.x = Random.Range(this.rotateX.min, this.rotateX.max);
		if (EnumMask.Contains(this.mask, TransformMask.RotationY)) rotation.y = Random.Range(this.rotateY.min, this.rotateY.max);
		if (EnumMask.Contains(this.mask, TransformMask.RotationZ)) rotation.z = Random.Range(this.rotateZ.min, this.rotateZ.max);
		if (EnumMask.Contains(this.mask, TransformMask.ScaleX)) scale.x = Random.Range(this.scaleX.min, this.scaleX.max);
		if (EnumMask.Contains(this.mask, TransformMask.ScaleY)) scale.y = Random.Range(this.scaleY.min, this.scaleY.max);
		if (EnumMask.Contains(this.mask, TransformMask.ScaleZ)) scale.z = Random.Range(this.scaleZ.min, this.scaleZ.max);

		// All three vectors are written back even when no bit is set, which reassigns the values
		// that were just read.
		tf.localPosition = position;
		tf.localEulerAngles = rotation;
		tf.localScale = scale;

		return true;
	}

	private void DrawRandomRange(AttributeVariable variable)
	{
	}
}
