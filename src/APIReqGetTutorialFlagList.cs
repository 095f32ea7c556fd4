/// <summary>
/// Request with no fields beyond the inherited terminal, user and OS values.
/// </summary>
public class APIReqGetTutorialFlagList : APIRequest
{
}
