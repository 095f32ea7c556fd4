using UnityEngine;

/// <summary>
/// オブジェクトの表示切り替え
/// </summary>
public static class VisibleManager
{
	/// <summary>
	/// Thin wrappers over GameObject.SetActive with no extra logic.
	/// </summary>
	public static void Show(GameObject obj)
	{
		obj.SetActive(true);
	}

	public static void Hide(GameObject obj)
	{
		obj.SetActive(false);
	}
}
