/*
 * Shows a member unless a sibling's value, found by the path "../" plus fieldName, matches a
 * compare value. It mirrors ShowIfProperty with the results inverted. If compareValues is null,
 * only a null sibling value hides the member.
 */
using System;

/// <summary>
/// 指定したパラメータがcompareValuesに含まれない場合に書かれたフィールドを表示する
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
public class ShowNotIfPropertyAttribute : Attribute, IAttributeVisible
{
	/// <summary>
	/// 参照するフィールド名
	/// </summary>
	public string fieldName = string.Empty;

	/// <summary>
	/// 比較値
	/// </summary>
	public object[] compareValues;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="fieldName">フィールド名</param>
	/// <param name="compareValues">比較値(複数可)</param>
	public ShowNotIfPropertyAttribute(string fieldName, params object[] compareValues)
	{
		this.fieldName = fieldName;
		this.compareValues = compareValues;
	}

	/// <summary>
	/// 表示するかチェックする
	/// </summary>
	/// <param name="variable">オブジェクト情報</param>
	public bool IsVisible(AttributeVariable variable, bool drawing)
	{
		//指定フィールドのAttributeVariableを取得し、値を取得する
		var	   memberVariable	= variable.Find("../" + fieldName);
		object searchParamValue = memberVariable.Value;

		//比較対象が設定されていない場合は指定フィールドが空である場合falseを返す
		if ( compareValues == null )
		{
			if ( searchParamValue == null )
			{
				return (false);
			}
		}
		else
		{
			//指定で指定した比較値が配列に含まれている場合はfalseを返す
			foreach ( object value in compareValues )
			{
				//比較パラメータがEnumMaskの場合はContainsで調べる
				if ( EnumMask.IsMask(memberVariable.type) )
				{
					// When the sibling's type is an enum mask, containment is tested first. If
					// that fails, the same compare value still goes through the plain check below
					// before the loop moves on.
					if ( EnumMask.Contains((System.Enum)searchParamValue, (System.Enum)value) )
					{
						return (false);
					}
				}

				//通常の比較
				if ( searchParamValue == null )
				{
					if ( value == null )
					{
						// A null compare value matches only a null sibling value, and a non-null
						// sibling value is matched with Equals, so a value of a different type
						// never hides the member.
						return (false);
					}
				}
                else if ( searchParamValue.Equals(value) )
				{
					return (false);
				}
			}
		}

		// This is reached when nothing matched, or when compareValues is an empty array, which is
		// what params gives when no values are passed, so the member stays visible.
		return (true);
	}
}
