/// <summary>
/// Response to buying action points, with no fields of its own.
/// </summary>
public class APIResBuyActionPoint : APIResponse
{

}
