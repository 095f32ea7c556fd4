using System;

/// <summary>
///     Variable can not be null or empty (if type is string)
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class DisallowNullOrEmptyAttribute : Attribute, IAttributeErrorCheck
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public DisallowNullOrEmptyAttribute()
	{
	}

	/// <summary>
	/// このIAttributeErrorCheckを適用するかどうかを判定します
	/// </summary>
	/// <param name="variable">対象フィールド</param>
	/// <returns>値が空の場合はtrue</returns>
	public bool IsError(AttributeVariable variable, bool drawing)
	{
		//パラメータが文字列の場合
		if ( variable.Value is string )
		{
			// A string counts as an error when null or zero length; the cast cannot fail after the
			// type test.
			return string.IsNullOrEmpty((string)variable.Value);
		}
		// A null string is not "is string", so it reaches this null test and still reports an
		// error.
		return (variable.Value == null);
	}
}
