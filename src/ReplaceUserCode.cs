/*
 * Label replacer that swaps every occurrence of keyword in the text for ServerData.userCode.
 */
using System;
using UnityEngine;

[AddComponentMenu("(Crash)/Replace User Code")]
public class ReplaceUserCode : ReplaceLabel
{
	[SerializeField]
	[DisplayName("置き換え文字列")]
	private string keyword = "%d";

	public override string Replace(string text)
	{
		return text.Replace(keyword, ServerData.userCode);
	}
}
