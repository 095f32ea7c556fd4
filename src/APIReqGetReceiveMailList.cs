/// <summary>
/// Request body selecting received mail by a numeric mail type.
/// </summary>
public class APIReqGetReceiveMailList : APIRequest
{
    public int mail_type;
}
