using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
public class TooltipAttribute : Attribute, IAttributeTooltip
{
	/// <summary>
	/// ツールチップ文字列
	/// </summary>
	public string tooltip = string.Empty;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="tooltip">ツールチップ文字列</param>
	public TooltipAttribute(string tooltip)
	{
		// Applies to classes, fields and properties; the text is returned for every variable.
		this.tooltip = tooltip;
	}

	/// <summary>
	/// ツールチップを取得する
	/// </summary>
	/// <param name="variable">対象フィールド</param>
	/// <returns>ツールチップ文字列</returns>
	public string GetTooltip(AttributeVariable variable)
	{
		return tooltip;
	}
}
