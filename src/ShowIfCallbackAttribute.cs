using System;

/// <summary>
/// コールバック関数がTRUEの場合に表示する
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
public class ShowIfCallbackAttribute : Attribute, IAttributeVisible
{
	/// <summary>
	/// 経由関数名
	/// </summary>
	public string functionName = string.Empty;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="functionName">関数名</param>
	public ShowIfCallbackAttribute(string functionName)
	{
		this.functionName = functionName;
	}

	/// <summary>
	/// コールバック関数を呼び出して、表示すべきかチェックする
	/// </summary>
	/// <param name="variable">オブジェクト情報</param>
	public bool IsVisible(AttributeVariable variable, bool drawing)
	{
		// The callback is looked up on the owner one level up and must return bool.
		return variable.Invoke<bool>("../" + functionName);
	}
}
