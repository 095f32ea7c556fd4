/// <summary>
/// インスペクタを開いた時に初期化する属性
/// </summary>
public interface IAttributeInitialize
{
	void Initialize(AttributeVariable variable);
}
