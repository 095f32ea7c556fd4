/// <summary>
/// Request body with the target action level and the game money to subtract.
/// </summary>
public class APIReqUpgradeUserAction : APIRequest
{
    public int action_level;
	public int		sub_gmoney;

    public APIReqUpgradeUserAction(int _action_level, int _sub_gmoney)
    {
        action_level = _action_level;
		sub_gmoney = _sub_gmoney;
    }
}
