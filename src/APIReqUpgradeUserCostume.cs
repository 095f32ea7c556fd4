/// <summary>
/// Request body for a costume upgrade. The string costume id is parsed to int, so it must hold an
/// integer in decimal form, or int.Parse throws.
/// </summary>
public class APIReqUpgradeUserCostume : APIRequest
{
    public int costume_id;
    public int costume_level;
	public int		sub_gmoney;

    public APIReqUpgradeUserCostume(string _costume_id, int _costume_level, int _sub_gmoney )
    {
        costume_id = int.Parse ( _costume_id );
        costume_level = _costume_level;
		sub_gmoney = _sub_gmoney;
    }
}
