/*
 * Builds a request that lists players by their stored snsId, sent as terminal_id. The list comes
 * either from the caller or from the weekly and event rankings in ServerData, and entries without
 * an snsId are skipped.
 */
using System.Collections.Generic;

public class APIReqGetSendActionPointList : APIRequest
{
	public class UserList
	{
		public string terminal_id;
	}

	public List<APIReqGetSendActionPointList.UserList> user_list;

	public APIReqGetSendActionPointList(List<APIReqGetSendActionPointList.UserList> _user_list = null)
	{
		this.user_list = _user_list;
	}

	public void SetUserListFromRanking()
	{
		this.user_list = new List<APIReqGetSendActionPointList.UserList>();
		int i = 0;
		int count = ServerData.weeklyRanking.Count;
		while (i < count)
		{
			if (!string.IsNullOrEmpty(ServerData.userDatas[ServerData.weeklyRanking[i].uid].snsId))
			{
				APIReqGetSendActionPointList.UserList userList = new APIReqGetSendActionPointList.UserList();
				userList.terminal_id = ServerData.userDatas[ServerData.weeklyRanking[i].uid].snsId;
				this.user_list.Add(userList);
			}
			i++;
		}
		int j = 0;
		int count2 = ServerData.eventRanking.Count;
		while (j < count2)
		{
			if (!string.IsNullOrEmpty(ServerData.userDatas[ServerData.eventRanking[j].uid].snsId))
			{
				APIReqGetSendActionPointList.UserList userList2 = new APIReqGetSendActionPointList.UserList();
				userList2.terminal_id = ServerData.userDatas[ServerData.eventRanking[j].uid].snsId;
				// Only the event pass checks for duplicates, so a player in both rankings appears
				// once; the weekly pass adds every non-empty id as found.
				if (!this.user_list.Exists(u => u.terminal_id == userList2.terminal_id))
				{
					this.user_list.Add(userList2);
				}
			}
			j++;
		}
		// An empty result is sent as null rather than as an empty list.
		if (this.user_list.Count == 0)
		{
			this.user_list = null;
		}
	}
}
