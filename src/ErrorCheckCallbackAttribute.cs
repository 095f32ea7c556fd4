using System;

/// <summary>
/// エラーチェック関数
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class ErrorCheckCallbackAttribute : Attribute, IAttributeErrorCheck
{
	/// <summary>
	/// 経由関数名
	/// </summary>
	public string functionName = string.Empty;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ErrorCheckCallbackAttribute(string functionName)
	{
		this.functionName = functionName;
	}

	/// <summary>
	/// エラーかどうか判定
	/// </summary>
	/// <param name="variable">自身情報</param>
	/// <param name="drawing">描画時かどうか</param>
	/// <returns>エラーならtrue</returns>
	public bool IsError(AttributeVariable variable, bool drawing)
	{
		// The callback is looked up one level up, on the owner, and gets the variable and drawing
		// flag; it must return bool.
		return variable.Invoke<bool>("../" + functionName, variable, drawing);
	}
}
