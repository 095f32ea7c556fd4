/*
 * A class-level attribute holding a help link string for an event object. HelpBrowser returns the
 * constructor's argument unchanged, so it can be null.
 */
using System;

/// <summary>
/// EventObjectにHelpへのリンクを付ける
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class EventHelpBrowserAttribute : Attribute, IEventHelpBrowser
{
	public string helpBrowser = string.Empty;

	public EventHelpBrowserAttribute(string helpBrowser)
	{
		this.helpBrowser = helpBrowser;
	}

	public string HelpBrowser
	{
		get { return (helpBrowser); }
	}
}
