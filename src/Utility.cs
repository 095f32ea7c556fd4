/*
 * Stateless helpers for a slider's length, layers, shuffling a list, finding a component on a
 * parent, the pointer position, and editing one part of a Transform.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 汎用処理
/// </summary>
public static class Utility
{
	/// <summary>スライダーの長さ(前景の横の大きさ)を変える</summary>
	public static void ChangeSliderSize(UISlider slider, float size)
	{
		Vector3 scale = slider.foreground.localScale;
		// Only the foreground's x scale changes; for example, 0.5 makes the bar half its full
		// width.
		scale.x = size;
		slider.foreground.localScale = scale;
	}

	/// <summary>子も含めてレイヤーを変える</summary>
	public static void SetLayer(Transform transform, int layer)
	{
		transform.gameObject.layer = layer;
		// Recurses depth-first, so every descendant gets the layer, not just direct children.
		foreach (Transform child in transform)
		{
			SetLayer(child, layer);
		}
	}

	/// <summary>リストを並べ替える</summary>
	public static void ShuffleList<T>(ref List<T> list)
	{
		for (int i = list.Count - 1; i > 0; --i)
		{
			// Random.Range with ints excludes its upper bound, so j runs from 0 to i inclusive.
			// This is a Fisher-Yates shuffle; for example, with i = 3, j is one of 0 to 3.
			int j = Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}

	/// <summary>親をたどって最初に見つかったコンポーネントを返す</summary>
	public static T FindParentComponent<T>(Transform transform) where T : Component
	{
		// The search starts with the given transform itself, then walks up to the root, and
		// returns null if no match is found.
		for (Transform t = transform; t != null; t = t.parent)
		{
			T component = t.GetComponent<T>();
			if (component != null) return component;
		}
		return null;
	}

	/// <summary>タッチ(マウス)の画面上の位置</summary>
	public static Vector3 TouchPosition()
	{
		return Input.mousePosition;
	}

	/// <summary>Transformの値の一部だけを書き換える</summary>
	public static class Operation
	{
		public static void SetPositionY(Transform transform, float y)
		{
			// Vector3 is a struct, so the value is copied, changed and assigned back; changing
			// transform.position.y directly would not compile.
			Vector3 position = transform.position;
			position.y = y;
			transform.position = position;
		}

		public static void AddPositionX(Transform transform, float x)
		{
			Vector3 position = transform.position;
			position.x += x;
			transform.position = position;
		}

		public static void SetLocalPositionX(Transform transform, float x)
		{
			Vector3 position = transform.localPosition;
			position.x = x;
			transform.localPosition = position;
		}

		public static void SetLocalPositionZ(Transform transform, float z)
		{
			Vector3 position = transform.localPosition;
			position.z = z;
			transform.localPosition = position;
		}

		public static void SetLocalScaleY(Transform transform, float y)
		{
			Vector3 scale = transform.localScale;
			scale.y = y;
			transform.localScale = scale;
		}
	}
}
