/*
 * Replaces the [%keyword] token (default [%date]) with the current local time, formatted with
 * format. When update is on, Update formats the time again every frame and compares it with the
 * text used in the last Replace. If they differ, it asks ResetLabel to rebuild the label, so the
 * default format, which shows seconds, refreshes about once a second.
 */
using UnityEngine;

#region 【独自】文字列に含まれている現在の日付を表示に置き換える
/// <summary>
/// 文字置き換え： 日付
/// </summary>
[AddComponentMenu("FU2/Replace/Replace Date Now")]
public class ReplaceDateNow : ReplaceLabel
{
    [DisplayName("時間を常に更新")]
    [SerializeField]
    private bool update = false;

    private string dateText = null;

    [CallFunction("DrawKeyword", false)]
    [SerializeField]
    private string keyword = "date";

    /// <summary>
    /// 日付を表示するためのフォーマットを設定する。
    /// ※ y: 年, M: 月 d: 日 H: 時 m: 分 s: 秒
    /// </summary>
    [DisplayName("日付のフォーマット")]
    [Tooltip(
        "y: 年\n" +
        "M: 月\n" +
        "d: 日\n" +
        "H: 時\n" +
        "m: 分\n" +
        "s: 秒")]
    [SerializeField]
    private string format = "yyyy/MM/dd HH:mm:ss";

    public override string Replace(string text)
    {
        // Stored so that Update can tell when the formatted time has moved on. It is null before
        // the first Replace, so the first comparison always triggers a reset.
        dateText = System.DateTime.Now.ToString(format);
        return text.Replace(GetKeyword(keyword), dateText);
    }

    private void Update()
    {
        if (update == false)
            return;

        // 更新時
        string newDateText = System.DateTime.Now.ToString(format);
        if (dateText != newDateText)
        {
            resetLabel.Reset();
        }
    }
}
#endregion
