/// <summary>
/// アイテムの種類(サーバーのitem_type)
/// </summary>
public enum ItemType
{
	Accessory = 0,
	Seal = 1,
	Heart = 2,
	Coin = 3,
	Use = 4,
}
