/*
 * Holds the start and end EventManager references and a fadeName for one kind of fade. It has no
 * behavior of its own; the public fields are filled in the inspector and read by other code.
 */
using UnityEngine;

/// <summary>
/// フェードの開始や終了をイベントに通知をする
/// SceneManager.Fade
/// </summary>
public class SceneFade : FU2Behaviour
{
    [DisplayName("フェードスタート開始")]
    [Tooltip("フェードスタート開始時に実行するイベントを設定します。")]
    [DisallowNullOrEmpty]
    public EventManager startEvent = null;

    [DisplayName("フェードエンド開始")]
    [Tooltip("フェードエンド開始時に実行するイベントを設定します。")]
    [DisallowNullOrEmpty]
    public EventManager endEvent = null;

    [DisplayName("フェード名")]
    [Tooltip("フェードの種類を区別するためにユニークな名前を設定します。")]
    [DisallowNullOrEmpty]
    public string fadeName = string.Empty;
}
