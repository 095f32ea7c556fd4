/// <summary>
/// Request body sending an ItemType value, cast to int, as the shop id.
/// </summary>
public class APIReqGetShopGoodsList : APIRequest
{
    public int shop_id;

    public APIReqGetShopGoodsList(ItemType shop_id)
    {
        this.shop_id = (int)shop_id;
    }
}
