/// <summary>
/// Response to buying game money, with no fields of its own.
/// </summary>
public class APIResBuyGameMoney : APIResponse
{

}
