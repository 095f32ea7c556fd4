/*
 * Keeps a float member at or above minValue, and also at or below maxValue when the range
 * constructor set hasMaxValue. When drawing is true, IsError writes the clamped value back before
 * checking, so the check then passes. Otherwise it only reports an out-of-range value.
 */
using UnityEngine;
using System;

/// <summary>
///     Will clamp the value to be at least the value of minValue.
///     or between minValue and maxValue if maxValue is given
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class FloatClampAttribute : Attribute, IAttributeErrorCheck, IAttributeReplaceDrawing
{
	public float minValue;
	public float maxValue;
	public bool showSlider = false;
	public bool hasMaxValue = false;

	public FloatClampAttribute(float minValue)
	{
		this.minValue = minValue;
		this.maxValue = 0.0f;
		showSlider = false;
		hasMaxValue = false;
	}
	public FloatClampAttribute(float minValue, float maxValue, bool showSlider = false)
	{
		this.minValue = minValue;
		this.maxValue = maxValue;
		this.showSlider = showSlider;
		hasMaxValue = true;
	}

	public bool IsError(AttributeVariable variable, bool drawing )
	{
		if ( drawing )
		{
			if (hasMaxValue)
			{
				// For example, with a range of 0 to 1, a value of 1.5 is stored as 1. With only a
				// minimum of 0, -2 becomes 0 and no upper limit applies.
				variable.Value = Mathf.Clamp((float)variable.Value, minValue, maxValue);
			}
			else
			{
				variable.Value = Mathf.Max((float)variable.Value, minValue);
			}
		}

		if ( (float)variable.Value < minValue )
		{
			return true;
		}
		if ( hasMaxValue && (float)variable.Value > maxValue )
		{
			return true;
		}
		return (false);
	}

	/// <summary>
	/// Editor制御
	/// </summary>
	public bool IsReplace(AttributeVariable variable)
	{
		// A slider is requested only for non-generic values, and only when showSlider was set,
		// which is possible through the range constructor alone.
		return(!variable.isGeneric && showSlider);
	}
	public void DrawReplace(AttributeVariable variable)
	{
	}
}
