/// <summary>
/// Item entry sent with a tutorial update: type, id and count.
/// </summary>
public class ItemParam
{
	public int item_type;

	public string item_id;

	public int item_num;
}
