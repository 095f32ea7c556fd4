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
}
