/*
 * Carries the choices for drawing a value from a string list: an optional type and member name,
 * plus extra items passed as params. Replacement drawing is requested only for non-generic
 * variables.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class DrawStringListAttribute : Attribute, IAttributeReplaceDrawing
{
	public Type		classType;
	public string	memberName;
	public string[]	extendItems;

	/// <summary>
	/// With only params, classType and memberName stay null, and extendItems is an empty array when
	/// no strings are passed.
	/// </summary>
	public DrawStringListAttribute(params string[] extendItems)
	{
		classType		= null;
		memberName		= null;
		this.extendItems = extendItems;
	}
	public DrawStringListAttribute(Type classType, string memberName, params string[] extendItems)
	{
		this.classType		= classType;
		this.memberName		= memberName;
		this.extendItems	= extendItems;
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
