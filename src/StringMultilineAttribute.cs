/*
 * Requests multi-line text drawing for non-generic values. lineCount defaults to 0, and any
 * negative count turns the replacement off, because IsReplace needs lineCount to be at least 0.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class StringMultilineAttribute : Attribute, IAttributeReplaceDrawing
{
	public int lineCount;

	public StringMultilineAttribute(int lineCount=0)
	{
		this.lineCount = lineCount;
	}

	/// <summary>
	/// Editor制御
	/// </summary>
	public bool IsReplace(AttributeVariable variable)
	{
		return (!variable.isGeneric && lineCount >= 0);
	}
	public void DrawReplace(AttributeVariable variable)
	{
	}
}
