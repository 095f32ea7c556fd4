/// <summary>
/// Copies achievement totals into ServerData. Each entry's achievement_type is cast to
/// AchievementType, and its num goes to the matching total, such as TotalDistance into
/// distanceTotal. Types without a case are ignored, and if a type appears twice the later entry
/// wins. Nothing is reset first, so totals missing from the response keep their earlier values.
/// </summary>
public class APIResGetUserAchievementList : APIResponse
{
	public class Param
	{
		public int achievement_type;

		public int num;
	}

	public APIResGetUserAchievementList.Param[] param;

	public APIResGetUserAchievementList()
	{
	}

	public override void SetServerData()
	{
		APIResGetUserAchievementList.Param[] array = this.param;
		for (int i = 0; i < array.Length; i++)
		{
			APIResGetUserAchievementList.Param param = array[i];
			AchievementType achievementType = (AchievementType)param.achievement_type;
			switch (achievementType)
			{
			case AchievementType.TotalDistance:
				ServerData.distanceTotal = param.num;
				break;
			case AchievementType.TotalPlayCount:
				ServerData.playCount = param.num;
				break;
			case AchievementType.TotalPresentSend:
				ServerData.presentTotal = param.num;
				break;
			case AchievementType.TotalPresentReceive:
				ServerData.presentedTotal = param.num;
				break;
			case AchievementType.TotalPassingFriends:
				ServerData.friendPassingTotal = param.num;
				break;
			case AchievementType.TotalGetCoin:
				ServerData.coinTotal = param.num;
				break;
			case AchievementType.TotalBonusCount:
				ServerData.bonusCountTotal = param.num;
				break;
			case AchievementType.TotalScore:
				ServerData.scoreTotal = param.num;
				break;
			case AchievementType.TotalBook:
				ServerData.bookTotal = param.num;
				break;
			}
		}
	}
}
