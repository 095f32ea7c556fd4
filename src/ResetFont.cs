/*
 * Remembers the label's font on awake and puts it back on each resume, undoing font changes made
 * while the UI was shown.
 */
using UnityEngine;

/// <summary>
/// 再表示時にフォントを初期設定に戻すコンポーネントです。
/// </summary>
[AddComponentMenu("FU2/Controller/Reset Font")]
public class ResetFont : FU2Behaviour {

	private UILabel label;
	private UIFont font;

	protected override void OnAwake() {
		label = GetComponent<UILabel>();
		font = label.font;
	}
	
	protected override void OnResume() {
		label.font = font;
	}
}
