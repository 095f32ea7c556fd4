/*
 * Base for server responses. It defines the server's error codes, and its SetServerData only logs
 * a warning unless a subclass overrides it.
 */
using UnityEngine;

public abstract class APIResponse : DWResponse
{
	public enum ResponseCode
	{
		/// <summary>
		/// Unnumbered members follow on from the one before: NotUserId is 1001, and CoinNotEnough
		/// is 2001.
		/// </summary>
		NotTerminalId = 1000,
		NotUserId,
		IllegalParameter,
		NotTerminalOS,
		HeartNotEnough = 2000,
		CoinNotEnough,
		SealNotEnough,
		AccessoryNotEnough,
		NGWord = 11010
	}

	protected APIResponse()
	{
	}

	public virtual void SetServerData()
	{
		UnityConsole.Warning(base.GetType().Name + ": SetServerData()は使用できません。");
	}
}
