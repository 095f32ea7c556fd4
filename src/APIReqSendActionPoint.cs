/// <summary>
/// Request body naming a recipient and sending the user's friend level and experience. The
/// experience is the current value plus the configured friend gain. The level rises by one when
/// that total reaches the table's threshold for the current level.
/// </summary>
public class APIReqSendActionPoint : APIRequest
{
    public int recipient;
	public int friend_level;
	public int friend_exp;

	public APIReqSendActionPoint( int _recipient )
	{
		recipient = _recipient;
		
		friend_level = ServerData.level;
		friend_exp = ServerData.exp + FU2ScriptableObject<ClientDatabaseDefine>.Instance.getFriendExp;
	
		// ソーシャル経験値の管理
		if ( ServerData.level <= FU2ScriptableObject<ClientDatabaseDefine>.Instance.parameterFriend.Length - 1
		    && friend_exp >= FU2ScriptableObject<ClientDatabaseDefine>.Instance.parameterFriend[ ServerData.level ].exp )
		{
		    // Example: level 2, exp 90, gain 20 and a threshold of 100 at index 2 give exp 110 and
		    // level 3.
		    friend_level++;
		}
	}
}
