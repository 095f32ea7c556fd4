/*
 * Switches to a scene defined in SceneDefine, setting SceneManager.FadeId before LoadScene runs.
 * It can optionally record the scene in history so a later Back transition can return to it.
 */
using UnityEngine;

[EventObjectSetting("指定したシーンに遷移します", 100)]
public class EventSceneChange : EventObject
{
	[DisplayName("フェード種類")]
	[CallFunction("DrawFadeType", false)]
	public int fadeId = 0;

	[DisallowNullOrEmpty]
	[DisplayName("シーン名")]
	[Tooltip("SceneDefineで定義した名前です。")]
	[DrawStringList(typeof(SceneDefine), "ChangableSceneNameList")]
	public string sceneName = string.Empty;

	[Tooltip("シーン履歴を記憶することにより<Back>の遷移で戻ることが可能になります。")]
	[DisplayName("シーン履歴の記憶")]
	public bool sceneHistory = true;

	public override bool Execute()
	{
		SceneManager.FadeId = this.fadeId;
		SceneManager.LoadScene(this.sceneName, this.sceneHistory);
		return true;
	}

	private void DrawFadeType(AttributeVariable variable)
	{
	}
}
