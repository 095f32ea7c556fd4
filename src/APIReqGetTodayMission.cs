/// <summary>
/// Request with no fields, asking for today's mission.
/// </summary>
public class APIReqGetTodayMission : APIRequest
{
}
