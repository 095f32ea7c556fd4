/*
 * A marker attribute with no settings. IsReplace always returns true, so it asks for replacement
 * drawing on every variable, generic or not.
 */
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class DrawLayerAttribute : Attribute, IAttributeReplaceDrawing
{
	public DrawLayerAttribute()
	{
	}

	public bool IsReplace(AttributeVariable variable)
	{
		return true;
	}

	public void DrawReplace(AttributeVariable variable)
	{
	}
}
