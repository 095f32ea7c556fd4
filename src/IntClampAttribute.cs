/*
 * Keeps an int member at or above minValue, and also at or below maxValue when the range
 * constructor set hasMaxValue. When drawing is true, IsError writes the clamped value back first.
 * Outside drawing it only reports a value that is out of range.
 */
using UnityEngine;
using System;

/// <summary>
///     Will clamp the value to be at least the value of minValue.
///     or between minValue and maxValue if maxValue is given
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class IntClampAttribute : Attribute, IAttributeErrorCheck, IAttributeReplaceDrawing
{
	public int minValue;
	public int maxValue;
	public bool showSlider = false;
	public bool hasMaxValue = false;

	public IntClampAttribute(int minValue)
	{
		this.minValue = minValue;
		this.maxValue = 0;
		showSlider = false;
		hasMaxValue = false;
	}
	public IntClampAttribute(int minValue, int maxValue, bool showSlider = false)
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
				// For example, with a range of 1 to 10, a value of 12 is stored as 10 while
				// drawing. Outside drawing, the same 12 is left as it is and reported as an error.
				variable.Value = Mathf.Clamp((int)variable.Value, minValue, maxValue);
			}
			else
			{
				variable.Value = Mathf.Max((int)variable.Value, minValue);
			}
		}

		if ( (int)variable.Value < minValue )
		{
			return true;
		}
		if ( hasMaxValue && (int)variable.Value > maxValue )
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
		// A slider is requested only for non-generic values with showSlider set, and only the
		// range constructor can set it.
		return(!variable.isGeneric && showSlider);
	}
	public void DrawReplace(AttributeVariable variable)
	{
	}
}
