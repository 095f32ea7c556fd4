/// <summary>
/// ツールチップを持つ属性
/// </summary>
public interface IAttributeTooltip
{
	/// <summary>
	/// ツールチップ文字列を取得する
	/// </summary>
	string GetTooltip(AttributeVariable variable);
}
