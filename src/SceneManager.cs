/*
 * Runs a single scene-transition controller as a state machine that advances one step per frame. A
 * public LoadScene request is handled in LateUpdate, which resolves the reserved names and the
 * history, then the private LoadScene starts a fade. Update then dispatches the handler for the
 * current LoadState until HideMask returns to None. Every loaded scene is a SceneRoot child of
 * this object's transform, and DeleteScene, RegisterResumeScene and GetRootScene scan those
 * children to choose what to destroy, suspend, resume or load additively. Almost all state is
 * static and reached through `me`, so Awake must run before any static member is used.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour {

    /// <summary>
    /// Steps of one scene change. The declaration order is not the run order: Unload runs before
    /// LoadScene, and ChangeOrientation runs only when an orientation is pending.
    /// </summary>
    enum LoadState
    {
        None,
        FadeStart,
        ShowLoading,
        ChangeOrientation,
        Suspend,
        LoadScene,
        Unload,
        Loading,
        Resume,
        HideLoading,
        FadeEnd,
        HideMask,
    }

    /// <summary>
    /// Holds the AsyncOperation of the level currently loading, and is reset to null once the load
    /// queue is empty.
    /// </summary>
    private AsyncOperation async = null;

    /// <summary>
    /// Set in Awake; every static member that touches the transform, coroutines or state goes
    /// through it.
    /// </summary>
    private static SceneManager me = null;
    // current scene name
    private static string currentSceneName = string.Empty;
    // history
    private static List<string> stackScene = new List<string>();
    /// <summary>
    /// History flag of the latest accepted request, read once in LateUpdate.
    /// </summary>
    private static bool history = false;

    // next scene name
    private string nextSceneName = string.Empty;
    // interrupt next scene name
    private string interceptSceneName = string.Empty;
    // load update
    private Dictionary<LoadState, Action> updateFunctions = new Dictionary<LoadState, Action>();
    /// <summary>
    /// Raised by the public LoadScene and consumed in LateUpdate, so a request is acted on after
    /// all Update calls of that frame.
    /// </summary>
    private static bool willLoadScene = false;
    /// <summary>
    /// Raised only when DeleteScene destroys a scene root; UpdateUnload then frees unused assets
    /// and runs a GC.
    /// </summary>
    private static bool willUnload = false;
    // Load Level
    private static List<string> loadSceneNameList = new List<string>();

    #region Static_Event
    public static event Action ChangeOrientationEvent = null;
    public static event Action SceneChangeStartEvent = null;
    public static event Action LoadLevelWillStartEvent = null;
    public static event Action LoadLevelFinishedEvent = null;
    public static event Action SceneChangeFinishedEvent = null;
	#endregion // Static_Event

    /// <summary>
    /// Every LoadState needs an entry, or the dictionary lookup in Update throws. FadeStart and
    /// Loading map to the empty handler because they are left from outside the dictionary:
    /// FinishFadeStart ends FadeStart, and the load coroutine ends Loading.
    /// </summary>
    private void Awake()
    {
        me = this;

        updateFunctions.Add(LoadState.None              , UpdateEmpty);
        updateFunctions.Add(LoadState.FadeStart         , UpdateEmpty);
        updateFunctions.Add(LoadState.ShowLoading       , UpdateShowLoading);
        updateFunctions.Add(LoadState.ChangeOrientation , UpdateChangeOrientation);
        updateFunctions.Add(LoadState.Suspend           , UpdateSuspend);
        updateFunctions.Add(LoadState.Unload            , UpdateUnload);
        updateFunctions.Add(LoadState.LoadScene         , UpdateLoadScene);
        updateFunctions.Add(LoadState.Loading           , UpdateEmpty);
        updateFunctions.Add(LoadState.Resume            , UpdateResume);
        updateFunctions.Add(LoadState.HideLoading       , UpdateHideLoading);
        updateFunctions.Add(LoadState.FadeEnd           , UpdateFadeEnd);
        updateFunctions.Add(LoadState.HideMask          , UpdateHideMask);
    }

    public static Transform Root { get { return me.transform; } }
    
    public static string CurrentSceneName { get { return currentSceneName; } }
    public static void AddRoot(Transform root)
    {
        root.parent = me.transform;
    }

    public static List<string> StackScene { get { return stackScene; } }

    public static void ClearHistory()
    {
        stackScene.Clear();
    }

    #region Static_private_Utility

    /// <summary>
    /// True from the moment the private LoadScene sets FadeStart until UpdateHideMask sets None.
    /// </summary>
    public static bool IsLoading { get { return loadState != LoadState.None; } }

    public static void QuitApplication()
    {
        SceneLoading.ShowMask();
        SceneLoading.VisibleClear(true);
        // Starts the coroutine by name, so the mask is shown and two frames pass before
        // Application.Quit.
        me.StartCoroutine("QuitCoroutine");
    }
    
    private IEnumerator QuitCoroutine()
    {
        yield return 0;
        yield return 0;
        Application.Quit();
    }
    
    #endregion // Static_Utility
    #region Static_Control
    /// <summary>
    /// While a change runs, only the name is kept and the history flag is dropped; a later call
    /// overwrites an earlier one. Otherwise the request is deferred to LateUpdate.
    /// </summary>
    public static void LoadScene(string _nextSceneName, bool _history)
    {
        if (IsLoading)
        {
            me.interceptSceneName = _nextSceneName;
            return;
        }

        me.nextSceneName = _nextSceneName;
        history = _history;
        willLoadScene = true;
    }

    public static void ChangeOrientation(ScreenOrientation nextScreenOrientation)
    {
        // Only stores the orientation; it is applied during the next scene change at the
        // ShowLoading and ChangeOrientation steps, and this call does not start a change.
        screenOrientation = nextScreenOrientation;
    }
	#endregion // Static_Control
    #region MonoBehaviour-likes
    void Update()
    {
        updateFunctions[loadState]();
    }

    void LateUpdate()
    {
        if (!willLoadScene) { return; }
        willLoadScene = false;

        // Names in angle brackets are commands rather than scenes.
        if (nextSceneName == "<Exit>")
        {
            QuitApplication();
            return;
        }
        else if (nextSceneName == "<Back>")
        {
            // Back pops the newest history entry without pushing the current scene. Example: stack
            // [A, B] with current C loads B and leaves [A].
            if (stackScene.Count > 0)
            {
                string nextScene = stackScene[stackScene.Count - 1];
                stackScene.RemoveAt(stackScene.Count - 1);
                LoadScene(nextScene);
            }
            else
            {
				// With an empty history, Back quits only if AllBackExit is set; otherwise the
				// request is dropped.
				if( ApplicationDefine.AllBackExit )
				{
					QuitApplication();
				}
            }
            return;
        }
        else if (nextSceneName == "<Reload>")
        {
            // Reload reuses the current name, so UpdateSuspend later skips DeleteScene because the
            // next and current names match.
            nextSceneName = currentSceneName;
        }

        // Pushes the current scene, then cuts the stack at the first occurrence of the target.
        // Example: stack [A, B], current C, next B gives [A, B, C] before the cut and [A] after
        // it.
        if (history && !string.IsNullOrEmpty(currentSceneName))
        {
            stackScene.Add(currentSceneName);
            List<string> newStack = new List<string>();
            foreach (string scene in stackScene)
            {
                // 移動した先がヒストリーに含まれていたら、それ以降は削除
                if (scene == nextSceneName)
                {
                    break;
                }
                newStack.Add(scene);
            }
            stackScene = newStack;
        }

        // Resolves to the private single-argument overload, which starts the fade.
        SceneManager.LoadScene(nextSceneName);
    }

    #endregion // MonoBehaviour-likes

    #region Load

    /// <summary>
    /// Ignored while loading. Otherwise it enters FadeStart, fires the start event and shows the
    /// mask. A fade object is built from FadeList[fadeId] only when none exists; without a fade
    /// (negative fadeId or empty list) it goes straight to ShowLoading.
    /// </summary>
    private static void LoadScene(string nextSceneName)
    {
        if (IsLoading) { return; }

        me.ChangeLoadState(LoadState.FadeStart);

        if (SceneChangeStartEvent != null)
        {
            SceneChangeStartEvent();
        }

        SceneLoading.ShowMask();

        me.nextSceneName = nextSceneName;

        if (fadeId >= 0 && SceneDefine.FadeList.Length > 0)
        {
            if (fade == null)
            {
                SceneFade pattern = SceneDefine.FadeList[fadeId];
                GameObject obj = (GameObject)Instantiate(pattern.gameObject);
                fade = obj.GetComponent<SceneFade>();
            }
            fade.startEvent.EventExecute();
        }
        else
        {
            FinishFadeStart();
        }
    }

    /// <summary>
    /// Sorts each child root against the next scene and the scenes it needs. Roots in that next set
    /// are kept, and are suspended only if isSameResume. Other roots are destroyed when isDeletable
    /// and the categories differ, an empty current category counting as different; otherwise they
    /// are suspended only if they belong to the current set. Example: current A (category "x") and
    /// next B (category "y"): a deletable A is destroyed and willUnload becomes true.
    /// </summary>
    private static void DeleteScene(string nextSceneName)
    {
        willUnload = false;
        suspendSceneList.Clear();

        SceneDefine.SceneDataList sceneList = SceneDefine.SceneList;
        bool diffCategory = false;
        string currentCategory = sceneList[currentSceneName].category;
        string nextCategory = sceneList[nextSceneName].category;
        if (string.IsNullOrEmpty(currentCategory) || currentCategory != nextCategory)
        {
            diffCategory = true;
        }

        List<string> currentNeedList = SceneDefine.GetNeedSceneList(currentSceneName);
        List<string> nextNeedList = SceneDefine.GetNeedSceneList(nextSceneName);

        Transform root = me.gameObject.transform;
        // Unity defers Destroy to the end of the frame, so childCount and the child indexes stay
        // valid through this loop.
        for (int i = 0, last = root.childCount; i < last; ++i)
        {
            SceneRoot sceneRoot = root.GetChild(i).GetComponent<SceneRoot>();
            if (sceneRoot.SceneName == nextSceneName || nextNeedList.Contains(sceneRoot.SceneName))
            {
                if (sceneList[sceneRoot.SceneName].isSameResume)
                {
                    suspendSceneList.Add(sceneRoot);
                }
                continue;
            }

            if (sceneList[sceneRoot.SceneName].isDeletable && diffCategory)
            {
	            if (sceneRoot.SceneName == currentSceneName || currentNeedList.Contains(sceneRoot.SceneName))
	            {
	                // Suspends the root first so its behaviours get their Suspend call before the
	                // object is destroyed.
	                sceneRoot.Suspend();
	            }
                GameObject.Destroy(sceneRoot.gameObject);
                willUnload = true;
            }
            else
            {
                if (sceneRoot.SceneName == currentSceneName || currentNeedList.Contains(sceneRoot.SceneName))
                {
                    suspendSceneList.Add(sceneRoot);
                }
            }
        }
    }

    /// <summary>
    /// Works on the list DeleteScene built; that list is cleared only by DeleteScene, so when
    /// DeleteScene is skipped it still holds its previous contents.
    /// </summary>
    private static void SuspendScene()
    {
        foreach (SceneRoot scene in suspendSceneList)
        {
            scene.Suspend();
        }
    }

    /// <summary>
    /// Gathers only roots already under this object when called, picking roots of the main or
    /// needed scenes that are inactive or marked isSameResume. Scenes loaded afterwards are not in
    /// this list.
    /// </summary>
    private static void RegisterResumeScene(string mainSceneName, List<string> needSceneList = null)
    {
        Transform root = me.gameObject.transform;
        SceneDefine.SceneDataList sceneList = SceneDefine.SceneList;
        resumeSceneList.Clear();
        if (needSceneList == null)
        {
            needSceneList = SceneDefine.GetNeedSceneList(mainSceneName);
        }

        for (int i = 0, last = root.childCount; i < last; ++i)
        {
            SceneRoot sceneRoot = root.GetChild(i).GetComponent<SceneRoot>();
            if (sceneRoot.SceneName == mainSceneName || needSceneList.Contains(sceneRoot.SceneName))
            {
                if (!sceneRoot.gameObject.activeSelf || sceneList[sceneRoot.SceneName].isSameResume)
                {
                    resumeSceneList.Add(sceneRoot);
                }
            }
        }
    }

    /// <summary>
    /// Appends the names to the shared queue, then loads them one after another; unload is only
    /// passed through.
    /// </summary>
    private static void AdditiveScene(bool unload, params string[] nextSceneName)
    {
        for (int i = 0, last = nextSceneName.Length; i < last; ++i)
        {
            loadSceneNameList.Add(nextSceneName[i]);
        }
        LoadLevel(unload, true);
    }

    /// <summary>
    /// Starts one coroutine for the head of the queue; an empty queue starts nothing.
    /// </summary>
    private static void LoadLevel(bool unload, bool additive)
    {
        if (loadSceneNameList.Count == 0)
        {
            return;
        }
        me.StartCoroutine(me.StartLoadLevelAsync(loadSceneNameList[0], unload, additive));
    }

    /// <summary>
    /// Loads the queue head, removes it after the load completes, and chains a new coroutine for
    /// the next name, so levels load strictly in queue order. Emptying the queue moves the state to
    /// Resume.
    /// </summary>
    private IEnumerator StartLoadLevelAsync(string name, bool unload, bool additive)
    {
        if (additive)
        {
			async = Application.LoadLevelAdditiveAsync(name);
            yield return async;
        }
        else
        {
			async = Application.LoadLevelAsync(name);
            yield return async;
        }
        
        loadSceneNameList.RemoveAt(0);
        if (loadSceneNameList.Count > 0)
        {
            StartCoroutine(StartLoadLevelAsync(loadSceneNameList[0], unload, additive));
        }
        else
        {
			async = null;
            ChangeLoadState(LoadState.Resume);
        }
    }
    
    #endregion // Load

    #region private_Utility

    private void UpdateEmpty()
    {
    }

    /// <summary>
    /// With a pending orientation, clears the visible screen and spends an extra frame in
    /// ChangeOrientation; otherwise it goes straight to Suspend.
    /// </summary>
    private void UpdateShowLoading()
    {
        SceneLoading.ShowMask();
        if (screenOrientation != ScreenOrientation.Unknown)
        {
            SceneLoading.VisibleClear(true);
            ChangeLoadState(LoadState.ChangeOrientation);
        }
        else
        {
            ChangeLoadState(LoadState.Suspend);
        }
    }

    private void UpdateChangeOrientation()
    {
        if (screenOrientation != ScreenOrientation.Unknown)
        {
            Screen.orientation = screenOrientation;
        }
        ChangeLoadState(LoadState.Suspend);
    }

    private void UpdateSuspend()
    {
        // Skipped for the first scene (empty current name) and for a reload of the same scene.
        if (!string.IsNullOrEmpty(currentSceneName) && nextSceneName != currentSceneName)
        {
            DeleteScene(nextSceneName);
        }
        ObjectManager.Restore();
        ObjectManager.Save();
        // The current name switches to the target here, before its levels are loaded, so later
        // history and category checks see the new scene.
        currentSceneName = nextSceneName;
        SuspendScene();
        // The orientation event fires once per change, and resetting to Unknown prevents a repeat
        // on the next change.
        if (screenOrientation != ScreenOrientation.Unknown)
        {
            SceneLoading.VisibleClear(false);
            if (ChangeOrientationEvent != null)
            {
                ChangeOrientationEvent();
            }
            screenOrientation = ScreenOrientation.Unknown;
        }
        ChangeLoadState(LoadState.Unload);
    }

    /// <summary>
    /// Unloading assets and collecting garbage happen only after DeleteScene destroyed something;
    /// the flag is cleared either way.
    /// </summary>
    private void UpdateUnload()
    {
        if (willUnload)
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        willUnload = false;
        ChangeLoadState(LoadState.LoadScene);
    }

    private void UpdateLoadScene()
    {
        if (LoadLevelWillStartEvent != null)
        {
            LoadLevelWillStartEvent();
        }

        // Queues missing needed scenes first and the main scene last, so they load additively in
        // that order.
        List<string> list = SceneDefine.GetNeedSceneList(nextSceneName);
        List<string> addList = new List<string>();
        for (int i = 0, last = list.Count; i < last; ++i)
        {
            SceneRoot sceneRoot = GetRootScene(list[i]);
            if (sceneRoot == null)
            {
                addList.Add(list[i]);
            }
        }

        if (GetRootScene(nextSceneName) == null)
        {
            addList.Add(nextSceneName);
        }
        // Registered before loading, so the resume list holds only roots that already exist.
        RegisterResumeScene(nextSceneName, list);

        if (addList.Count > 0)
        {
            AdditiveScene(false, addList.ToArray());
            // The coroutine pauses at its first yield before this line runs, so this Loading value
            // cannot overwrite the Resume it sets later.
            ChangeLoadState(LoadState.Loading);
        }
        else
        {
            ChangeLoadState(LoadState.Resume);
        }
    }

    /// <summary>
    /// Fires LoadLevelFinishedEvent first, then resumes the registered roots, then hides the
    /// loading screen on the next step.
    /// </summary>
    private void UpdateResume()
    {
        if (LoadLevelFinishedEvent != null)
        {
            LoadLevelFinishedEvent();
        }

        foreach (SceneRoot scene in resumeSceneList)
        {
            scene.Resume();
        }
        ChangeLoadState(LoadState.HideLoading);
    }

    private void UpdateHideLoading()
    {
        // A request intercepted during loading restarts the pipeline at ShowLoading with the mask
        // still up, skipping the fade-in and the start event. A reserved name ("<Back>" and the
        // like) waits until this change finishes and then goes through LateUpdate.
        if (!string.IsNullOrEmpty(interceptSceneName) && !interceptSceneName.StartsWith("<"))
        {
            nextSceneName = interceptSceneName;
            interceptSceneName = string.Empty;
            ChangeLoadState(LoadState.ShowLoading);
            return;
        }

        // Without a fade object, the FadeEnd step finishes by itself on the next frame.
        if (fade != null)
        {
            fade.endEvent.EventExecute();
        }

        me.ChangeLoadState(LoadState.FadeEnd);
    }

    /// <summary>
    /// With a fade object, the state stays in FadeEnd until FinishFadeEnd is called from outside.
    /// </summary>
    private void UpdateFadeEnd()
    {
        if (fade == null)
        {
            FinishFadeEnd();
        }
    }

    /// <summary>
    /// Handles an intercepted scene name the same way HideLoading does. The mask is hidden only on
    /// a frame where mouse button 0 is not held, so this step repeats while it is pressed.
    /// </summary>
    private void UpdateHideMask()
    {
        if (!string.IsNullOrEmpty(interceptSceneName) && !interceptSceneName.StartsWith("<"))
        {
            nextSceneName = interceptSceneName;
            interceptSceneName = string.Empty;
            ChangeLoadState(LoadState.ShowLoading);
            return;
        }

        if (!Input.GetMouseButton(0))
        {
            SceneLoading.HideMask();

            if (SceneChangeFinishedEvent != null)
            {
                SceneChangeFinishedEvent();
            }

            ChangeLoadState(LoadState.None);

            // A reserved-name intercept such as "<Back>" is replayed through the public LoadScene
            // only after the state returns to None, so it is accepted rather than stored again.
            if (!string.IsNullOrEmpty(interceptSceneName))
            {
                LoadScene(interceptSceneName, false);
                interceptSceneName = string.Empty;
            }
        }
    }

	#endregion private_Utility

    #region public_Utility

    /// <summary>
    /// Linear scan of the children, returning null when none matches; every child is expected to
    /// carry a SceneRoot.
    /// </summary>
    public static SceneRoot GetRootScene(string sceneName)
    {
        Transform root = me.gameObject.transform;

        for (int i = 0, last = root.childCount; i < last; ++i)
        {
            SceneRoot sceneRoot = root.GetChild(i).GetComponent<SceneRoot>();
            if (sceneRoot.SceneName == sceneName)
            {
                return sceneRoot;
            }
        }
        return null;
    }

    #endregion // public_Utility

    #region switch
    // currnt LoadState
    private static LoadState loadState = LoadState.None;

    /// <summary>
    /// Roots to Resume, filled by RegisterResumeScene.
    /// </summary>
    private static List<SceneRoot> resumeSceneList = new List<SceneRoot>();
    /// <summary>
    /// Roots to Suspend, filled by DeleteScene.
    /// </summary>
    private static List<SceneRoot> suspendSceneList = new List<SceneRoot>();
    
    private void ChangeLoadState(LoadState nextLoadState)
    {
        loadState = nextLoadState;
    }
    
    /// <summary>
    /// Unknown means no orientation change is pending.
    /// </summary>
    private static ScreenOrientation screenOrientation = ScreenOrientation.Unknown;
    
    /// <summary>
    /// One instance is created per change and destroyed by FinishFadeEnd.
    /// </summary>
    private static SceneFade fade = null;
    
    /// <summary>
    /// Index into SceneDefine.FadeList; a negative value disables fading.
    /// </summary>
    private static int fadeId = 0;
    
    public static int FadeId { set { fadeId = value; } }

    /// <summary>
    /// Ends the FadeStart step; nothing else leaves it while a fade object exists.
    /// </summary>
    public static void FinishFadeStart()
    {
        me.ChangeLoadState(LoadState.ShowLoading);
    }
    
    /// <summary>
    /// Destroys the fade object so the next change creates a fresh one, then moves on to HideMask.
    /// </summary>
    public static void FinishFadeEnd()
    {
        if (fade != null)
        {
            GameObject.Destroy(fade.gameObject);
            fade = null;
        }
        me.ChangeLoadState(LoadState.HideMask);
    }

    #endregion switch
}
