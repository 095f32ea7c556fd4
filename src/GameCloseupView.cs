/*
 * Replaces a close-up background once it passes off the left of the screen: a new one is
 * requested, and the old one's topmost object under the manager is destroyed.
 */
using UnityEngine;

/// <summary>
/// ゲーム中のカメラが接近して映す背景. 
/// このクラスを付けているオブジェクトが、背景の最も遠い場所になくてはならない.
/// </summary>
public class GameCloseupView : FU2Behaviour {
	
	/// <summary>
	/// トリガー系の当たり判定が衝突しなくなったとき. OnTriggerExit.
	/// </summary>
	/// <param name="collider">Collider.</param>
	private void OnTriggerExit(Collider collider)
	{
		if (collider.CompareTag("Screen"))
		{ // 画面の場合のみ判定.
			if (collider.bounds.center.x > this.collider.bounds.center.x)
			{ // 新しく背景を作成し、古い背景を破棄する.
				GameCloseupViewManager.Instance.NextCreate();
				Transform t = this.transform;
				// This object must sit below a GameCloseupViewManager for the walk to stop.
				while (t.parent.GetComponent<GameCloseupViewManager>() == null)
				{
					t = t.parent;
				}
				ObjectManager.Destroy(t.gameObject);
			}
		}
	}
}
