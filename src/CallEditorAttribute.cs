using System;

/// <summary>
/// エディタで指定したメソッドを呼び出す
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class CallEditorAttribute : Attribute, IAttributeReplaceDrawing
{
	/// <summary>
	/// 呼び出す関数名
	/// </summary>
	public string functionName = string.Empty;

	/// <summary>
	/// 関数に渡される引数
	/// </summary>
	public object[] arguments;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CallEditorAttribute(string functionName)
	{
		// Defaults to an empty argument array so callers can always iterate without a null check.
		this.functionName = functionName;
		arguments  = new object[] { };
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="functionName">関数名</param>
	/// <param name="arguments">引数</param>
	public CallEditorAttribute(string functionName, params object[] arguments)
	{
		this.functionName = functionName;
		this.arguments = arguments;
	}

	/// <summary>
	/// Always replaces the default drawing, whatever the field type.
	/// </summary>
	public bool IsReplace(AttributeVariable variable)
	{
		return true;
	}

	public void DrawReplace(AttributeVariable variable)
	{
	}
}
