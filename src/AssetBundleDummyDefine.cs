/*
 * Copies the editor-set asset bundle lists into ServerData, then starts every listed download and
 * tracks how many have finished with two counters. Initialize fills the ServerData collections and
 * URLs, sums the expected count, and only then issues the loads, each with DownloadCallback, which
 * raises the loaded count. Progress and IsCompleted read those counters, so they mean something
 * only after Initialize has run.
 */
using System;
using UnityEngine;

[DefineSetting("アセットバンドルのダミー", "", 100)]
public class AssetBundleDummyDefine : FU2ScriptableObject<AssetBundleDummyDefine>
{
	/// <summary>
	/// One id and URL pair; Initialize adds the id as key and the URL as value in the matching
	/// ServerData collection.
	/// </summary>
	[Serializable]
	public class AssetData
	{
		[DisplayName("ID")]
		public string id = string.Empty;
		[DisplayName("ダウンロードURL")]
		public string url = string.Empty;
	}

	[DisplayName("コスチューム")]
	[BeginGroup("必須アセットバンドル")]
	[SerializeField]
	private AssetData[] costumeList = new AssetData[] {};
	
	[DisplayName("障害物")]
	[SerializeField]
	private AssetData[] obstacleList = new AssetData[] {};
	
	[DisplayName("お助けアイテム")]
	[SerializeField]
	private AssetData[] itemList = new AssetData[] {};

	[DisplayName("強化アイテム")]
	[SerializeField]
	private AssetData[] accessoryList = new AssetData[] {};
	
	/// <summary>
	/// Single URLs, unlike the lists above; an empty string means that asset is neither counted nor
	/// loaded.
	/// </summary>
	[DisplayName("課題")]
	[SerializeField]
	private string missionUrl = string.Empty;

	[DisplayName("障害物の配置情報")]
	[BeginGroup("任意アセットバンドル")]
	[SerializeField]
	private string obstaclePlacementUrl = string.Empty;
	
	[DisplayName("通常アイテムの配置情報")]
	[SerializeField]
	private string itemPlacementUrl = string.Empty;
	
	[DisplayName("ボーナスアイテムの配置情報")]
	[SerializeField]
	private string bonusPlacementUrl = string.Empty;

	/// <summary>
	/// Expected total and finished count; both are reset by each Initialize call, so calling it
	/// again restarts progress from zero.
	/// </summary>
	private int allAssetCount;
	private int loadedAssetCount;

	public void Initialize()
	{
		ServerData.costumeAssets.Clear();
		foreach (AssetData asset in costumeList)
		{
			ServerData.costumeAssets.Add(asset.id, asset.url);
		}
		ServerData.obstacleAssets.Clear();
		foreach (AssetData asset in obstacleList)
		{
			ServerData.obstacleAssets.Add(asset.id, asset.url);
		}
		ServerData.itemAssets.Clear();
		foreach (AssetData asset in itemList)
		{
			ServerData.itemAssets.Add(asset.id, asset.url);
		}
		ServerData.accessoryAssets.Clear();
		foreach (AssetData asset in accessoryList)
		{
			ServerData.accessoryAssets.Add(asset.id, asset.url);
		}
		ServerData.missionAsset = missionUrl;
		ServerData.obstaclePlacementAsset = obstaclePlacementUrl;
		ServerData.itemPlacementAsset = itemPlacementUrl;
		ServerData.bonusPlacementAsset = bonusPlacementUrl;

		// The total is summed before any load starts, so a callback that fires during the loops
		// below cannot make IsCompleted true while later loads are still unissued.
		loadedAssetCount = 0;
		allAssetCount = 0;
		allAssetCount += ServerData.costumeAssets.Count;
		allAssetCount += ServerData.obstacleAssets.Count;
		allAssetCount += ServerData.itemAssets.Count;
		allAssetCount += ServerData.accessoryAssets.Count;
		allAssetCount += string.IsNullOrEmpty(missionUrl) ? 0 : 1;
		allAssetCount += string.IsNullOrEmpty(obstaclePlacementUrl) ? 0 : 1;
		allAssetCount += string.IsNullOrEmpty(itemPlacementUrl) ? 0 : 1;
		allAssetCount += string.IsNullOrEmpty(bonusPlacementUrl) ? 0 : 1;

		foreach (var url in ServerData.costumeAssets.Values)
		{
			AssetBundleManager.Load(url, 0, DownloadCallback);
		}
		foreach (var url in ServerData.obstacleAssets.Values)
		{
			AssetBundleManager.Load(url, 0, DownloadCallback);
		}
		foreach (var url in ServerData.itemAssets.Values)
		{
			AssetBundleManager.Load(url, 0, DownloadCallback);
		}
		foreach (var url in ServerData.accessoryAssets.Values)
		{
			AssetBundleManager.Load(url, 0, DownloadCallback);
		}
		if (!string.IsNullOrEmpty(missionUrl))
		{
			AssetBundleManager.Load(missionUrl, 0, DownloadCallback);
		}
		if (!string.IsNullOrEmpty(obstaclePlacementUrl))
		{
			AssetBundleManager.Load(obstaclePlacementUrl, 0, DownloadCallback);
		}
		if (!string.IsNullOrEmpty(itemPlacementUrl))
		{
			AssetBundleManager.Load(itemPlacementUrl, 0, DownloadCallback);
		}
		if (!string.IsNullOrEmpty(bonusPlacementUrl))
		{
			AssetBundleManager.Load(bonusPlacementUrl, 0, DownloadCallback);
		}
	}

	/// <summary>
	/// Percentage from 0 to 100, e.g. 3 of 12 assets finished gives 3 / 12 * 100 = 25; with nothing
	/// listed the total is 0, so this yields NaN while IsCompleted is already true.
	/// </summary>
	public float Progress
	{
		get { return loadedAssetCount / (float)allAssetCount * 100.0f; }
	}
	
	public bool IsCompleted
	{
		get { return loadedAssetCount == allAssetCount; }
	}

	/// <summary>
	/// Counts by the finished flag alone; url, progress and error are not read.
	/// </summary>
	private void DownloadCallback(string url, bool finished, float progress, string error)
	{
		if (finished) ++loadedAssetCount;
	}
}
