using System;

/// <summary>
///     Will limit a stringfield to maximum characters
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class MaxCharsAttribute : Attribute, IAttributeAfterDrawing, IAttributeErrorCheck
{
	public int maxChars;

	public MaxCharsAttribute(int maxChars)
	{
		this.maxChars = maxChars;
	}

	/// <summary>
	/// エラー除外処理
	/// </summary>
	public bool IsError(AttributeVariable variable, bool drawing)
	{
		// The value must be a non-null string; a null value throws here. Length equal to maxChars
		// is allowed.
		return (((string)variable.Value).Length > maxChars);
	}
	public void DrawAfter(AttributeVariable variable)
	{
	}
}
