/// <summary>
/// 表示するかどうかを判定する属性
/// </summary>
public interface IAttributeVisible
{
	/// <summary>
	/// 表示するならtrue. drawing is true while the inspector draws the field.
	/// </summary>
	bool IsVisible(AttributeVariable variable, bool drawing);
}
