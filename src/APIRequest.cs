/*
 * Base request whose constructor stamps each instance with the device id, the current
 * ServerData.userId and a fixed OS string, so these values are read when the request is built.
 */
using UnityEngine;

public abstract class APIRequest
{
	public string terminal_id;

	public int user_id;

	public string terminal_os;

	public APIRequest()
	{
		this.terminal_id = ApplicationCommon.DeviceId;
		this.user_id = ServerData.userId;
		this.terminal_os = "android";
	}
}
