/*
 * Request body sent when a game starts, carrying the action points and game money to subtract and
 * an optional list of items, each entry adding a price to ItemParam.
 */
using System.Collections.Generic;

public class APIReqStartInGame : APIRequest
{
	public int		sub_ap;
	public int		sub_gmoney;
	public List< ItemParamStartInGame >	item_list;
	
	public APIReqStartInGame( int _sub_ap, int _sub_gmoney, List< ItemParamStartInGame > _list = null )
	{
		sub_ap		= _sub_ap;
		sub_gmoney	= _sub_gmoney;
		item_list	= _list;
	}

	public class ItemParamStartInGame : ItemParam
	{
		public int		price;
	}
}
