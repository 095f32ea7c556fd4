/*
 * Request body for the user's items; item_type is set to -1 on construction.
 */
using UnityEngine;

public class APIReqGetUserItemList : APIRequest
{

	public int item_type;

	public APIReqGetUserItemList()
	{
		item_type = -1;
	}
}
