/// <summary>
/// Request body for a store purchase: the shop entry's id, count and price become goods_id,
/// add_value and sub_value, and they are sent with the caller's order id and receipt.
/// </summary>
public class APIReqBuyVirtualMoney : APIRequest
{
    public string order_id;
    public string goods_id;
    public int add_value;
    public int sub_value;
    public string receipt;

	public APIReqBuyVirtualMoney( ShopDataDefine.SealInfo info, string _order_id, string _receipt )
	{
		goods_id = info.id;
		add_value = info.num;
		sub_value = info.price;
		
		order_id = _order_id;
		receipt = _receipt;
	}
}
