/// <summary>
/// フィールドの後に描画する属性
/// </summary>
public interface IAttributeAfterDrawing
{
	void DrawAfter(AttributeVariable variable);
}
