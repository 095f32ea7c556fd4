using System;

/// <summary>
/// CustomInspectorのプロパティを囲む
/// BeginGroupAttribute:    プロパティを折り畳めるようにグループ化 BeginGroupとEndGroupで区切る
/// EndGroupAttribute:      BeginGroupを終了させる
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class BeginGroupAttribute : Attribute
{
	/// <summary>
	/// グループのラベル
	/// </summary>
	public string text;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="text">グループのラベル</param>
	public BeginGroupAttribute(string text = null)
	{
		// Null is allowed and means the group has no label; the constructor stores it unchanged.
		this.text = text;
	}
}
