/*
 * Response carrying one ranking. SetServerData picks the stored list that matches the ranking type
 * and refills it from the returned rows. It also adds or updates each ranked user in
 * ServerData.userDatas, keyed by game user id. When a Facebook login is active, a user's icon is
 * loaded from the own profile photo if the stored sns id matches the logged-in user's id.
 * Otherwise it comes from the matching friend's photo, if one is found.
 */
using System.Collections.Generic;

public class APIResGetRanking : APIResponse
{
	public Param param;
	
	public class UserData
	{
		public int		rank;
		public int		game_user_id;
		public string	user_name;
		public int		score;
		public int		distance;
		public string	costume_id;
		public string	terminal_id;
	}
	
	public class Param
	{
		public int			ranking_type;
		public UserData[]	user_data;
	}
	
	public override void SetServerData()
	{
		RankingType type = (RankingType)param.ranking_type;
		
		List<ServerData.RankingObject> rankingList = null;
		
		// Weekly, LastWeekly, Event and LastEvent each map to their own ServerData list. The
		// chosen list is emptied before the refill, so it holds only this response's rows, in the
		// server's order.
		switch ( type )
		{
		case RankingType.Weekly :
			rankingList = ServerData.weeklyRanking;
			break;
		case RankingType.LastWeekly :
			rankingList = ServerData.lastWeekRanking;
			break;
			
		case RankingType.Event :
			rankingList = ServerData.eventRanking;
			break;
		case RankingType.LastEvent:
			rankingList = ServerData.lastEventRanking;
			break;
		}
		
		rankingList.Clear();
		
		foreach ( UserData data in param.user_data )
		{
			ServerData.RankingObject score = new ServerData.RankingObject();
			score.Set ( data.game_user_id, data.score, data.distance, data.rank );
			rankingList.Add ( score );
			
			// A user id seen for the first time gets a new entry with name, costume and sns id
			// from this row. An id already present keeps its stored sns id, and only name and
			// costume are refreshed, so the icon lookup uses the stored sns id.
			if ( !ServerData.userDatas.ContainsKey ( data.game_user_id ) )
			{
				ServerData.UserData userData = new ServerData.UserData();
				userData.userId = data.game_user_id;
				userData.name = data.user_name;
				userData.costumeId = data.costume_id;
				userData.snsId = data.terminal_id;
				if ( FacebookMng.Instance.IsLogin () )
				{
					if ( userData.snsId == FacebookMng.Instance.GetMyFacebookInfo().id_ )
					{
						userData.LoadIcon ( string.Empty, FacebookMng.Instance.GetMyFacebookInfo().photo_ );
					}
					else
					{
						FacebookMng.FacebookUserInfo info = FacebookMng.Instance.GetFriendInfoListById ( userData.snsId );
						if ( info != null )
						{
							userData.LoadIcon ( string.Empty, info.photo_ );
						}
					}
				}
				ServerData.userDatas.Add ( userData.userId, userData );
			}
			else
			{
				ServerData.userDatas[data.game_user_id].name = data.user_name;
				ServerData.userDatas[data.game_user_id].costumeId = data.costume_id;
				if ( FacebookMng.Instance.IsLogin () )
				{
					if ( ServerData.userDatas[data.game_user_id].snsId == FacebookMng.Instance.GetMyFacebookInfo().id_ )
					{
						ServerData.userDatas[data.game_user_id].LoadIcon ( string.Empty, FacebookMng.Instance.GetMyFacebookInfo().photo_ );
					}
					else
					{
						FacebookMng.FacebookUserInfo info = FacebookMng.Instance.GetFriendInfoListById ( ServerData.userDatas[data.game_user_id].snsId );
						if ( info != null )
						{
							ServerData.userDatas[data.game_user_id].LoadIcon ( string.Empty, info.photo_ );
						}
					}
				}
			}
		}
	}
	
}
