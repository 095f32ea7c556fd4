/*
 * Keeps track of GameObjects created through this class. Save snapshots the tracked list, and
 * Restore destroys every tracked object missing from that snapshot. Objects made with
 * Object.Instantiate directly are never tracked, so Restore leaves them alone. Call Save before
 * creating the objects that a later Restore should remove.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 生成したオブジェクトの管理
/// Save以降に生成したものはRestoreで破棄される(シーン遷移時)
/// </summary>
public static class ObjectManager
{
	static List<GameObject> created = new List<GameObject>();
	static List<GameObject> saved = new List<GameObject>();

	public static GameObject Create(string name, Transform parent)
	{
		GameObject obj = new GameObject(name);
		// The parent is set first, so the zero local position places the object at the parent's
		// origin.
		obj.transform.parent = parent;
		obj.transform.localPosition = Vector3.zero;
		created.Add(obj);
		return obj;
	}

	/// <summary>parentの子として生成する。syncLocalPositionならprefabのローカル位置・回転・拡大を引き継ぐ</summary>
	public static GameObject Instantiate(GameObject prefab, Transform parent, bool syncLocalPosition = false)
	{
		return Instantiate<GameObject>(prefab, parent, syncLocalPosition);
	}

	/// <summary>positionに生成してparentの子にする。syncLocalPositionならpositionをローカル位置にする</summary>
	public static GameObject Instantiate(GameObject prefab, Vector3 position, Transform parent, bool syncLocalPosition = false)
	{
		GameObject obj = Instantiate<GameObject>(prefab, parent, syncLocalPosition);
		// Position is applied after parenting. With the flag, position is local to parent; without
		// it, position is in world space.
		if (syncLocalPosition) obj.transform.localPosition = position;
		else obj.transform.position = position;
		return obj;
	}

	public static T Instantiate<T>(T prefab, Transform parent, bool syncLocalPosition = false) where T : Object
	{
		T copy = (T)Object.Instantiate(prefab);
		// T must be a GameObject or a Component; in both cases the copy's GameObject is what gets
		// parented and tracked.
		GameObject obj = copy as GameObject ?? (copy as Component).gameObject;
		GameObject source = prefab as GameObject ?? (prefab as Component).gameObject;
		obj.transform.parent = parent;
		if (syncLocalPosition)
		{
			obj.transform.localPosition = source.transform.localPosition;
			obj.transform.localRotation = source.transform.localRotation;
			obj.transform.localScale = source.transform.localScale;
		}
		created.Add(obj);
		return copy;
	}

	public static void Destroy(GameObject obj)
	{
		// The object is dropped from tracking before destruction, and a null or already destroyed
		// object is simply skipped.
		created.Remove(obj);
		if (obj != null) Object.Destroy(obj);
	}

	/// <summary>今生成されているものを残す対象として記録する</summary>
	public static void Save()
	{
		// Unity's null check removes destroyed objects so the snapshot holds only live ones.
		created.RemoveAll(obj => obj == null);
		saved = new List<GameObject>(created);
	}

	/// <summary>Save以降に生成したものを破棄する</summary>
	public static void Restore()
	{
		// Iterates over a copy because Destroy removes entries from created during the loop.
		foreach (GameObject obj in created.ToArray())
		{
			if (!saved.Contains(obj)) Destroy(obj);
		}
	}
}
