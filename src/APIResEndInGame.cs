/// <summary>
/// Response to the end-of-game request, with no fields of its own.
/// </summary>
public class APIResEndInGame : APIResponse
{
}
