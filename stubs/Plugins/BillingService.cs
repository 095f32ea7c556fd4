// Stand-in for the store's in-app billing service behind PurchaseManager (not rebuilt). It takes
// no money: every purchase answers unpaid. Only a test's own call may set Paid; no start option,
// setting or other stand-in sets it.
using System;

public static class BillingService
{
	/// <summary>Set only by a test's own call: the store then answers that the player paid.</summary>
	public static bool Paid;
	static int orders;

	/// <summary>Answers at once: paid with an order id and a receipt, or else the reason it was not.</summary>
	public static void Purchase(string productId, Action<string, string> onPaid, Action<string> onUnpaid)
	{
		if (string.IsNullOrEmpty(productId)) { onUnpaid("no such product"); return; }
		if (!Paid) { onUnpaid("unpaid"); return; }
		string order = "order." + (++orders) + "." + Guid.NewGuid().ToString("N");
		onPaid(order, "{\"orderId\":\"" + order + "\",\"productId\":\"" + productId + "\",\"purchaseTime\":"
			+ DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "}");
	}
}
