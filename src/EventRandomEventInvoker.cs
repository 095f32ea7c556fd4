/*
 * Picks one KeyEventInvoker key by weighted chance and invokes it on the target.
 */
using UnityEngine;

[EventObjectSetting("ランダムにKeyEventInvokerを発生させます", 80)]
public class EventRandomEventInvoker : EventObject
{
	[System.Serializable]
	public class RandomEvent
	{
		[DisallowNullOrEmpty]
		[DisplayName("イベントの管理名")]
		[Tooltip("KeyEventInvokerに設定した管理名を指定します。")]
		public string eventKey = string.Empty;

		[Tooltip("すべての確率を合計した値から算出されるので合計が100である必要はありません。")]
		[DisplayName("発生確率")]
		[IntClamp(1)]
		public int probability = 1;
	}

	[DisplayName("イベント一覧")]
	public RandomEvent[] random = new RandomEvent[0];

	[DisallowNullOrEmpty]
	[DisplayName("対象のオブジェクト")]
	public KeyEventInvoker target;

	public override bool Execute()
	{
		int max = 0;
		foreach (RandomEvent rand in this.random)
		{
			max += rand.probability;
		}
		// Example: weights 1, 3 and 6 give max 10 and a roll from 0 to 9. The running sum reaches
		// 1, 4 and 10, so a roll of 0 picks the first entry, 1 to 3 the second, and 4 to 9 the
		// third. With an empty list, nothing fires.
		int invokeValue = Random.Range(0, max);

		max = 0;
		foreach (RandomEvent rand in this.random)
		{
			max += rand.probability;
			if (max > invokeValue)
			{
				this.target.EventInvoke(rand.eventKey);
				break;
			}
		}
		return true;
	}
}
