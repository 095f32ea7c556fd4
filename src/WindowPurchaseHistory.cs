/*
 * Shows paid and free amounts of seals, coins and hearts. OnStart writes 0 into all six labels.
 */
using UnityEngine;

public class WindowPurchaseHistory : FU2Behaviour
{
    /// <summary>
    /// 「ラベル」。
    /// </summary>
    [SerializeField, DisplayName("有償"),BeginGroup("シール")]
    UILabel sealPay;

    /// <summary>
    /// 「ラベル」。
    /// </summary>
    [SerializeField, DisplayName("無償")]
    UILabel sealFree;

    /// <summary>
    /// 「ラベル」。
    /// </summary>
    [SerializeField, DisplayName("有償"),BeginGroup("コイン")]
    UILabel coinPay;

    /// <summary>
    /// 「ラベル」。
    /// </summary>
    [SerializeField, DisplayName("無償")]
    UILabel coinFree;

    /// <summary>
    /// 「ラベル」。
    /// </summary>
    [SerializeField, DisplayName("有償"),BeginGroup("ハート")]
    UILabel heartPay;

    /// <summary>
    /// 「ラベル」。
    /// </summary>
    [SerializeField, DisplayName("無償")]
    UILabel heartFree;

	protected override void OnStart()
	{

        // Every label's "%d" placeholder is replaced with 0, so no other amount is written here.
        // This runs in OnStart, once per instance.
        sealPay.text = sealPay.text.Replace("%d", 0.ToString());
        sealFree.text = sealFree.text.Replace("%d", 0.ToString());
        coinPay.text = coinPay.text.Replace("%d", 0.ToString());
        coinFree.text = coinFree.text.Replace("%d", 0.ToString());
        heartPay.text = heartPay.text.Replace("%d", 0.ToString());
        heartFree.text = heartFree.text.Replace("%d", 0.ToString());
	}
}
