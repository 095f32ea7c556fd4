/*
 * Replaces the [%version] token with the string returned by NativeAccessor.GetBundleVersion, read
 * again on every ResetLabel rebuild.
 */
using UnityEngine;

/// <summary>
/// Replace Version
/// </summary>
[AddComponentMenu("FU2/Replace/Replace Version")]
public class ReplaceVersion : ReplaceLabel
{
    [CallFunction("DrawKeyword", false)]
    [SerializeField]
    private string keyword = "version";

    public override string Replace(string text)
    {
        return text.Replace(GetKeyword(keyword), NativeAccessor.GetBundleVersion());
    }
}
