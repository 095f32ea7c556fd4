/*
 * Response holding the user id, -1 by default, which SetServerData copies to ServerData.userId.
 */
using UnityEngine;

public class APIResLogin : APIResponse
{
    public int user_id = -1;

    public override void SetServerData()
    {
        ServerData.userId = user_id;
    }
}
