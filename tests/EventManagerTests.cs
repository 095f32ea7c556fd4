using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class EventManagerTests
{
	static readonly List<string> ran = new List<string>();

	class Record : EventObject { public string label; public bool result = true; public override bool Execute() { ran.Add(label); return result; } }
	[EventObjectSetting("runs last", 100)]
	class RecordLast : Record { }

	[Fact]
	public void EventsRunInExecuteOrderAndAFalseResultStopsTheChain()
	{
		ran.Clear();
		var go = new GameObject("events");
		var manager = go.AddComponent<EventManager>();
		go.AddComponent<RecordLast>().label = "last";
		go.AddComponent<Record>().label = "first";
		Record stop = go.AddComponent<Record>();
		stop.label = "stop";
		go.AddComponent<Record>().label = "disabled";
		go.GetComponents<Record>()[3].enabled = false;

		manager.EventExecute();
		Assert.Equal(new List<string> { "first", "stop", "last" }, ran);

		ran.Clear();
		stop.result = false;
		manager.EventExecute();
		Assert.Equal(new List<string> { "first", "stop" }, ran);
		Object.Destroy(go);
	}
}
