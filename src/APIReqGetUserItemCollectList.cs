/// <summary>
/// Request carrying only the inherited terminal, user and OS fields.
/// </summary>
public class APIReqGetUserItemCollectList : APIRequest
{
}
