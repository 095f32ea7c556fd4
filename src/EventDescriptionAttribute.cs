/*
 * A class-level attribute that supplies an event object's description through IEventDescription.
 * Description returns the string passed to the constructor.
 */
using System;

/// <summary>
/// EventObjectに説明を付ける
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class EventDescriptionAttribute : Attribute, IEventDescription
{
	public string description = string.Empty;

	public EventDescriptionAttribute(string description)
	{
		this.description = description;
	}

	public string Description
	{
		get { return (description); }
	}
}
