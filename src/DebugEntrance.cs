/*
 * Debug screen that, on start, writes app, device, memory and path details into a label, scrolls
 * its panel into place once, and offers handlers that wipe the cache and the save data. OnStart
 * fills the text, and LateUpdate resets the panel a single time once it is active. The two clean
 * handlers empty their folders but keep the folders themselves.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
public class DebugEntrance : FU2Behaviour
{
	[SerializeField]
	[DisplayName("スクロールパネル")]
	private UIDraggablePanel panel = null;

	[SerializeField]
	[DisplayName("詳細テキスト")]
	private UILabel label = null;

	/// <summary>
	/// Set once the scroll position has been reset, so LateUpdate does it only once per OnStart.
	/// </summary>
	private bool isInitialize;

	protected override void OnStart()
	{
		isInitialize = false;

		// テキストを作る
		StringBuilder sb = new StringBuilder();

		sb.Append("Name: ").Append(ApplicationDefine.AppName).Append("\n");
		sb.Append("Bundle Id: ").Append(NativeAccessor.GetBundleId()).Append("\n");
		sb.Append("Bundle Version: ").Append(NativeAccessor.GetBundleVersion()).Append("\n");
		sb.Append("Development Version: ").Append(ApplicationDefine.DevelopmentVersion).Append("\n");
		sb.Append("\n");

		sb.Append("Device Id: ").Append(ApplicationCommon.DeviceId).Append("\n");
		sb.Append("Operating System: ").Append(SystemInfo.operatingSystem).Append("\n");
		sb.Append("Device Model: ").Append(SystemInfo.deviceModel).Append("\n");
		sb.Append("Screen Size: ").Append(Screen.width).Append(" x ").Append(Screen.height).Append("\n");
		// Screen.dpi is 0 when the platform cannot report it, and that case is shown as Unknown
		// instead of 0.
		sb.Append("Screen Dpi: ").Append((Mathf.Approximately(Screen.dpi, 0f) ? "Unknown" : Screen.dpi.ToString())).Append("\n");
		sb.Append("System Memory Size: ").Append(SystemInfo.systemMemorySize).Append(" MB").Append("\n");
		sb.Append("Graphics Memory Size: ").Append(SystemInfo.graphicsMemorySize).Append(" MB").Append("\n");
		// usedHeapSize is in bytes; integer division by 1048576 gives whole megabytes, and the
		// mono figures below divided by 1024 give kilobytes.
		sb.Append("Used Heap Size: ").Append(Profiler.usedHeapSize / 1048576).Append(" MB").Append("\n");
		sb.Append("Mono Heap Size: ").Append(Profiler.GetMonoUsedSize() / 1024).Append(" / ").Append(Profiler.GetMonoHeapSize() / 1024).Append(" KB").Append("\n");
		sb.Append("\n");

		sb.Append("Storage Path: ").Append(FileAccessor.StoragePath).Append("\n");
		sb.Append("Cache Path: ").Append(FileAccessor.CachePath).Append("\n");
		sb.Append("Streaming Assets Path: ").Append(FileAccessor.StreamingAssetsPath).Append("\n");

		label.text = sb.ToString();
	}

	private void LateUpdate()
	{
		// ラベルのサイズが確定してからスクロール位置合わせ
		if (!isInitialize && panel.gameObject.activeInHierarchy)
		{
			panel.ResetPosition();
			isInitialize = true;
		}
	}

	/// <summary>
	/// Clears Unity's asset bundle cache, then deletes each top-level file and each subfolder with
	/// all its contents under CachePath, skipping this when the folder does not exist.
	/// </summary>
	private void OnCacheClean()
	{
		Caching.CleanCache();

		if (Directory.Exists(FileAccessor.CachePath))
		{
			foreach (string path in Directory.GetFiles(FileAccessor.CachePath, "*", SearchOption.TopDirectoryOnly))
			{
				File.Delete(path);
			}
			foreach (string path in Directory.GetDirectories(FileAccessor.CachePath, "*", SearchOption.TopDirectoryOnly))
			{
				Directory.Delete(path, true);
			}
		}
	}

	/// <summary>
	/// Applies the same emptying as OnCacheClean to StoragePath, after every PlayerPrefs key is
	/// erased.
	/// </summary>
	private void OnSaveClean()
	{
		PlayerPrefs.DeleteAll();

		if (Directory.Exists(FileAccessor.StoragePath))
		{
			foreach (string path in Directory.GetFiles(FileAccessor.StoragePath, "*", SearchOption.TopDirectoryOnly))
			{
				File.Delete(path);
			}
			foreach (string path in Directory.GetDirectories(FileAccessor.StoragePath, "*", SearchOption.TopDirectoryOnly))
			{
				Directory.Delete(path, true);
			}
		}
	}
}
