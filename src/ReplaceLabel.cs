/*
 * Abstract base for text-substitution components on a UILabel. OnAwake finds a ResetLabel on the
 * same GameObject, or adds one. That ResetLabel calls Replace on every ReplaceLabel in turn, and
 * each one substitutes its own token. Subclasses call resetLabel.Reset() to run the whole chain
 * again.
 */
using UnityEngine;

/// <summary>
/// 文字置き換え基底
/// </summary>
[RequireComponent(typeof(UILabel))]
public abstract class ReplaceLabel : FU2Behaviour
{
    protected const string StartKeyword = "[%";
    protected const string EndKeyword = "]";

    /// <summary>
    /// 再置き換えをするコンポーネント
    /// </summary>
    protected ResetLabel resetLabel = null;

    /// <summary>
    /// Awake
    /// </summary>
    protected override void OnAwake()
    {
        resetLabel = this.GetComponent<ResetLabel>();
        if (resetLabel == null)
        {
            resetLabel = gameObject.AddComponent<ResetLabel>();
        }
    }

    /// <summary>
    /// 置き換え
    /// </summary>
    public abstract string Replace(string text);

    /// <summary>
    /// 置き換え文字を作る
    /// </summary>
    public string GetKeyword(string keyword)
    {
        // For example, GetKeyword("date") returns "[%date]".
        return StartKeyword + keyword + EndKeyword;
    }

    #region AttributeUtility

    protected void DrawKeyword(AttributeVariable variable)
    {
    }

    #endregion
}
