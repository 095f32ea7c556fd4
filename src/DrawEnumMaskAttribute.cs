/*
 * Holds the settings for drawing a value as an enum mask: an optional type and member name, plus
 * extra item strings. Replacement drawing is requested only for non-generic variables.
 */
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class DrawEnumMaskAttribute : Attribute, IAttributeReplaceDrawing
{
	public Type		classType;
	public string	memberName;
	public string[]	extendItems;

	public DrawEnumMaskAttribute(params string[] extendItems)
	{
		classType		= null;
		memberName		= null;
		this.extendItems = extendItems;
	}
	/// <summary>
	/// The params-only constructor leaves classType and memberName null, while this one sets both
	/// alongside the extra items.
	/// </summary>
	public DrawEnumMaskAttribute(Type classType, string memberName, params string[] extendItems)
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
