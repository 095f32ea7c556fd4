using System;

/// <summary>
///     Variable has to be a List of Tp. Displays the List as a Dictionary that can be searched when displayed.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class DictionaryListAttribute : Attribute, IAttributeReplaceDrawing
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public DictionaryListAttribute()
	{
	}


	/// <summary>
	/// Always replaces drawing; the variable is expected to be a list of Tp per the summary.
	/// </summary>
	public bool IsReplace(AttributeVariable variable)
	{
		return true;
	}

	public void DrawReplace(AttributeVariable variable)
	{
	}
}
