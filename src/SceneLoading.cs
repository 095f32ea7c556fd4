/*
 * Scene-level singleton that exposes static switches for a clear overlay and a loading mask. Awake
 * stores the instance in a static field and hides both objects. The static methods then act on
 * whichever instance woke last, so they need one to have woken before they are called.
 */
using UnityEngine;

/// <summary>
/// シーン内でのローディング管理
/// </summary>
public class SceneLoading : MonoBehaviour
{
    [SerializeField]
    private GameObject clearView;
    [SerializeField]
    private GameObject loadingMask;

    static SceneLoading me = null;

    #region MonoBehaviour
    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        me = this;
        if (clearView != null)
            clearView.SetActive(false);

        // Unlike clearView, loadingMask is used without a null check here and in ShowMask and
        // HideMask, so it must be assigned.
        loadingMask.SetActive(false);
    }
    #endregion

    #region 全体表示関係の処理
    /// <summary>
    /// 全体透過用表示切り替え
    /// </summary>
    /// <param name="visible"></param>
    /// <returns>アクティブにできないならfalse</returns>
    public static bool VisibleClear(bool visible)
    {
        // When no clearView is assigned, this returns false and changes nothing.
        if (me.clearView != null)
        {
            me.clearView.SetActive(visible);
            return true;
        }
        return false;
    }
    #endregion

    #region マスク表示
    /// <summary>
    /// ローディング
    /// </summary>
    public static void ShowMask()
    {
        me.loadingMask.SetActive(true);
    }
    /// <summary>
    /// ローディング終了
    /// </summary>
    public static void HideMask()
    {
        me.loadingMask.SetActive(false);
    }
    #endregion

#pragma warning disable 618
    [System.Obsolete]
    public static bool IsLoading
    {
        // Simply forwards SceneManager.IsLoading.
        get { return SceneManager.IsLoading; }
    }
#pragma warning restore 618
}
