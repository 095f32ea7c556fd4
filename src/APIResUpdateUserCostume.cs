/// <summary>
/// Response with no payload fields; it keeps the base APIResponse behaviour.
/// </summary>
public class APIResUpdateUserCostume : APIResponse
{
}
