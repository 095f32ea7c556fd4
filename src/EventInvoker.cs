/*
 * Notifies EventManager components so they run their events. The instance EventInvoke passes its
 * own activeOnly setting to the static overload, which first filters the targets and then calls
 * EventExecute on each kept manager, in argument order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// EventInvoker
/// EventManagerにイベントを通知する
/// </summary>
public abstract class EventInvoker : FU2Behaviour
{
	[Tooltip("アクティブなオブジェクトのみイベントを発生させます。")]
	[DisplayName("アクティブのみ対象")]
	public bool activeOnly = true;

	/// <summary>
	/// 指定したイベントマネージャーにイベントの発生を通知する
	/// </summary>
	/// <param name="targets">通知するイベントマネージャーのリスト</param>
	public void EventInvoke(params EventManager[] targets)
	{
		EventInvoke(activeOnly, targets);
	}

	/// <summary>
	/// 指定したイベントマネージャーにイベントの発生を通知する(static版)
	/// </summary>
	/// <param name="activeOnly">アクティブなオブジェクトのみの場合はtrue</param>
	/// <param name="targets">通知するイベントマネージャーのリスト</param>
	public static void EventInvoke(bool activeOnly, params EventManager[] targets)
	{
		//発動対象のイベントマネージャーをリストに追加する
		var	invokeEventManagers = new List<EventManager>();
		// All filtering finishes before any manager runs, so each manager's active state is judged
		// as it was at the start of this call, even if an earlier event changes it.
		foreach ( EventManager	targetEvent in targets )
		{
			if( targetEvent==null )continue;
			if ( activeOnly == false || targetEvent.gameObject.activeInHierarchy == true )
			{
				invokeEventManagers.Add(targetEvent);	//このオブジェクトが実行対象のイベントマネージャー
				continue;
			}
		}

		//対象のイベントマネージャーを実行
		foreach ( EventManager invokeEventManager in invokeEventManagers )
		{
			//イベント実行対象が”編集”された後に取得したインスタンスである可能性があるため、もう一度チェックを挟む
			if ( invokeEventManager == null )
			{
				continue;
			}

			invokeEventManager.EventExecute();
		}
	}
}
