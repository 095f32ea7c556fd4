/*
 * Combines a description, a help link and an execution order in one class-level attribute by
 * implementing all three event interfaces. The four constructors cover the combinations of these
 * values. A help link that is not given is set to an empty string, and an execution order that is
 * not given is set to 0. Each property returns its stored field unchanged.
 */
using System;

/// <summary>
/// EventObjectに説明を付ける
/// ヘルプへのリンクを付ける
/// EventObjectの実行順序を指定する
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class EventObjectSettingAttribute : Attribute, IEventDescription, IEventExecuteOrder, IEventHelpBrowser
{
	public int		executeOrder;
	public string	description = string.Empty;
	public string	helpBrowser = string.Empty;

	public EventObjectSettingAttribute(string description)
	{
		this.description = description;
		this.helpBrowser = string.Empty;
		this.executeOrder  = 0;
	}

	public EventObjectSettingAttribute(string description, string helpBrowser)
	{
		this.description = description;
		this.helpBrowser = helpBrowser;
		this.executeOrder  = 0;
	}

	public EventObjectSettingAttribute(string description, int executeOrder)
	{
		this.description = description;
		this.helpBrowser = string.Empty;
		this.executeOrder  = executeOrder;
	}

	public EventObjectSettingAttribute(string description, string helpBrowser, int executeOrder)
	{
		this.description = description;
		this.helpBrowser = helpBrowser;
		this.executeOrder  = executeOrder;
	}

	public string Description
	{
		get { return (description); }
	}
	public int ExecuteOrder
	{
		get { return(executeOrder); }
	}
	public string HelpBrowser
	{
		get { return (helpBrowser); }
	}
}
