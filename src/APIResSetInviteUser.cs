/// <summary>
/// Response to setting an invited user, with no fields of its own.
/// </summary>
public class APIResSetInviteUser : APIResponse
{
}
