using System;

/// <summary>
/// ヘッダを表示する
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
public class DrawHeaderAttribute : Attribute, IAttributeBeforeDrawing
{
	/// <summary>
	/// 文字列
	/// </summary>
	public string text = string.Empty;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="text">文字列</param>
	public DrawHeaderAttribute(string text)
	{
		// AllowMultiple lets several headers stack before one field.
		this.text = text;
	}

	public void DrawBefore(AttributeVariable variable)
	{
	}
}
