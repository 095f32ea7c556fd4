/// <summary>
/// Response to sending action points, with no fields of its own.
/// </summary>
public class APIResSendActionPoint : APIResponse
{
}
