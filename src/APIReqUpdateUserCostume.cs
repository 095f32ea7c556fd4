/// <summary>
/// Request selecting a costume, with costume_select fixed at 1 and the level read from
/// ServerData.costumeLevel for that id.
/// </summary>
public class APIReqUpdateUserCostume : APIRequest
{
	public string costume_id;

	public int costume_level;

	public int costume_select;

	public APIReqUpdateUserCostume(string costume_id)
	{
		this.costume_id = costume_id;
		this.costume_level = ServerData.costumeLevel[costume_id];
		this.costume_select = 1;
	}
}
