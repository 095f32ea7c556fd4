/*
 * Tells DialogManager that a dialog's open or close animation has ended, calling OnOpenFinished or
 * OnCloseFinished according to openFinished, and returns true.
 */
using UnityEngine;

/// <summary>
/// EventObjectによる「ダイアログ演出終了通知」イベント
/// AnimationのEvent機能から呼び出すことを前提に作っています。
/// (Animationの最終フレームにイベントを設定し、実行する順番を一番最後にする)
/// </summary>
[EventObjectSetting("ダイアログの演出が終わったことを通知します")]
public class EventFinishDialogAnimation : EventObject
{
    /// <summary>
    /// 演出終了
    /// </summary>
    [DisplayName("演出の種類")]
	[DrawBoolList("Open", "Close")]
    [SerializeField]
    bool openFinished = true;

    /// <summary>
    /// 実行
    /// </summary>
    public override bool Execute()
    {
        // openFinished is private but serialized, so its value comes from serialized data rather
        // than from other code.
        if (openFinished)
        {
            // 開く演出終了を通知
            DialogManager.OnOpenFinished();
        }
        else
        {
            // 閉じる演出終了を通知
            DialogManager.OnCloseFinished();
        }
        return true;
    }
}
