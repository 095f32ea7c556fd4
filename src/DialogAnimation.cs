using UnityEngine;

/// <summary>
/// ダイアログの開閉演出
/// 演出の最後にEventFinishDialogAnimationを実行する
/// </summary>
[AddComponentMenu("FU2/Dialog/Dialog Animation")]
public class DialogAnimation : MonoBehaviour
{
	[DisplayName("ダイアログの親")]
	public Transform dialogParent;
	[DisplayName("演出名")]
	public string animationName = string.Empty;
	[DisplayName("開く演出")]
	public EventManager eventOpen;
	[DisplayName("閉じる演出")]
	public EventManager eventClose;
}
