/*
 * Keeps one time scale per priority and sets Time.timeScale from the highest priority.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 優先度つきのタイムスケール
/// 一番優先度の高い設定がTime.timeScaleになる(設定がなければ1)
/// </summary>
public static class TimeScaleManager
{
	static SortedDictionary<int, float> scales = new SortedDictionary<int, float>();

	public static void Set(int priority, float scale)
	{
		scales[priority] = scale;
		Apply();
	}

	public static void Restore(int priority)
	{
		scales.Remove(priority);
		Apply();
	}

	static void Apply()
	{
		float scale = 1f;
		// SortedDictionary enumerates keys in ascending order, so the last value wins; for
		// example, {0: 1, 10: 0} gives 0.
		foreach (float value in scales.Values)
		{
			scale = value;
		}
		Time.timeScale = scale;
	}
}
