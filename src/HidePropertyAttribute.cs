/*
 * Hides a member only while drawing. IsVisible returns false when drawing is true and true
 * otherwise.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class HidePropertyAttribute : Attribute, IAttributeVisible
{
	public HidePropertyAttribute()
	{
	}

	public bool IsVisible(AttributeVariable variable, bool drawing)
	{
		return(!drawing);
	}
}
