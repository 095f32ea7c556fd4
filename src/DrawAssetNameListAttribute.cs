/*
 * Field attribute carrying an AssetType for an inspector drawer; it asks to replace drawing only
 * for non-generic variables.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class DrawAssetNameListAttribute : Attribute, IAttributeReplaceDrawing
{
	public AssetType assetType;

	public DrawAssetNameListAttribute(AssetType assetType)
	{
		this.assetType = assetType;
	}

	public bool IsReplace(AttributeVariable variable)
	{
		// 配列は描画しない
		return !variable.isGeneric;
	}

	public void DrawReplace(AttributeVariable variable)
	{
	}
}
