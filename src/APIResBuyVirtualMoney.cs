/// <summary>
/// Response to buying virtual money, with no fields of its own.
/// </summary>
public class APIResBuyVirtualMoney : APIResponse
{

}
