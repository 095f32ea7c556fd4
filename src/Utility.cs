using UnityEngine;

/// <summary>
/// 汎用処理
/// </summary>
public static class Utility
{
	/// <summary>親をたどって最初に見つかったコンポーネントを返す</summary>
	public static T FindParentComponent<T>(Transform transform) where T : Component
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			T component = t.GetComponent<T>();
			if (component != null) return component;
		}
		return null;
	}

	/// <summary>Transformの値の一部だけを書き換える</summary>
	public static class Operation
	{
		public static void SetLocalPositionZ(Transform transform, float z)
		{
			Vector3 position = transform.localPosition;
			position.z = z;
			transform.localPosition = position;
		}
	}
}
