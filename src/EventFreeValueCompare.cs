/*
 * Checks a FreeValue entry against a fixed value and returns the result, so the event gives false
 * when the condition fails. The type that FreeValueDefine defines for paramKey decides how
 * paramValue is read: Enum and Text compare strings, Int parses an int, and Float parses a float
 * and uses a tolerance for equality.
 */
using UnityEngine;

/// <summary>
/// EventFreeValueに登録された値と比較
/// ※判定なので基本的に最初に実行すること
/// </summary>
[EventObjectSetting("", -1000)]
public class EventFreeValueCompare : EventObject 
{
	/// <summary>
	/// 比較タイプ
	/// </summary>
    public enum CompareType
    {
		[DisplayName("等しい (==)")]
        Equal,

		[DisplayName("等しくない (!=)")]
        NotEqual,

		[DisplayName("より大きい (>)")]
		Over,

		[DisplayName("以上 (>=)")]
		OverEqual,

		[DisplayName("より小さい (<)")]
		Under,

		[DisplayName("以下 (<=)")]
		UnderEqual,
	}
	
    /// <summary>
    /// パラメータキー
    /// </summary>
    [DisplayName("名前")]
	[Tooltip("FreeValueDefineに定義されている変数の名前です。")]
    [DrawStringList( typeof(FreeValueDefine), "GetNames" )]
    [DisallowNullOrEmpty]
    public string paramKey = string.Empty;

    /// <summary>
    /// 比較タイプ
    /// </summary>
    [DisplayName("判定する条件")]
	[Tooltip("条件に合わない場合はイベントの実行は中断されます。")]
    public CompareType compare;

    /// <summary>
    /// パラメータ値
    /// </summary>
    [DisplayName("比較する値")]
    [Tooltip("FreeValueに設定したい値を指定します。")]
    [CallFunction("DrawValue", false)]
    public string paramValue = string.Empty;

    /// <summary>
    /// 実行
    /// </summary>
    public override bool Execute()
    {
		switch( FreeValueDefine.GetValueType( paramKey ) )
		{
		case FreeValueDefine.ValueType.Enum:
		case FreeValueDefine.ValueType.Text:
		{
			string a = FreeValue.Get<string>(paramKey);
			string b = paramValue;
			
			//nullチェック
			if( string.IsNullOrEmpty(a) ){ a = string.Empty; }
			// Null and empty both become an empty string, so a missing stored value equals an
			// empty paramValue.
			if( string.IsNullOrEmpty(b) ){ b = string.Empty; }
			
			switch( compare )
			{
			case CompareType.Equal:    return (a == b);
			case CompareType.NotEqual: return (a != b);
			// string.CompareTo orders text, not numbers, so "10" counts as under "9".
			case CompareType.Over:     return (a.CompareTo(b) >  0);
			case CompareType.OverEqual:return (a.CompareTo(b) >= 0);
			case CompareType.Under:    return (a.CompareTo(b) <  0);
			case CompareType.UnderEqual: return (a.CompareTo(b) <= 0);
			}
		}
			break;

		case FreeValueDefine.ValueType.Int:
		{
			int a = FreeValue.Get<int>(paramKey);
			// int.Parse throws on an empty or non-numeric paramValue, so Int keys need a number
			// here.
			int b = int.Parse(paramValue);
			
			switch( compare )
			{
			case CompareType.Equal:    return (a == b);
			case CompareType.NotEqual: return !(a == b);
			case CompareType.Over:     return (a >  b);
			case CompareType.OverEqual:return (a >= b);
			case CompareType.Under:    return (a <  b);
			case CompareType.UnderEqual: return (a <= b);
			}
		}
			break;

		case FreeValueDefine.ValueType.Float:
		{
			float a = FreeValue.Get<float>(paramKey);
			float b = float.Parse(paramValue);
			
			switch( compare )
			{
			// Mathf.Approximately treats values within a small relative tolerance as equal, and
			// the >= and <= cases add it so that values just past b still pass.
			case CompareType.Equal:    return Mathf.Approximately( a, b );
			case CompareType.NotEqual: return !Mathf.Approximately( a, b );
			case CompareType.Over:     return (a >  b);
			case CompareType.OverEqual:return (a >= b || Mathf.Approximately( a, b ));
			case CompareType.Under:    return (a <  b);
			case CompareType.UnderEqual: return (a <= b || Mathf.Approximately( a, b ));
			}
		}
			break;
		}

        // This is reached when the key's type matches no case or compare holds no listed value,
        // and the check then fails.
        return false;
    }

	void DrawValue( AttributeVariable variable )
	{
	}
}
