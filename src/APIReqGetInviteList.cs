/// <summary>
/// Request with no fields, asking for the list of invited users.
/// </summary>
public class APIReqGetInviteList : APIRequest
{
}
