using System.Collections.Generic;

/// <summary>
/// FreeValueで使用する名前と型の定義
/// Names chosen in the inspector come from here; code may still set names not listed.
/// </summary>
public static class FreeValueDefine
{
	/// <summary>
	/// 値の型. Enum and Text are both stored as string.
	/// </summary>
	public enum ValueType
	{
		Enum,
		Text,
		Int,
		Float,
	}

	/// <summary>
	/// 定義一つ分
	/// </summary>
	class Define
	{
		public readonly string name;
		public readonly ValueType type;

		public Define(string name, ValueType type)
		{
			this.name = name;
			this.type = type;
		}
	}

	/// <summary>
	/// 定義一覧(表示順)
	/// </summary>
	static readonly Define[] defines = new Define[]
	{
		//--- アプリケーション --------------
		new Define(FreeValueKey.VERSION,	ValueType.Int),
		new Define("Device",				ValueType.Text),
		new Define(FreeValueKey.SE_VOLUME,	ValueType.Float),
		new Define(FreeValueKey.BGM_VOLUME,	ValueType.Float),

		//--- ユーザ --------------
		new Define("Level",					ValueType.Int),
		new Define("NowExp",				ValueType.Int),
		new Define("MinExp",				ValueType.Int),
		new Define("MaxExp",				ValueType.Int),
		new Define("EveryoneLevel",			ValueType.Int),
		new Define("HavingCoin",			ValueType.Int),
		new Define("HavingSeal",			ValueType.Int),
		new Define("TemporaryCoin",			ValueType.Int),
		new Define("HeartNum",				ValueType.Int),
		new Define("MaxHeart",				ValueType.Int),
		new Define("SavingHeart",			ValueType.Int),
		new Define("HeartRecoveryInterval",	ValueType.Int),
		new Define("RecoveryTime",			ValueType.Int),
		new Define("HeartSendEnableTime",	ValueType.Text),
		new Define("BestDistance",			ValueType.Int),
		new Define("NewsNum",				ValueType.Int),
		new Define("WeeklyRankingTime",		ValueType.Int),
		new Define("SelectCostumeName",		ValueType.Text),
		new Define("WearCostumeName",		ValueType.Text),
		new Define("WearCostumeLevel",		ValueType.Int),
		new Define("UseItem",				ValueType.Text),

		//--- インゲーム --------------
		new Define("Distance",				ValueType.Int),
		new Define("GetRun",				ValueType.Int),
		new Define("GetRunFinish",			ValueType.Int),
		new Define("GetMoney",				ValueType.Int),
		new Define("ComboCount",			ValueType.Int),
		new Define("NowAction",				ValueType.Float),
		new Define("MaxAction",				ValueType.Float),
		new Define("Score",					ValueType.Int),
		new Define("TotalScore",			ValueType.Int),

		//--- リザルト --------------
		new Define("OldBestDistance",		ValueType.Int),
		new Define("BonusCoin",				ValueType.Int),
		new Define("ClearedMissionIds",		ValueType.Text),
	};

	/// <summary>
	/// 全ての名前
	/// </summary>
	public static string[] GetNames()
	{
		return GetNames(ValueType.Enum, ValueType.Text, ValueType.Int, ValueType.Float);
	}

	/// <summary>
	/// int型の名前
	/// </summary>
	public static string[] GetIntNames()
	{
		return GetNames(ValueType.Int);
	}

	/// <summary>
	/// 数値型(int, float)の名前
	/// </summary>
	public static string[] GetNumberNames()
	{
		return GetNames(ValueType.Int, ValueType.Float);
	}

	/// <summary>
	/// 文字列として扱う型(Enum, Text)の名前
	/// </summary>
	public static string[] GetTextNames()
	{
		return GetNames(ValueType.Enum, ValueType.Text);
	}

	/// <summary>
	/// 名前の型を取得する. A name not defined here is treated as Text.
	/// </summary>
	public static ValueType GetValueType(string name)
	{
		foreach ( Define define in defines )
		{
			if ( define.name == name )
			{
				return define.type;
			}
		}
		return ValueType.Text;
	}

	/// <summary>
	/// 指定した型の名前を定義順で取得する
	/// </summary>
	static string[] GetNames(params ValueType[] types)
	{
		List<string> names = new List<string>();
		foreach ( Define define in defines )
		{
			if ( System.Array.IndexOf(types, define.type) >= 0 )
			{
				names.Add(define.name);
			}
		}
		return names.ToArray();
	}
}
