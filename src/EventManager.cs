using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// EventManager
/// 同じGameObjectにあるEventObjectを実行する
/// </summary>
[AddComponentMenu("FU2/Event/Event Manager")]
public class EventManager : MonoBehaviour
{
	/// <summary>
	/// 有効なEventObjectを実行順序(ExecuteOrder)の小さい順に実行する。
	/// Executeがfalseを返したら、そこで打ち切る。
	/// </summary>
	public void EventExecute()
	{
		var events = new List<EventObject>(GetComponents<EventObject>());
		// A stable sort keeps the component order among events of the same order.
		var sorted = new List<EventObject>();
		foreach (EventObject e in events)
		{
			int index = sorted.FindLastIndex(s => GetExecuteOrder(s) <= GetExecuteOrder(e));
			sorted.Insert(index + 1, e);
		}

		foreach (EventObject e in sorted)
		{
			if (e == null || !e.enabled) continue;
			if (!e.Execute()) break;
		}
	}

	static int GetExecuteOrder(EventObject e)
	{
		foreach (object attribute in e.GetType().GetCustomAttributes(true))
		{
			IEventExecuteOrder order = attribute as IEventExecuteOrder;
			if (order != null) return order.ExecuteOrder;
		}
		return 0;
	}
}
