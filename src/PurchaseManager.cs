/// <summary>
/// 課金
/// </summary>
public static class PurchaseManager
{
	public static void Stop()
	{
	}
}
