/// <summary>
/// Replaces ServerData.hitItemCounts with the server's counts, one entry per item_id. The table is
/// cleared first, so an empty param leaves it empty.
/// </summary>
public class APIResGetUserItemCollectList : APIResponse
{
	public class Param
	{
		public string item_id;

		public int num;
	}

	public APIResGetUserItemCollectList.Param[] param;

	public APIResGetUserItemCollectList()
	{
	}

	public override void SetServerData()
	{
		ServerData.hitItemCounts.Clear();
		APIResGetUserItemCollectList.Param[] array = this.param;
		for (int i = 0; i < array.Length; i++)
		{
			APIResGetUserItemCollectList.Param param = array[i];
			ServerData.hitItemCounts.Add(param.item_id, param.num);
		}
	}
}
