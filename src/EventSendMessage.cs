/*
 * Calls a named method on the target through SendMessage, passing the argument as a string when
 * one is set; DontRequireReceiver means no error is raised if nothing handles it.
 */
using UnityEngine;

[EventObjectSetting("SendMessageで関数を呼び出します", -200)]
public class EventSendMessage : EventObject
{
	[DisallowNullOrEmpty]
	[DisplayName("対象のオブジェクト")]
	public GameObject target;

	[DisallowNullOrEmpty]
	[DisplayName("関数名")]
	[Tooltip("呼び出す関数名を指定します。")]
	public string function = string.Empty;

	[DisplayName("引数")]
	[Tooltip("指定されていない場合は引数なしのSendMessageが使用されます。")]
	public string argument = string.Empty;

	public override bool Execute()
	{
		// An empty argument selects the parameterless call, so an empty string is never passed as
		// an argument.
		if (string.IsNullOrEmpty(this.argument))
		{
			this.target.SendMessage(this.function, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			this.target.SendMessage(this.function, this.argument, SendMessageOptions.DontRequireReceiver);
		}
		return true;
	}
}
