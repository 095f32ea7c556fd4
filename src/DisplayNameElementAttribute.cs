using System;

/// <summary>
/// 配列の名前を変更する
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class DisplayNameElementAttribute : Attribute, IAttributeName
{
	/// <summary>
	/// 表示名
	/// </summary>
	public string name = string.Empty;

	/// <summary>
	/// 番号をインクリメント
	/// </summary>
	public bool increment = false;

	/// <summary>
	/// 配列0番からの表示名よ
	/// </summary>
	/// <param name="name">表示名</param>
	/// <param name="increment">番号をインクリメント</param>
	public DisplayNameElementAttribute(string name, bool increment = false)
	{
		this.name = name;
		this.increment = increment;
	}

	/// <summary>
	/// 配列に対して表示名を適用するかどうか
	/// </summary>
	public bool IsElement
	{
		get { return true; }
	}

	/// <summary>
	/// 表示名を取得する
	/// </summary>
	/// <param name="variable">対象フィールド</param>
	/// <returns>表示名</returns>
	public string GetName(AttributeVariable variable)
	{
		// The variable name must be the element index as a decimal string; int.Parse throws
		// otherwise.
		int num = int.Parse(variable.name);
		if ( increment )
		{
			// With increment set, index 0 shows as 1, e.g. "Item %d" gives "Item 1".
			num += 1;
		}
		// Every "%d" occurrence is replaced; a name without "%d" shows unchanged for all elements.
		return name.Replace("%d", num.ToString());
	}
}
