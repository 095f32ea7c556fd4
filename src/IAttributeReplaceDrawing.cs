/// <summary>
/// 通常の描画を置き換える属性
/// </summary>
public interface IAttributeReplaceDrawing
{
	/// <summary>
	/// 置き換えるならtrue
	/// </summary>
	bool IsReplace(AttributeVariable variable);

	/// <summary>
	/// 通常の描画の代わりに描画する
	/// </summary>
	void DrawReplace(AttributeVariable variable);
}
