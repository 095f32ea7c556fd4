/*
 * Request body listing missions by id, each with the item entries attached to it.
 */
using System.Collections.Generic;

public class APIReqUpdateAchievementMissionList : APIRequest
{
	public List<MissionList> mission_list;
	
	public APIReqUpdateAchievementMissionList( List<MissionList> _list )
	{
		mission_list = _list;
	}
	
	public class MissionList
	{
		public string			mission_id;
		public List<ItemParam>	item_list;
	}
}
