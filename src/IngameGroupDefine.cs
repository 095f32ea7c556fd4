/*
 * Stores the obstacle category, obstacle group and item group name lists, and exposes each through
 * a static getter on the shared Instance.
 */
using UnityEngine;

[DefineSetting("インゲームで使用するグループ定義", "障害物とアイテムのグループを定義します。\nグループはインデックスで管理されているため並び順は変更しないようにしてください。\n並び順を変えなければいくらでも追加しても大丈夫です。", 0)]
public class IngameGroupDefine : FU2ScriptableObject<IngameGroupDefine>
{
	[SerializeField]
	[DisplayName("障害物のカテゴリ")]
	private string[] obstacleCategory = new string[] {};

	[SerializeField]
	[DisplayName("障害物のグループ")]
	private string[] obstacleGroup = new string[] {};

	[DisplayName("アイテムのグループ")]
	[SerializeField]
	private string[] itemGroup = new string[] {};

	/// <summary>
	/// Returns the array field itself, so changes a caller makes to its elements change the asset's
	/// data.
	/// </summary>
	public static string[] GetObstacleCategory()
	{
		return Instance.obstacleCategory;
	}

	public static string[] GetObstacleGroup()
	{
		return Instance.obstacleGroup;
	}

	public static string[] GetItemGroup()
	{
		return Instance.itemGroup;
	}
}
