/*
 * Marks a member as the key for a HashList, with enable defaulting to true. Initialize receives
 * the variable but has an empty body in this class.
 */
using System;

/// <summary>
/// variableをHashListのkeyとして使用します。
/// 変更があった場合、自動でHashList内を更新します。
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class HashListKeyAttribute : Attribute, IAttributeInitialize
{
	public bool enable = true;
	public HashListKeyAttribute(bool enable = true)
	{
		this.enable = enable;
	}

	public void Initialize(AttributeVariable variable)
	{
	}
}
