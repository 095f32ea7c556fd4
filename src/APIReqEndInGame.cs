/*
 * Request body sent when a game ends, carrying the score, the game money value and an optional
 * list of achievement entries, each a type, a number and a text value that starts empty.
 */
using System.Collections.Generic;

public class APIReqEndInGame : APIRequest
{
	public int		score;
	public int		gmoney;
	public List< AchievementList >	achievement_list;

	public APIReqEndInGame( int _score, int _gmoney, List< AchievementList > _list = null )
	{
		score		= _score;
		gmoney		= _gmoney;
		achievement_list = _list;
	}

	public class AchievementList
	{
		public int	achievement_type;
		public int	num;
		public string value = string.Empty;
	}
}
