/// <summary>
/// Replaces ServerData.useAccesoryCounts with the server's per-item use counts. It clears the table
/// first, so items missing from the response are dropped.
/// </summary>
public class APIResGetUserItemUseList : APIResponse
{
	public class Param
	{
		public string item_id;

		public int num;
	}

	public APIResGetUserItemUseList.Param[] param;

	public APIResGetUserItemUseList()
	{
	}

	public override void SetServerData()
	{
		ServerData.useAccesoryCounts.Clear();
		APIResGetUserItemUseList.Param[] array = this.param;
		for (int i = 0; i < array.Length; i++)
		{
			APIResGetUserItemUseList.Param param = array[i];
			ServerData.useAccesoryCounts.Add(param.item_id, param.num);
		}
	}
}
