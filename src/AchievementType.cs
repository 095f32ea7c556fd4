/// <summary>
/// 累計実績の種類(サーバーのachievement_type)
/// </summary>
public enum AchievementType
{
	TotalDistance = 1,
	TotalPlayCount,
	TotalPresentSend,
	TotalPresentReceive,
	TotalPassingFriends,
	TotalGetCoin,
	TotalBonusCount,
	TotalScore,
	TotalBook,
}
