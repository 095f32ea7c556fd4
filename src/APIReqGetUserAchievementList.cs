/// <summary>
/// Request for achievement counts; achievement_type starts at -1 unless set.
/// </summary>
public class APIReqGetUserAchievementList : APIRequest
{
	public int achievement_type;

	public APIReqGetUserAchievementList()
	{
		this.achievement_type = -1;
	}
}
