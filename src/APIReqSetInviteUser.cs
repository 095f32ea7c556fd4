/*
 * Request body holding an invite subject and the invite rewards turned into item entries, one per
 * reward, in the same order.
 */
using UnityEngine;
using System.Collections.Generic;

public class APIReqSetInviteUser : APIRequest
{
	public string		subject;
	public ItemParam[]	item_list;

	public APIReqSetInviteUser( string _subject, List<ClientDatabaseDefine.InviteReward> rewards)
	{
		subject = _subject;
		item_list = new ItemParam[ rewards.Count ];
		for (int i = 0, max = rewards.Count; i < max; ++i )
		{
			ClientDatabaseDefine.InviteReward reward = rewards[ i ];

			item_list[ i ] = new ItemParam();
			
			// Item rewards keep their item id. Seal, Heart and Coin send an empty id with the
			// reward quantity. Obstacle sends the item id with a count of 1. Any other reward type
			// leaves the entry as newly constructed.
			switch( reward.rewardType )
			{
				case RewardType.Item:
					item_list[ i ].item_type = (int)RewardType.Item;
					item_list[ i ].item_id = reward.itemId;
					item_list[ i ].item_num = reward.quantity;
					break;
				case RewardType.Seal:
					item_list[ i ].item_type = (int)RewardType.Seal;
					item_list[ i ].item_id = string.Empty;
					item_list[ i ].item_num = reward.quantity;
					break;
				case RewardType.Heart:
					item_list[ i ].item_type = (int)RewardType.Heart;
					item_list[ i ].item_id = string.Empty;
					item_list[ i ].item_num = reward.quantity;
					break;
				case RewardType.Coin:
					item_list[ i ].item_type = (int)RewardType.Coin;
					item_list[ i ].item_id = string.Empty;
					item_list[ i ].item_num = reward.quantity;
					break;
				case RewardType.Obstacle:
					item_list[ i ].item_type = (int)RewardType.Obstacle;
					item_list[ i ].item_id = reward.itemId;
					item_list[ i ].item_num = 1;
					break;
			}
		}
	}
}
