/*
 * Applies a server list of players to ServerData. Each entry either creates a UserData from its
 * id, costume and terminal id, or refreshes the costume of a player already known. It then stamps
 * that player's row in the weekly and event rankings with a time string worked out from
 * sendHeartInterval, set by the user game data response, and the seconds left to wait.
 */
using System;
using UnityEngine;

public class APIResGetSendActionPointList : APIResponse
{
	public class Param
	{
		public string terminal_id;

		public int game_user_id;

		public string costume_id;

		public int wait_sec;
	}

	public APIResGetSendActionPointList.Param[] param;

	public APIResGetSendActionPointList()
	{
	}

	public override void SetServerData()
	{
		if (this.param.Length == 0)
		{
			return;
		}
		APIResGetSendActionPointList.Param[] array = this.param;
		for (int i = 0; i < array.Length; i++)
		{
			APIResGetSendActionPointList.Param param = array[i];
			if (!ServerData.userDatas.ContainsKey(param.game_user_id))
			{
				ServerData.UserData userData = new ServerData.UserData();
				userData.userId = param.game_user_id;
				userData.costumeId = param.costume_id;
				userData.snsId = param.terminal_id;
				ServerData.userDatas.Add(userData.userId, userData);
			}
			else
			{
				// For a known player only the costume is refreshed; the stored snsId is left as it
				// is.
				ServerData.userDatas[param.game_user_id].costumeId = param.costume_id;
			}
			int j = 0;
			int count = ServerData.weeklyRanking.Count;
			while (j < count)
			{
				if (ServerData.weeklyRanking[j].uid == param.game_user_id)
				{
					// Back-dates the time so that the remaining wait matches the server: interval
					// 3600 and wait_sec 600 give a time 3000 seconds before now. Only the first
					// matching row in each ranking is updated.
					TimeSpan timeSpan = new TimeSpan(0, 0, ServerData.sendHeartInterval - param.wait_sec);
					ServerData.weeklyRanking[j].time = (DateTime.Now - timeSpan).ToString(PrefabRankingPlayer.format);
					break;
				}
				j++;
			}
			int k = 0;
			int count2 = ServerData.eventRanking.Count;
			while (k < count2)
			{
				if (ServerData.eventRanking[k].uid == param.game_user_id)
				{
					TimeSpan timeSpan2 = new TimeSpan(0, 0, ServerData.sendHeartInterval - param.wait_sec);
					ServerData.eventRanking[k].time = (DateTime.Now - timeSpan2).ToString(PrefabRankingPlayer.format);
					break;
				}
				k++;
			}
		}
	}
}
