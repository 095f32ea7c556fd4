using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// AssetBundleManager is AssetBundle(s) controller.
/// </summary>
public class AssetBundleManager : FU2Behaviour<AssetBundleManager>
{
	public delegate void DownloadCallback(string url, bool finished, float progress, string error);

	private class AssetBundleInfo
	{
		public int				version;
		public AssetBundle		assetBundle;
		public UnityEngine.Object		obj;
	}

	private static Dictionary<string, AssetBundleInfo>	assetBundleList = new Dictionary<string, AssetBundleInfo>();
	private static int													loadCount = 0;

	/// <summary>
	/// Gets the object.
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="url">URL.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T GetObject<T>(string url) where T : UnityEngine.Object
	{
		UnityEngine.Object	obj = null;
		if (assetBundleList.ContainsKey(url))
		{
			obj = assetBundleList[url].obj;
		}
		else
		{
			url = url.Replace(".unity3d", string.Empty);
			obj = Resources.Load(url);
		}
		
		if (obj != null)
		{
			return obj as T;
		}

		return null;
	}

	/// <summary>
	/// Gets the component of specified game object.
	/// </summary>
	/// <returns>The component.</returns>
	/// <param name="url">URL.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T GetComponent<T>(string url) where T : Component
	{
		GameObject obj = GetObject<GameObject>(url);
		if (obj != null)
		{
			return obj.GetComponent<T>();
		}
		
		return null;
	}
	
	/// <summary>
	/// Unload the specified AssetBundle.
	/// </summary>
	/// <param name="url">URL.</param>
	public static void Unload(string url)
	{
		if (assetBundleList.ContainsKey(url))
		{
			if (assetBundleList[url].assetBundle != null)
			{
				assetBundleList[url].assetBundle.Unload(true);
			}

			assetBundleList.Remove(url);
		}
	}
	
	public static void UnloadAll()
	{
		foreach(var assetBundleInfo in assetBundleList.Values)
		{
			if (assetBundleInfo.assetBundle != null)
			{
				assetBundleInfo.assetBundle.Unload(true);
			}
		}
		
		assetBundleList.Clear();
		
		loadCount = 0;
	}

	public static bool IsLoading
	{
		get { return loadCount > 0; }
	}

	public static bool IsLoaded(string url, int version)
	{
		return Caching.IsVersionCached(url, version);
	}

	/// <summary>
	/// Load the specified AssetBundle from streaming assets, falling back to resources.
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="version">Version.</param>
	/// <param name="callback">Download callback.</param>
	public static void Load(string url, int version, DownloadCallback callback = null)
	{
		if (assetBundleList.ContainsKey(url))
		{
			if ( assetBundleList[url].version == version)
			{
				if (callback != null) callback(url, true, 1.0f, null);
				return;			// バージョンを調べて新ファイルならDL
			}
		}

		loadCount++;

		string fileName = FileAccessor.StreamingAssetsPath + "/" + url;
		string resourcePath = url.Replace(".unity3d", string.Empty);
		me.StartCoroutine(me.OnLocalDownload(url, fileName, resourcePath, version, callback));
	}

	public static void Cancel()
	{
		me.StopAllCoroutines();
		UnloadAll();
	}

	IEnumerator OnDownload(string id, string url, int version, DownloadCallback callback)
	{
		string platform = "/";
		#if UNITY_IOS
		platform = "/ios/";
		#elif UNITY_ANDROID
		platform = "/android/";
		#elif UNITY_EDITOR
		#if XGAMECORE
		platform = "/android/";
		#else
		platform = "/ios/";
		#endif
		#endif

		string address = NetworkDefine.Data.resUrl + platform + url + "?time=" + System.DateTime.Now.Ticks;

		WWW www = WWW.LoadFromCacheOrDownload(address, version);

		float startTime = Time.realtimeSinceStartup;

		while (!www.isDone && www.error == null)
		{
			if (callback != null) callback(id, false, www.progress, null);

			if (Time.realtimeSinceStartup - startTime >= FU2ScriptableObject<NetworkDefine>.Instance.timeout && FU2ScriptableObject<NetworkDefine>.Instance.timeout > 0)
			{
				break;
			}

			yield return 0;
		}

		if (www.isDone && www.error == null)
		{
			AssetBundleInfo	info = new AssetBundleInfo();
			info.version = version;
			info.assetBundle = www.assetBundle;
			info.obj = info.assetBundle.mainAsset;
			assetBundleList[id] = info;
		}

		if (callback != null) callback(id, true, 1.0f, (www.isDone) ? www.error : "timeout");

		loadCount--;
	}

	IEnumerator OnLocalDownload(string id, string url, string path, int version, DownloadCallback callback)
	{
		WWW www = WWW.LoadFromCacheOrDownload(url, version);

		float startTime = Time.realtimeSinceStartup;
		
		while (!www.isDone && www.error == null)
		{
			if (callback != null) callback(id, false, www.progress, null);
			
			if (Time.realtimeSinceStartup - startTime >= FU2ScriptableObject<NetworkDefine>.Instance.timeout && FU2ScriptableObject<NetworkDefine>.Instance.timeout > 0)
			{
				break;
			}
			
			yield return 0;
		}
		
		if (www.isDone && www.error == null)
		{
			AssetBundleInfo	info = new AssetBundleInfo();
			info.version = version;
			info.assetBundle = www.assetBundle;
			info.obj = info.assetBundle.mainAsset;
			assetBundleList[id] = info;

			if (callback != null) callback(id, true, 1.0f, www.error);
		}
		else
		{
			UnityEngine.Object res = Resources.Load(path);
			if (res != null)
			{
				AssetBundleInfo	info = new AssetBundleInfo();
				info.version = version;
				info.assetBundle = null;
				info.obj = res;
				assetBundleList[id] = info;

				if (callback != null) callback(id, true, 1.0f, null);
			}
			else
			{
				if (callback != null) callback(id, true, 1.0f, "Not found Resources: " + url);
			}
		}
		
		www.Dispose();
		loadCount--;
	}
}
