/*
 * Runs its targets when an NGUI tween reaches its end in the chosen direction. The check uses the
 * tweener passed to EventInvoker and happens only while this component is enabled.
 */
using UnityEngine;

/// <summary>
/// Tween終了」イベント発生源
/// 
/// Tween再生終了時に発生するイベント発生源
/// </summary>
[AddComponentMenu("FU2/Event/Event Invoker (NGUI Tween)")]
public class TweenEventInvoker : EventInvoker 
{
	/// <summary>
	/// 正再生か逆再生か
	/// </summary>
	[DisplayName("再生方向")]
	[DrawBoolList("Forward","Reverse")]
	[Tooltip("UIButtonTweenなどの"+ 
			 "PlayDirectionと同様です。"
			)]
	public bool direction = true;
	
	/// <summary>
	/// 呼び出すイベント
	/// </summary>
	[DisplayName("呼び出すイベント")]
	[DisallowNullOrEmpty]
	public EventManager[] targets = new EventManager[0];

	/// 関数- - - - - - - - - - - - - - - - 

	void EventInvoker (UITweener tweener)
	{
		CallWhenFinished (tweener);
	}
	
	void CallWhenFinished (UITweener tweener)
	{
		if( enabled ) 
		{
			if (direction) 
			{
				// Forward needs the factor exactly at 1 and still increasing; Reverse needs it at
				// 0 and decreasing. A tween that finishes the other way does nothing.
				if (tweener.tweenFactor == 1f && tweener.amountPerDelta > 0)
				{
					EventInvoke(targets);
				}
			}
			else 
			{
				if (tweener.tweenFactor == 0f && tweener.amountPerDelta < 0)
				{
					EventInvoke(targets);
				}
			}				
		}	
	}
}
