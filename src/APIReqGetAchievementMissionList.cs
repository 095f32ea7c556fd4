/// <summary>
/// Request with no fields, asking for the list of achieved missions.
/// </summary>
public class APIReqGetAchievementMissionList : APIRequest
{
}
