/*
 * Lets an event ask a UITable to lay out its children. Execute only raises a flag, and LateUpdate
 * acts on it once in the way chosen by timing.
 */
using UnityEngine;

[EventObjectSetting("UITableの子を整頓します", 300)]
public class EventUITableRepositonNow : EventObject
{
	public enum RepositonTiming
	{
		[DisplayName("確実に")]
		Surely,
		
		[DisplayName("今すぐに")]
		Immediate,
		
		[DisplayName("次のフレームで")]
		NextFrame,
	}
	
	[DisallowNullOrEmpty]
	[DisplayName("UITable")]
	public UITable table;
	
	private bool repositionNow;
	
	[DisplayName("整頓タイミング")]
	public RepositonTiming timing = RepositonTiming.NextFrame;
	
	public override bool Execute()
	{
		this.repositionNow = true;
		return true;
	}

	// Update is called once per frame
	void LateUpdate()
	{
		if(this.repositionNow == true)
		{
			switch(this.timing)
			{
				// Surely repositions now and also sets the table's own flag so the table lays out
				// again. NextFrame sets only that flag.
				case RepositonTiming.Surely:
					this.table.Reposition();
					this.table.repositionNow = true;
					break;
					
				case RepositonTiming.Immediate:
					this.table.Reposition();
					break;
					
				case RepositonTiming.NextFrame:
					this.table.repositionNow = true;
					break;
			}
			
			this.repositionNow = false;
		}
	}
}
