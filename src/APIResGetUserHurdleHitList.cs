/// <summary>
/// Rebuilds per-obstacle hit counts and per-group totals. Each hurdle_id other than "friend" is
/// loaded as an ObstacleAsset through ServerData.obstacleAssets, and its num is added to that
/// asset's group. Two hurdles of group 3 with 4 and 5 hits give group 3 a total of 9.
/// </summary>
public class APIResGetUserHurdleHitList : APIResponse
{
	public class Param
	{
		public string hurdle_id;

		public int num;
	}

	public APIResGetUserHurdleHitList.Param[] param;

	public APIResGetUserHurdleHitList()
	{
	}

	public override void SetServerData()
	{
		ServerData.hitObstacleCounts.Clear();
		ServerData.hitObstacleGroupCounts.Clear();
		APIResGetUserHurdleHitList.Param[] array = this.param;
		for (int i = 0; i < array.Length; i++)
		{
			APIResGetUserHurdleHitList.Param param = array[i];
			ServerData.hitObstacleCounts.Add(param.hurdle_id, param.num);
			if (param.hurdle_id != "friend")
			{
				ObstacleAsset obstacleAsset = AssetBundleManager.GetObject<ObstacleAsset>(ServerData.obstacleAssets[param.hurdle_id]);
				int group = obstacleAsset.group;
				if (!ServerData.hitObstacleGroupCounts.ContainsKey(group))
				{
					ServerData.hitObstacleGroupCounts.Add(group, 0);
				}
				ServerData.hitObstacleGroupCounts[group] += param.num;
			}
		}
	}
}
