/// <summary>
/// Response to updating achievement missions, with no fields of its own.
/// </summary>
public class APIResUpdateAchievementMissionList : APIResponse
{
}
