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
		obj.transform.parent = parent;
		obj.transform.localPosition = Vector3.zero;
		created.Add(obj);
		return obj;
	}

	public static void Destroy(GameObject obj)
	{
		created.Remove(obj);
		if (obj != null) Object.Destroy(obj);
	}

	/// <summary>今生成されているものを残す対象として記録する</summary>
	public static void Save()
	{
		created.RemoveAll(obj => obj == null);
		saved = new List<GameObject>(created);
	}

	/// <summary>Save以降に生成したものを破棄する</summary>
	public static void Restore()
	{
		foreach (GameObject obj in created.ToArray())
		{
			if (!saved.Contains(obj)) Destroy(obj);
		}
	}
}
