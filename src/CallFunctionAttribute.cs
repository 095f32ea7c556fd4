using System;

/// <summary>
/// 関数を呼び出す
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
public class CallFunctionAttribute : Attribute, IAttributeReplaceDrawing
{
	/// <summary>
	/// 経由関数名
	/// </summary>
	public string functionName = string.Empty;

	/// <summary>
	/// 引数
	/// </summary>
	public object[] arguments;

	/// <summary>
	/// 要素のみのオブジェクトを対象にする
	/// </summary>
	public bool elementOnly;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="functionName">関数名</param>
	/// <param name="elementOnly">要素のみのオブジェクトを対象に</param>
	public CallFunctionAttribute(string functionName, bool elementOnly = false)
	{
		// Arguments default to an empty array rather than null.
		this.functionName = functionName;
		this.arguments = new object[]{};
		this.elementOnly = elementOnly;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="functionName">関数名</param>
	/// <param name="elementOnly">要素のみのオブジェクトを対象に</param>
	/// <param name="arguments">引数リスト</param>
	public CallFunctionAttribute(string functionName, bool elementOnly, params object[] arguments)
	{
		// With params, omitting arguments yields an empty array; an explicit null is stored as is.
		this.functionName = functionName;
		this.arguments = arguments;
		this.elementOnly = elementOnly;
	}

	/// <summary>
	/// Editor制御
	/// </summary>
	public bool IsReplace(AttributeVariable variable)
	{
		// With elementOnly set, only non-generic variables are replaced; generic ones keep their
		// default drawing.
		if ( elementOnly )
		{
			return !variable.isGeneric;
		}
		// Without elementOnly every variable is replaced, including generic ones.
		return true;
	}
	public void DrawReplace(AttributeVariable variable)
	{
	}
}
