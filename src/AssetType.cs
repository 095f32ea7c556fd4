/// <summary>
/// アセットバンドルで配信するアセットの種類
/// </summary>
public enum AssetType
{
	Costume,
	Accessory,
	Obstacle,
	Item,
}
