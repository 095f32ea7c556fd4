/*
 * Substitutes an integer FreeValue named by paramKey into the [%number] token, capped at maxValue
 * and shown with digit grouping by default. The component subscribes to that FreeValue in OnAwake
 * and unsubscribes in OnDestroy, and each change notification rebuilds the label through
 * ResetLabel.
 */
using UnityEngine;

/// <summary>
/// 文字置き換え：回数
/// </summary>
[AddComponentMenu("FU2/Replace/Replace Number FreeValue")]
public class ReplaceNumberFreeValue : ReplaceLabel
{
    [CallFunction("DrawKeyword", false)]
    [SerializeField]
    private string keyword = "number";

    [DrawStringList(typeof(FreeValueDefine), "GetIntNames")]
    [DisplayName("数字型のFreeValue名")]
    [SerializeField]
    private string paramKey = string.Empty;

    [DisplayName("桁区切りの表示")]
    [SerializeField]
    private bool giditVisible = true;

    /// <summary>
    /// カンストする数値
    /// </summary>
    [DisplayName("カンストする最大値")]
    [IntClamp(0)]
    [Tooltip("0の場合はカンストしません。")]
    [SerializeField]
    private int maxValue = 0;

    public override string Replace(string text)
    {
        int replaceValue = FreeValue.Get<int>(paramKey);
        // A maxValue of 0 means no cap. Otherwise a larger value is clamped, so 12345 with
        // maxValue 9999 shows as 9999.
        if (maxValue != 0 && replaceValue > maxValue)
        {
            replaceValue = maxValue;
        }

        string str = string.Empty;

        if (giditVisible)
        {
            // For example, 1234567 becomes "1,234,567", using the current culture's separator.
            str = replaceValue.ToString("#,0");
        }
        else
        {
            str = replaceValue.ToString();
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
