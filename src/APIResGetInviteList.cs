/// <summary>
/// Response whose SetServerData sets the invite count to the array length and rebuilds the
/// invited-friend list. Each subject becomes a friend marked as invited, with that subject as its
/// device id, and is logged.
/// </summary>
public class APIResGetInviteList : APIResponse
{
	public Param[]	param;

    public override void SetServerData()
    {
        ServerData.inviteCount = param.Length;
        ServerData.inviteFriendList.Clear();
        foreach ( Param p in param )
        {
            ServerData.InviteFriend friend = new ServerData.InviteFriend();
            friend.deviceId = p.subject;
            friend.flagInvited = true;
    		UnityEngine.Debug.Log ( "friend.deviceId : " + friend.deviceId );
            ServerData.inviteFriendList.Add ( friend );
        }
    }

	public class Param
	{
		public string subject;
	}
}
