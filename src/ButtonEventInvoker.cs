using UnityEngine;

/// <summary>
/// ボタンのタップでイベントを発生させる
/// </summary>
[AddComponentMenu("FU2/Event/Event Invoker (Button)")]
public class ButtonEventInvoker : EventInvoker
{
	[DisplayName("呼び出すイベント")]
	public EventManager[] targets = new EventManager[0];

	void OnClick()
	{
		EventInvoke(targets);
	}
}
