using System;

/// <summary>
/// BeginGroupを終了する
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class EndGroupAttribute : Attribute
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public EndGroupAttribute()
	{
	}
}
