/// <summary>
/// Request carrying a new user name, stored exactly as passed.
/// </summary>
public class APIReqUpdateUserName : APIRequest
{
	public string user_name = string.Empty;

	public APIReqUpdateUserName(string user_name)
	{
		this.user_name = user_name;
	}
}
