/// <summary>
/// フィールドの前に描画する属性
/// </summary>
public interface IAttributeBeforeDrawing
{
	void DrawBefore(AttributeVariable variable);
}
