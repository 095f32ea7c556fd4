/*
 * Puts an integer into the [%number] token. The integer comes either from a NumberController's
 * CurrentValue, floored, or from an integer FreeValue named by paramKey, depending on
 * useController. In controller mode, LateUpdate polls the value every frame and triggers a
 * ResetLabel rebuild when it changes. In FreeValue mode, a change callback registered in OnAwake
 * and removed in OnDestroy triggers the rebuild. The value is capped at maxValue and can be shown
 * with digit grouping.
 */
using UnityEngine;

/// <summary>
/// 文字置き換え：回数
/// </summary>
[AddComponentMenu("FU2/Replace/Replace Number")]
public class ReplaceNumber : ReplaceLabel
{
    [CallFunction("DrawKeyword", false)]
    [SerializeField]
    private string keyword = "number";

    /// <summary>
    /// OnAwake and OnDestroy both read this, so the FreeValue subscription is only added and
    /// removed consistently if it stays unchanged between them.
    /// </summary>
    [DisplayName("制御方法")]
    [DrawBoolList("NumberControllerを使用する", "FreeValueを直接指定する")]
    [SerializeField]
    private bool useController = true;

    [DisallowNullOrEmpty]
    [DisplayName("制御オブジェクト")]
    [SerializeField]
    [ShowIfProperty("useController", true)]
    private NumberController controller = null;

    [DrawStringList(typeof(FreeValueDefine), "GetIntNames")]
    [DisplayName("数字型のFreeValue名")]
    [ShowIfProperty("useController", false)]
    [SerializeField]
    private string paramKey = string.Empty;

    [DisplayName("桁区切りの表示")]
    [SerializeField]
    private bool giditVisible = false;

    /// <summary>
    /// カンストする数値
    /// </summary>
    [DisplayName("カンストする最大値")]
    [IntClamp(0)]
    [Tooltip("0の場合はカンストしません。")]
    [SerializeField]
    private int maxValue;

    /// <summary>
    /// 毎フレーム更新中の場合、
    /// カウント開始が1回目から置き換わっていくはずです。
    /// </summary>
    private float oldCurrentValue = 0.0f;
    /// <summary>
    /// Forces one rebuild on the first LateUpdate after start or resume, even when CurrentValue
    /// equals oldCurrentValue (for example, both 0).
    /// </summary>
    private bool firstReplace = true;

    public override string Replace(string text)
    {
        int replaceValue = 0;
        if (useController)
            replaceValue = Mathf.FloorToInt(controller.CurrentValue);
        else
            replaceValue = FreeValue.Get<int>(paramKey);


        // A maxValue of 0 disables the cap. With maxValue 999, a value of 1500 shows as 999.
        // Negative values are never changed by this.
        if (maxValue != 0 && replaceValue > maxValue)
        {
            replaceValue = maxValue;
        }

        string str = string.Empty;

        if (giditVisible)
        {
            // "#,0" groups thousands, so 1234567 becomes "1,234,567" with the current culture's
            // separator, and 0 still shows as "0".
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
        if (!useController)
            FreeValue.AddChanged(paramKey, OnChangeFreeValue);
    }

    /// <summary>
    /// Re-arms firstReplace so the label is rebuilt once after every resume.
    /// </summary>
    protected override void OnResume()
    {
        firstReplace = true;
    }

    void OnDestroy()
    {
        if (!useController)
            FreeValue.RemoveChanged(paramKey, OnChangeFreeValue);
    }
    void OnChangeFreeValue()
    {
        resetLabel.Reset();
    }

    void LateUpdate()
    {
        if (useController == false)
            return;

        // 最初の置き換え、もしくは値が動いていたら
        if (firstReplace || Mathf.Approximately(controller.CurrentValue, oldCurrentValue) == false)
        {
            firstReplace = false;
            resetLabel.Reset();
            oldCurrentValue = controller.CurrentValue;
        }
    }
}
