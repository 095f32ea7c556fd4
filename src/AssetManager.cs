using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バンドル名とアセット名でアセットを読み込む
/// </summary>
public static class AssetManager
{
	static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

	public static T Load<T>(string bundleName, string assetName) where T : Object
	{
		string path = bundleName + "/" + assetName;
		if (!loaded.ContainsKey(path))
		{
			loaded[path] = Resources.Load(path, typeof(T));
		}
		return loaded[path] as T;
	}

	public static void UnloadAll()
	{
		loaded.Clear();
	}
}
