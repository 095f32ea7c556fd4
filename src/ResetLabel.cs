/*
 * Keeps the label text captured in OnAwake as a template. Each time it rebuilds, it passes that
 * template through every ReplaceLabel on the GameObject in GetComponents order and shows the
 * result. A rebuild happens on OnResume, on a language change, when OriginalText is set to a new
 * value, and whenever a replacer calls Reset.
 */
using UnityEngine;

/// <summary>
/// 初期の状態から文字列を置き換えて表示をするコンポーネント
/// </summary>
public class ResetLabel : FU2Behaviour
{
    private UILabel targetLabel = null;
    private string originalText = string.Empty;

    /// <summary>
    /// Awake
    /// </summary>
    protected override void OnAwake()
    {
        // Requires a UILabel on the same GameObject. ReplaceLabel's RequireComponent guarantees
        // one when this component was added by a replacer.
        targetLabel = this.GetComponent<UILabel>();
        originalText = targetLabel.text;
        DeviceLocalization.OnChangeLanguage += OnChangeLanguage;
    }

    protected override void OnResume()
    {
        Reset();
    }

    private void OnDestroy()
    {
        DeviceLocalization.OnChangeLanguage -= OnChangeLanguage;
    }
    private void OnChangeLanguage()
    {
        UILocalize localize = GetComponent<UILocalize>();
        if (localize != null)
        {
            localize.Localize();
        }

        Reset();
    }

    public void Reset()
    {
        // Starting from originalText each time is what lets tokens be substituted again after
        // earlier rebuilds. Because the replacers are chained, a later one sees the earlier
        // output, so a substituted value that contains another token is replaced again.
        string replaceText = originalText;
        ReplaceLabel[] replace = GetComponents<ReplaceLabel>();

        foreach (ReplaceLabel rl in replace)
        {
            replaceText = rl.Replace(replaceText);
        }

        targetLabel.text = replaceText;
    }

    /// <summary>
    /// 元の文字列を取得、設定する
    /// </summary>
    public string OriginalText
    {
        get { return originalText; }
        set
        {
            // Assigning the same text does not trigger a rebuild.
            if (originalText != value)
            {
                originalText = value;
                Reset();
            }
        }
    }
}
