/*
 * Response whose SetServerData rebuilds the accessory list and the unlocked obstacle ids from the
 * user's items. Item entries add their id and count to accessoryList, Obstacle entries add their
 * id, and other types are skipped.
 */
using UnityEngine;

public class APIResGetUserItemList : APIResponse
{
    public ItemParam[] param;

	public override void SetServerData()
	{
		ServerData.accessoryList.Clear ();
		ServerData.unlockObstacleIds.Clear();
		foreach ( ItemParam item in param )
		{
			if ( item.item_type == (int)RewardType.Item )
			{
				ServerData.accessoryList.Add ( item.item_id, item.item_num );
			}
			else if ( item.item_type == (int)RewardType.Obstacle )
			{
				ServerData.unlockObstacleIds.Add ( item.item_id );
			}
		}
	}
}
