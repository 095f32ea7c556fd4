/// <summary>
/// Response to updating today's mission, with no fields of its own.
/// </summary>
public class APIResUpdateTodayMission : APIResponse
{
}
