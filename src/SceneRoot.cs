/*
 * Marks the root of a scene and handles its suspend and resume. In Awake, a scene started before
 * the common scene is loaded picks the scene to load: itself, or for a parts scene the first
 * needed non-parts scene, unless selfLoadChange overrides it. It then sends OnDirectStart,
 * deactivates itself and loads "Common". Otherwise it names itself, caches its tweeners and
 * records which descendants start inactive, and in Start it parents itself under SceneManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("FU2/Scene/Scene Root")]
public class SceneRoot : MonoBehaviour
{
    #region Editor_Variable

    /// <summary>
    /// When set, selfLoadSceneName replaces the computed scene to load on a direct start.
    /// </summary>
    [SerializeField] public bool selfLoadChange = false;

    [SerializeField] public string sceneName = string.Empty;

    [SerializeField] public string selfLoadSceneName = string.Empty;

    #endregion Editor_Variable

    #region private_Variable

    private List<Transform> deactiveList = new List<Transform>();

	#endregion

	#region private_Variable

	private List<FU2Behaviour> behaviourList = new List<FU2Behaviour>();

    private UITweener[] tweenerList = new UITweener[0];

    #endregion Private_Variable

    void Awake()
    {
        if (!SceneCommon.IsLoaded)
        {
            string loadSceneName = sceneName;
            SceneDefine.SceneData self = SceneDefine.GetSceneData(sceneName);
            // A parts scene cannot be the entry point, so the first non-parts scene in its need
            // list is loaded instead; with none, it keeps its own name.
            if (self.isParts)
            {
                List<string> needList = SceneDefine.GetNeedSceneList(sceneName);
                foreach (string name in needList)
                {
                    SceneDefine.SceneData data = SceneDefine.GetSceneData(name);
                    if (!data.isParts)
                    {
                        loadSceneName = data.sceneName;
                        break;
                    }
                }
            }

            if (selfLoadChange)
            {
                loadSceneName = selfLoadSceneName;
            }
            SceneCommon.LoadSceneName = loadSceneName;

            gameObject.SendMessage("OnDirectStart", SendMessageOptions.DontRequireReceiver);

            // Deactivating prevents Start, so this root is never added under SceneManager.
            gameObject.SetActive(false);

            Application.LoadLevel("Common");
        }
        else
        {
            gameObject.name = sceneName;

            tweenerList = GetComponentsInChildren<UITweener>(true);

            // The inactive-object snapshot is taken once in Awake and is what Resume restores.
            SaveActiveState(this.transform);
        }
    }

    void Start()
    {
        SceneManager.AddRoot(this.transform);
        ResetUITweener();
    }

    public void Resume()
    {
        LoadActiveState(this.transform);
        ResetUITweener();

        // Every behaviour is restarted before any is resumed.
        foreach (FU2Behaviour behaviour in behaviourList)
        {
            behaviour.Restart();
        }
        foreach (FU2Behaviour behaviour in behaviourList)
        {
            behaviour.Resume();
        }
    }

    public void Suspend()
    {
        // An inactive root is skipped, so its behaviours get no Suspend call.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        foreach (FU2Behaviour behaviour in behaviourList)
        {
            behaviour.Suspend();
        }
        
        VisibleManager.Hide(this.gameObject);
    }

	#region Property

	public string SceneName { get { return sceneName; } set { sceneName = value; } }

    #endregion // Property

    #region private_Utility

    public void AddBehaviour(FU2Behaviour behaviour)
    {
        behaviourList.Add(behaviour);
    }

    private void SaveActiveState(Transform target)
    {
        if (!target.gameObject.activeSelf)
        {
            deactiveList.Add(target);
        }

        for (int i = 0, last = target.childCount; i < last; ++i)
        {
            SaveActiveState(target.GetChild(i));
        }
    }

    /// <summary>
    /// Objects recorded as inactive are deactivated and all others activated, recursing through the
    /// tree, so any activation changes made while the scene ran are undone.
    /// </summary>
    private void LoadActiveState(Transform target)
    {
        if (deactiveList.Contains(target))
        {
            if (target.gameObject.activeSelf)
            {
                target.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!target.gameObject.activeSelf)
            {
                target.gameObject.SetActive(true);
            }
        }

        for (int i = 0, last = target.childCount; i < last; ++i)
        {
            LoadActiveState(target.GetChild(i));
        }
    }

    /// <summary>
    /// Restores each cached tweener with Play(true) and Reset, then enables only those carrying
    /// TweenAutoStart.
    /// </summary>
    private void ResetUITweener()
    {
        foreach (UITweener tweener in tweenerList)
        {
            tweener.Play(true);
            tweener.Reset();
            if (tweener.GetComponent<TweenAutoStart>() != null)
            {
                tweener.enabled = true;
            }
            else
            {
                tweener.enabled = false;
            }
        }
    }

	#endregion private_Utility
}
