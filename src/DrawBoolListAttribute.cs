/*
 * Stores the two labels for drawing a bool field, the true label first and the false label second.
 * Replacement drawing is requested only when the variable is not generic.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class DrawBoolListAttribute : Attribute, IAttributeReplaceDrawing
{
	/// <summary>
	/// オブジェクトを描画する時に使用する限定リスト
	/// </summary>
	public string[] stringList = null;

	public DrawBoolListAttribute(string trueString, string falseString)
	{
		stringList = new[] { trueString, falseString };
	}

	/// <summary>
	/// Editor制御
	/// </summary>
	public bool IsReplace(AttributeVariable variable)
	{
		return (!variable.isGeneric);
	}
	public void DrawReplace(AttributeVariable variable)
	{
	}
}
