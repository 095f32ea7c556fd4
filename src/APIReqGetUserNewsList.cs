/// <summary>
/// Request with no fields, asking for the user's news list.
/// </summary>
public class APIReqGetUserNewsList : APIRequest
{
}
