using UnityEngine;

/// <summary>
/// "プレス一致系」イベント発生源
/// 
/// プレス時に発生するイベント発生源
/// </summary>
[AddComponentMenu("FU2/Event/Event Invoker (Update)")]
public class UpdateEventInvoker : EventInvoker 
{
	/// <summary>
	/// 判定タイプ
	/// </summary>
	[DisplayName("発生条件")]
    public Trigger trigger;

    /// <summary>
    /// 判定タイプ
    /// </summary>
    public enum Trigger
    {
		/// <summary>
		/// 常に
		/// </summary>
		[DisplayName("常に発生")]
        Always,

		/// <summary>
		/// 押しているとき
		/// </summary>
		[DisplayName("タッチしているときのみ発生")]
        Pressed,

		/// <summary>
		/// 押していないとき
		/// </summary>
		[DisplayName("タッチしていないときのみ発生")]
        Released,
    }

    /// <summary>
    /// 押されているかどうか
    /// </summary>
    bool isPressed = false;
	
	/// <summary>
	/// 呼び出すイベント
	/// </summary>
	[DisplayName("呼び出すイベント")]
	[DisallowNullOrEmpty]
	public EventManager[] targets = new EventManager[0];

	/// <summary>
	/// プレス通知
	/// </summary>
	/// <param name="isPressed">プレスしているかどうか</param>
	void OnPress(bool isPressed)
	{
		this.isPressed = isPressed;
	}
	
    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
		switch ( trigger )
		{
		case Trigger.Always:
			EventInvoke( targets );
			break;

        case Trigger.Pressed:
            if ( isPressed )
			{
				EventInvoke( targets );
            }
            break;

        case Trigger.Released:
            if ( !isPressed )
            {
				EventInvoke( targets );
            }
            break;
		}
	}
}
