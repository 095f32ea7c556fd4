using UnityEngine;

/// <summary>
/// EventManagerから実行されるイベント
/// </summary>
[RequireComponent(typeof(EventManager))]
[ExecuteInEditMode()]
public abstract class EventObject : MonoBehaviour
{
    /// <summary>
    /// イベントを実行する
    /// </summary>
    public abstract bool Execute();
}
