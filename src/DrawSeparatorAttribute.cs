/*
 * Asks for a separator line before a member. AllowMultiple lets several stack on one member, and
 * bold is only stored here for the drawing code.
 */
using System;

/// <summary>
/// パラメータの前に区切り線を表示する
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
public class DrawSeparatorAttribute : Attribute, IAttributeBeforeDrawing
{
	public bool bold;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="bold">太くするかどうか</param>
	public DrawSeparatorAttribute(bool bold = false)
	{
		this.bold = bold;
	}

	public void DrawBefore(AttributeVariable variable)
	{
	}
}
