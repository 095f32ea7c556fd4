/*
 * Sets a ToggleObject's checked state to on, off, or the opposite of its current value. Switch
 * reads IsChecked and writes the negation, so two Switch runs return the toggle to where it
 * started.
 */
using UnityEngine;

[EventObjectSetting("ToggleObjectのチェック状態を変更します")]
public class EventToggleChange : EventObject
{
	public enum CheckType
	{
		[DisplayName("ON")]
		On,

		[DisplayName("OFF")]
		Off,

		[DisplayName("ON <-> OFF")]
		Switch
	}

	[DisplayName("チェック状態")]
	public CheckType type = CheckType.Switch;

	[DisallowNullOrEmpty]
	[DisplayName("対象オブジェクト")]
	public ToggleObject toggle;

	public override bool Execute()
	{
		switch (this.type)
		{
		case CheckType.On:
			this.toggle.IsChecked = true;
			break;
		case CheckType.Off:
			this.toggle.IsChecked = false;
			break;
		case CheckType.Switch:
			this.toggle.IsChecked = !this.toggle.IsChecked;
			break;
		}
		return true;
	}
}
