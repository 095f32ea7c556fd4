using System;

/// <summary>
/// Define(ScriptableObject)の設定画面での表示情報
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class DefineSettingAttribute : Attribute
{
	/// <summary>
	/// 表示名(ファイル名)
	/// </summary>
	public string FileName { get; set; }

	/// <summary>
	/// 説明
	/// </summary>
	public string Description { get; set; }

	/// <summary>
	/// 並び順
	/// </summary>
	public int Priority { get; set; }

	/// <summary>
	/// コンストラクタ. Values are given as named arguments.
	/// </summary>
	public DefineSettingAttribute()
	{
		FileName = string.Empty;
		Description = string.Empty;
		Priority = 0;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="name">表示名</param>
	/// <param name="description">説明</param>
	/// <param name="priority">並び順</param>
	public DefineSettingAttribute(string name, string description, int priority)
	{
		FileName = name;
		Description = description;
		Priority = priority;
	}
}
