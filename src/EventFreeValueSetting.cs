/*
 * Writes paramValue into the FreeValue entry named by paramKey, using the type that
 * FreeValueDefine gives that key. Strings are stored as they are, while Int and Float values are
 * parsed and either assigned or added to the current value. The ShowIfCallback on assignment
 * refers to IsNumericValue.
 */
using UnityEngine;

/// <summary>
/// EventObjectによる「FreeValueに設定」イベント
/// </summary>
[EventObjectSetting("FreeValueに値を設定します")]
public class EventFreeValueSetting : EventObject 
{
    /// <summary>
    /// パラメータキー
    /// </summary>
    [DisplayName("名前")]
	[Tooltip("FreeValueDefineに定義されている変数の名前です。")]
    [DrawStringList( typeof(FreeValueDefine), "GetNames" )]
    public string paramKey = string.Empty;

	/// <summary>
	/// 設定方法を代入にするか加算にするか
	/// </summary>
	[DisplayName("設定方法")]
	[DrawBoolList("代入","加算")]
	[ShowIfCallback("IsNumericValue")]
	public bool assignment = true;

    /// <summary>
    /// パラメータ値
    /// </summary>
    [DisplayName("設定する値")]
	[Tooltip("FreeValueに設定したい値を指定します。")]
	[CallFunction( "DrawValue", false )]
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
			// assignment is ignored for string types, so add mode still overwrites the value.
			FreeValue.Set<string>( paramKey, paramValue );
			break;
			
		case FreeValueDefine.ValueType.Int:
		{
			//代入
			if( assignment )
			{
				FreeValue.Set<int>( paramKey, int.Parse( paramValue ) );
			}
			//加算
			else
			{
				// Reads the current value before writing; for example, a stored 5 with a
				// paramValue of "3" gives 8, and a negative paramValue subtracts.
				FreeValue.Set<int>( paramKey, FreeValue.Get<int>( paramKey ) + int.Parse( paramValue ) );
			}
		}
			break;
			
		case FreeValueDefine.ValueType.Float:
		{
			//代入
			if( assignment )
			{
				FreeValue.Set<float>( paramKey, float.Parse( paramValue ) );
			}
			//加算
			else
			{
				FreeValue.Set<float>( paramKey, FreeValue.Get<float>( paramKey ) + float.Parse( paramValue ) );
			}			
		}
			break;
		}
		return true;
	}

	/// <summary>
	/// paramKeyがint or floatならtrue
	/// </summary>
	/// <param name="variable">Variable.</param>
	bool IsNumericValue( AttributeVariable variable )
	{
		// Returns false for Enum and Text keys.
		var t = FreeValueDefine.GetValueType( paramKey );
		return t == FreeValueDefine.ValueType.Int || 
			   t == FreeValueDefine.ValueType.Float;
	}

	void DrawValue( AttributeVariable variable )
	{
	}
}
