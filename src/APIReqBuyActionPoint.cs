/// <summary>
/// Request body copying a shop item's id, count and price into goods_id, add_value and sub_value.
/// </summary>
public class APIReqBuyActionPoint : APIRequest
{
    public string goods_id;
    public int add_value;
    public int sub_value;

	public APIReqBuyActionPoint( ShopDataDefine.ItemInfo info )
	{
		goods_id = info.id;
		add_value = info.num;
		sub_value = info.price;
	}
}
