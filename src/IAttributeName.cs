/// <summary>
/// 表示名を変える属性
/// </summary>
public interface IAttributeName
{
	/// <summary>
	/// trueなら配列の各要素に、falseならメンバ自身に適用する
	/// </summary>
	bool IsElement { get; }

	/// <summary>
	/// 表示名を取得する
	/// </summary>
	string GetName(AttributeVariable variable);
}
