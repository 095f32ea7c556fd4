/*
 * A class-level attribute that exposes a fixed integer execution order through IEventExecuteOrder.
 * ExecuteOrder returns the constructor's value unchanged.
 */
using System;

/// <summary>
/// EventObjectの実行順序を指定する
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class EventExecuteOrderAttribute : Attribute, IEventExecuteOrder
{
	public int executeOrder;

	public EventExecuteOrderAttribute(int executeOrder)
	{
		this.executeOrder = executeOrder;
	}

	public int ExecuteOrder
	{
		get { return(executeOrder); }
	}
}
