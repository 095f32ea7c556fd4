/*
 * Maps the app's three storage roles to Unity folders: files bundled with the build, persistent
 * save data, and a cache that may be deleted.
 */
using UnityEngine;

/// <summary>
/// ファイルの置き場所
/// </summary>
public static class FileAccessor
{
	/// <summary>アプリに同梱したファイル</summary>
	public static string StreamingAssetsPath
	{
		get { return Application.streamingAssetsPath; }
	}

	/// <summary>アプリの保存データ</summary>
	public static string StoragePath
	{
		get { return Application.persistentDataPath; }
	}

	/// <summary>消してよいキャッシュ</summary>
	public static string CachePath
	{
		get { return Application.temporaryCachePath; }
	}
}
