/*
 * Bootstrap component for the first scene. Awake marks loading as started and fills the target
 * scene name from ApplicationDefine if none was set. It then instantiates the localization prefab
 * as a child of this object and the global prefab as a separate object whose transform is kept in
 * a static field. Start then hands the scene name to SceneManager.LoadScene. Because this state is
 * static, a LoadSceneName assigned before Awake overrides the default, and GlobalInstantiate works
 * only after Awake has created the global object.
 */
using UnityEngine;

/// <summary>
/// 一番最初にシーンの遷移を受け持つスクリプト
/// </summary>
public class SceneCommon : MonoBehaviour
{
    static bool isLoaded = false;
    [SerializeField]
    private GameObject localization;
    [SerializeField]
    private GameObject globalObject;

    // 最初に起動するシーン名
    static string loadSceneName;
    static Transform globalTransform;

    #region MonoBehavio
    /// <summary>
    /// ロード終了をチェック
    /// </summary>
    public static bool IsLoaded
    {
        get { return isLoaded; }
    }

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        isLoaded = true;

        // Only null is replaced, so a value already set through LoadSceneName wins, and an empty
        // string is kept as it is.
        if (loadSceneName == null)
        {
            loadSceneName = ApplicationDefine.LoadSceneName;
        }

        if (localization != null)
        {
            var localize = (GameObject)Instantiate(localization);
            localize.name = localization.name;
            localize.transform.parent = this.transform;
        }

        if (globalObject != null)
        {
            var global = (GameObject)Instantiate(globalObject);
            global.name = globalObject.name;
            // The global instance is not parented to this object, so it stays at the scene root.
            // GlobalInstantiate hangs new objects under it.
            globalTransform = global.transform;
        }
    }

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        SceneManager.FadeId = -1;
        SceneManager.LoadScene(LoadSceneName, false);
    }
    #endregion

    #region StaticMethod
    /// <summary>
    /// シーン名を取得、設定する。
    /// </summary>
    public static string LoadSceneName
    {
        get { return loadSceneName; }
        set { loadSceneName = value; }
    }

    public static GameObject GlobalInstantiate(GameObject prefab)
    {
        // Returns null without instantiating anything when the global object was never created
        // (before Awake, or when no globalObject prefab was assigned).
        if (globalTransform == null)
            return null;

        var obj = (GameObject)Instantiate(prefab);
        obj.transform.parent = globalTransform;
        return obj;
    }

    public static void GlobalDestory(GameObject target)
    {
        if (target == null)
            return;

        // Unity's Destroy removes the object at the end of the current frame, not immediately.
        Destroy(target);
    }

    public static Transform GlobalTransform
    {
        get { return globalTransform; }
    }
    #endregion
}
