/*
 * Opens the device's mail client through a mailto URL, with the address inserted as typed and the
 * subject and body URL-escaped as query parameters.
 */
using UnityEngine;

[EventObjectSetting("URL指定でメーラーを起動します", 200)]
public class EventOpenMailer : EventObject
{
	[DisallowNullOrEmpty]
	[DisplayName("メールアドレス")]
	public string address = string.Empty;

	[DisplayName("件名")]
	public string subject = string.Empty;

	[DisplayName("本文")]
	public string body = string.Empty;

	public override bool Execute()
	{
		Application.OpenURL("mailto:" + address + "?subject=" + WWW.EscapeURL(subject) + "&body=" + WWW.EscapeURL(body));
		return true;
	}
}
