/// <summary>
/// Response to the start-of-game request, with no fields of its own.
/// </summary>
public class APIResStaratInGame : APIResponse
{
}
