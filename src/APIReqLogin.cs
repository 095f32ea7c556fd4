/// <summary>
/// Request body sending the terminal model and app version at login.
/// </summary>
public class APIReqLogin : APIRequest
{
    public string terminal_model;
    public string app_version;
}
