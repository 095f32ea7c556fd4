/*
 * Reads the integer FreeValue named by paramKey as a number of seconds and substitutes it into the
 * [%time] token, formatted according to formatType. The ToString mode adds those seconds to the
 * minimum DateTime and applies the custom format string. Every other mode builds a TimeSpan and
 * prints either a total or a single component. Changes to the FreeValue rebuild the label through
 * ResetLabel, using the same subscribe-and-unsubscribe pairing as the number replacers.
 */
using UnityEngine;

/// <summary>
/// 文字置き換え：時間
/// </summary>
[AddComponentMenu("FU2/Replace/Replace Time FreeValue")]
public class ReplaceTimeFreeValue : ReplaceLabel
{
    [CallFunction("DrawKeyword", false)]
    [SerializeField]
    private string keyword = "time";

    [DrawStringList(typeof(FreeValueDefine), "GetIntNames")]
    [DisplayName("整数型のFreeValue名")]
    [SerializeField]
    private string paramKey = string.Empty;

    // 表示形式
    [DisplayName("表示形式")]
    [SerializeField]
    private FormatType formatType = FormatType.TotalSecond;

    // 表示形式の列挙型
    public enum FormatType
    {
        /// <summary>
        /// 秒(合計)
        /// </summary>
        [DisplayName("秒(合計)")]
        TotalSecond = 0,
        /// <summary>
        /// 秒
        /// </summary>
        [DisplayName("秒")]
        Second,
        /// <summary>
        /// 分(合計)
        /// </summary>
        [DisplayName("分(合計)")]
        TotalMinute,
        /// <summary>
        /// 分
        /// </summary>
        [DisplayName("分")]
        Minute,
        /// <summary>
        /// 時(合計)
        /// </summary>
        [DisplayName("時(合計)")]
        TotalHour,
        /// <summary>
        /// 時
        /// </summary>
        [DisplayName("時")]
        Hour,
        /// <summary>
        /// 分:秒
        /// </summary>
        [DisplayName("分:秒")]
        MinuteSecond,
        /// <summary>
        /// 時:分:秒
        /// </summary>
        [DisplayName("時:分:秒")]
        HourMinuteSecond,
        /// <summary>
        /// フォーマットの指定
        /// </summary>
        [DisplayName("フォーマットの指定")]
        ToString,
    }

    /// <summary>
    /// 日付を表示するためのフォーマットを設定する。
    /// ※ y: 年, M: 月 d: 日 H: 時 m: 分 s: 秒
    /// </summary>
    [DisplayName("時間のフォーマット")]
    [Tooltip(
        "y: 年\n" +
        "M: 月\n" +
        "d: 日\n" +
        "H: 時\n" +
        "m: 分\n" +
        "s: 秒")]
    [ShowIfProperty("formatType", FormatType.ToString)]
    [SerializeField]
    private string format = "yyyy/MM/dd HH:mm:ss";


    public override string Replace(string text)
    {
        string str = string.Empty;

        if (formatType == FormatType.ToString)
        {
            // Tick 0 is the minimum DateTime, so the date parts of the format show that minimum
            // plus any whole days. For example, 3725 seconds gives a time of 01:02:05, and 90000
            // seconds moves the day field on by one and gives 01:00:00. A negative FreeValue would
            // land before the minimum, and AddSeconds throws ArgumentOutOfRangeException.
            System.DateTime dt = new System.DateTime(0);
            dt = dt.AddSeconds(FreeValue.Get<int>(paramKey));
            str = dt.ToString(format);
        }
        else
        {
            // This is the hours, minutes, seconds constructor, so the FreeValue fills only the
            // seconds argument, and TimeSpan normalizes it into larger units.
            System.TimeSpan t = new System.TimeSpan(0, 0, FreeValue.Get<int>(paramKey));

            switch (formatType)
            {
                // Total modes floor the whole span in one unit, while the other modes print one
                // wrapped component. For 3725 seconds, the output is TotalSecond "3725", Second
                // "05", TotalMinute "62", Minute "02", TotalHour "1" and Hour "01".
                case FormatType.TotalSecond:
                    str = System.Math.Floor(t.TotalSeconds).ToString("0");
                    break;
                case FormatType.Second:
                    str = t.Seconds.ToString("00");
                    break;
                case FormatType.TotalMinute:
                    str = System.Math.Floor(t.TotalMinutes).ToString("0");
                    break;
                case FormatType.Minute:
                    str = t.Minutes.ToString("00");
                    break;
                case FormatType.TotalHour:
                    str = System.Math.Floor(t.TotalHours).ToString("0");
                    break;
                case FormatType.Hour:
                    str = t.Hours.ToString("00");
                    break;
                // Minutes are not wrapped at 60 here, so 3725 seconds gives "62:05".
                case FormatType.MinuteSecond:
                    str = System.Math.Floor(t.TotalMinutes).ToString("0") 
                        + ":" + t.Seconds.ToString("00");
                    break;
                // Hours are not wrapped at 24, so 90000 seconds gives "25:00:00", while Hour mode
                // alone would give "01". A negative span produces signed parts: -61 seconds floors
                // TotalHours to -1 and shows "-1:-01:-01".
                case FormatType.HourMinuteSecond:
                    str = System.Math.Floor(t.TotalHours).ToString("0") 
                        + ":" + t.Minutes.ToString("00")
                        + ":" + t.Seconds.ToString("00");
                    break;
            }
        }

        return text.Replace(GetKeyword(keyword), str);
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        FreeValue.AddChanged(paramKey, OnChangeFreeValue);
    }

    void OnDestroy()
    {
        FreeValue.RemoveChanged(paramKey, OnChangeFreeValue);
    }
    void OnChangeFreeValue()
    {
        resetLabel.Reset();
    }
}
