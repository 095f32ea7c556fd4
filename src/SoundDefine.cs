/*
 * A ScriptableObject asset with audio priorities, jingle volume settings, sound effect limits and
 * the BGM list. GetBgmData finds a BGM entry by name with a linear search.
 */
using UnityEngine;
using System;

/// <summary>
/// サウンド定義(Resources/SoundDefine)
/// </summary>
public class SoundDefine : FU2ScriptableObject<SoundDefine>
{
	public enum LoopUnit
	{
		Seconds,
		Sampling,
	}

	public enum DataType
	{
		Reference,
		Resource,
	}

	[Serializable]
	public class LoopData
	{
		public float start;
		public float end;
		/// <summary>
		/// start and end are read in this unit, seconds by default.
		/// </summary>
		public LoopUnit unit = LoopUnit.Seconds;
	}

	[Serializable]
	public class BgmData
	{
		public string name = string.Empty;
		public DataType type = DataType.Resource;
		public AudioClip clip;
		public string resourcePath = string.Empty;
		public LoopData loopData = new LoopData();
	}

	public int bgmPriority = 0;
	public int oneshotPriority = 128;
	public int jinglePriority = 64;
	/// <summary>同じSEを同時に鳴らす最大数(0で無制限)</summary>
	public int oneshotPlayMax = 0;
	public float bgmVolumeInJingle = 0.3f;
	public float bgmVolumeInJingleTime = 0.5f;
	public float oneshotPlayWait = 0.1f;
	public bool oneshotPlayLength = false;
	public BgmData[] bgmList = new BgmData[0];

	public static BgmData GetBgmData(string name)
	{
		foreach (BgmData data in Instance.bgmList)
		{
			if (data.name == name) return data;
		}
		// An unknown name logs a warning and returns null, so callers must handle null.
		Debug.LogWarning("BGM not defined: " + name);
		return null;
	}
}
