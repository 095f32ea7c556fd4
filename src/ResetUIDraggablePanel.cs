/*
 * On each resume, calls Resume on the UIDraggablePanel that is required on the same object.
 */
using UnityEngine;

/// <summary>
/// 移動範囲制限付きスクロールビューの再表示時の挙動をリセットするクラスです。
/// </summary>
[RequireComponent(typeof(UIDraggablePanel))]
[AddComponentMenu("FU2/Controller/Reset UIDraggablePanel")]
public class ResetUIDraggablePanel : FU2Behaviour {

	/// <summary>
	/// 復帰処理です。
	/// </summary>
	protected override void OnResume() {
		GetComponent<UIDraggablePanel>().Resume();
	}
}
