/// <summary>
/// 値のエラーを判定する属性
/// </summary>
public interface IAttributeErrorCheck
{
	/// <summary>
	/// エラーならtrue. drawing is true while the inspector draws the field.
	/// </summary>
	bool IsError(AttributeVariable variable, bool drawing);
}
