using UnityEngine;

/// <summary>
/// EventObjectによるフェード終了時に実行するイベント
/// </summary>
[EventObjectSetting("フェード終了時に実行するイベント", 100)]
public class EventFinishFade : EventObject
{
	/// <summary>
	/// フェードのタイプ
	/// </summary>
	private enum FadeType
	{
		[DisplayName("フェードスタート")]
		Start,

		[DisplayName("フェードエンド")]
		End,
	};

	/// <summary>
	/// フェードの種類
	/// </summary>
	[DisplayName("フェード種類")]
    [SerializeField]
	private FadeType fadeType;

	/// <summary>
	/// 実行
	/// </summary>
	public override bool Execute()
	{
		if( fadeType == FadeType.Start )
		{
			SceneManager.FinishFadeStart();
		}
		else
		{
			SceneManager.FinishFadeEnd();
		}

		return true;
	}
}
