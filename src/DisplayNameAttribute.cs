using System;

/// <summary>
/// Labels a class or member with a fixed name, applied to the member itself rather than its
/// elements.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
public class DisplayNameAttribute : Attribute, IAttributeName
{
	/// <summary>
	/// 表示名
	/// </summary>
	public string name = string.Empty;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="name">表示名</param>
	public DisplayNameAttribute(string name)
	{
		this.name = name;
	}

	/// <summary>
	/// 配列に対して表示名を適用するかどうか
	/// </summary>
	public bool IsElement
	{
		// False means the name is used for the member, not for each array element.
		get { return false; }
	}

	/// <summary>
	/// 表示名を取得する
	/// </summary>
	/// <param name="variable">対象フィールド</param>
	/// <returns>表示名</returns>
	public string GetName(AttributeVariable variable)
	{
		// Ignores the variable, so every use of this attribute shows the same name.
		return name;
	}
}
