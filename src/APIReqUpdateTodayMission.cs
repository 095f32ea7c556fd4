/// <summary>
/// Request body reporting today's mission, with its id read from ServerData.todayMissionId and
/// status 1 when cleared, 0 otherwise; item_list stays null unless cleared.
/// </summary>
public class APIReqUpdateTodayMission : APIRequest
{
    public string mission_id;
    public int status;
    public ItemParam[] item_list;
	
	public APIReqUpdateTodayMission( bool clear )
	{
		mission_id = ServerData.todayMissionId;
		
		status = ( clear ) ? 1 : 0;
		
		//クリア状態でリクエストをすればクリア報酬を受け取る
		//受け取ったフラグがセットされる
		item_list = null;
		if ( clear )
		{
			// Only a clear sends a reward, and the mission's reward becomes the single entry. Item
			// sends itemId; Seal, Heart and Coin send an empty id with the quantity; Obstacle
			// sends its obstacleId with count 1. Any other type leaves the entry as newly
			// constructed.
			Mission.Reward reward = Mission.Instance.GetMission ( mission_id ).reward;

			item_list = new ItemParam[1];
			item_list[0] = new ItemParam();

			switch ( reward.type )
			{
				case RewardType.Item:
					item_list[0].item_type = (int)RewardType.Item;
					item_list[0].item_id	= reward.itemId;
					item_list[0].item_num	= reward.quantity;
					break;
				case RewardType.Seal:
					item_list[0].item_type = (int)RewardType.Seal;
					item_list[0].item_id	= string.Empty;
					item_list[0].item_num	= reward.quantity;
					break;
				case RewardType.Heart:
					item_list[0].item_type = (int)RewardType.Heart;
					item_list[0].item_id	= string.Empty;
					item_list[0].item_num	= reward.quantity;
					break;
				case RewardType.Coin:
					item_list[0].item_type = (int)RewardType.Coin;
					item_list[0].item_id	= string.Empty;
					item_list[0].item_num	= reward.quantity;
					break;
				case RewardType.Obstacle:
					item_list[0].item_type = (int)RewardType.Obstacle;
					item_list[0].item_id	= reward.obstacleId;
					item_list[0].item_num	= 1;
					break;
			}
		}
	}
}
