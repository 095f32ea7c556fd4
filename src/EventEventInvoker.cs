/*
 * Fires a named key on a KeyEventInvoker. In the same scene it uses the referenced invoker;
 * otherwise it uses the invoker on the scene root found by name under SceneManager.Root. Nothing
 * happens when the root is missing, is inactive in the hierarchy, or has no KeyEventInvoker.
 * Execute always returns true.
 */
using UnityEngine;

/// <summary>
/// EventObjectによる「イベントを発生させるイベント」イベント
/// </summary>
[EventObjectSetting("KeyEventInvokerを発生させます", 80)]
public class EventEventInvoker : EventObject 
{		
	/// <summary>
	/// 呼び出し対象が自分のシーンかどうか
	/// </summary>
	[DisplayName("発生先")]
	[DrawBoolList("同じシーン","別のシーン")]
	[Tooltip("別のシーンを対象にする場合はSceneRootにKeyEventInvokerをアタッチする必要があります。")]
	public bool selfScene = true;

	/// <summary>
	/// 対象ゲームオブジェクト
	/// </summary>
	[DisplayName("対象のオブジェクト")]
	[ShowIfProperty( "selfScene", true )]
	[DisallowNullOrEmpty]
	public KeyEventInvoker target;

    /// <summary>
    /// 呼び出し対象のシーン名
    /// </summary>
    [DisplayName("シーン名")]
    [Tooltip("SceneDefineで定義した名前です。")]
    [DrawStringList( typeof(SceneDefine), "SceneNameList" )]
    [DisallowNullOrEmpty]
    [ShowIfProperty( "selfScene", false )]
    public string sceneName = string.Empty;

    /// <summary>
    /// 呼び出すキー
    /// </summary>
    [DisplayName("イベントの管理名")]
	[Tooltip("KeyEventInvokerに設定した管理名を指定します。")]
	[DisallowNullOrEmpty]
	public string eventKey = string.Empty;

	/// <summary>
	/// 実行
	/// </summary>
	public override bool Execute()
	{
		KeyEventInvoker invoker = null;
        if( selfScene )
        {
            invoker = target;
        }
        else
        {
            var sceneRoot = SceneManager.Root.FindChild( sceneName );
            // activeInHierarchy is false when the root or any of its parents is inactive, so a
            // scene that is loaded but switched off receives no event.
            if( sceneRoot != null &&
				sceneRoot.gameObject.activeInHierarchy )
            {
                invoker = sceneRoot.gameObject.GetComponent<KeyEventInvoker>();
            }
        }

        if( invoker != null )
        {
            invoker.EventInvoke( eventKey );
        }

		return true;
	}
}
