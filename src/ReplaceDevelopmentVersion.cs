/*
 * Replaces the [%version] token in the label with ApplicationDefine.DevelopmentVersion each time
 * ResetLabel rebuilds the text.
 */
using UnityEngine;

/// <summary>
/// Replace Development Version
/// </summary>
[AddComponentMenu("FU2/Replace/Replace Development Version")]
public class ReplaceDevelopmentVersion : ReplaceLabel
{
    [CallFunction("DrawKeyword", false)]
    [SerializeField]
    private string keyword = "version";

    public override string Replace(string text)
    {
        return text.Replace(GetKeyword(keyword), ApplicationDefine.DevelopmentVersion);
    }
}
