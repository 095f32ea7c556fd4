
/// <summary>
/// Loads the player's profile into ServerData: name, currencies, hearts, levels, best records,
/// ranking and mail flags, and costumes. GlobalCommponent receives the seconds until the next
/// heart, which is the interval minus ap_recover_sec modulo the interval, or 0 when ap_recover_sec
/// is not positive; interval 300 and 420 give 300 − 120 = 180. costumeLevel is cleared and
/// refilled, and the last entry with selected set becomes wearCostume. The player's own UserData is
/// created if absent and given id, name and that costume. When logged in to Facebook with a photo,
/// that photo becomes the icon.
/// </summary>
public class APIResGetUserGameData : APIResponse
{
	public class CostumeInventory
	{
		public string costume_id;

		public int costume_level;

		public int selected;
	}

	public class Param
	{
		public string name;

		public string user_code;

		public string invite;

		public int gmoney;

		public int ap;

		public int ap_max;

		public int ap_stock;

		public int ap_last_update_sec;

		public int ap_recover_sec;

		public int ap_recover_interval;

		public int ap_send_interval;

		public int friend_level;

		public int friend_exp;

		public int action_level;

		public int best_score;

		public int best_distance;

		public int vmoney;

		public int read_ranking;

		public int mail_num;

		public APIResGetUserGameData.CostumeInventory[] costume_inventory;
	}

	public APIResGetUserGameData.Param param;

	public APIResGetUserGameData()
	{
	}

	public override void SetServerData()
	{
		ServerData.nickname = this.param.name;
		ServerData.userCode = this.param.user_code;
		ServerData.playedInvitedFriend = (this.param.invite == "invite");
		ServerData.coin = this.param.gmoney;
		ServerData.heart = this.param.ap;
		FreeValue.Set<int>("MaxHeart", this.param.ap_max);
		ServerData.stockHeart = this.param.ap_stock;
		ServerData.heartRecoveryTime = this.param.ap_recover_sec;
		ServerData.heartRecoveryInterval = this.param.ap_recover_interval;
		ServerData.sendHeartInterval = this.param.ap_send_interval;
		float time = (this.param.ap_recover_sec > 0) ? ((float)(this.param.ap_recover_interval - this.param.ap_recover_sec % this.param.ap_recover_interval)) : 0f;
		FU2Behaviour<GlobalCommponent>.Instance.SetRecoveryHeart(time, this.param.ap, this.param.ap_max);
		ServerData.level = this.param.friend_level;
		ServerData.exp = this.param.friend_exp;
		ServerData.everyoneLevel = this.param.action_level;
		ServerData.bestScore = this.param.best_score;
		ServerData.bestDistance = this.param.best_distance;
		ServerData.seal = this.param.vmoney;
		ServerData.isDisplayLastWeeklyRanking = (this.param.read_ranking != 0);
		ServerData.newsNum = this.param.mail_num;
		ServerData.costumeLevel.Clear();
		APIResGetUserGameData.CostumeInventory[] costume_inventory = this.param.costume_inventory;
		for (int i = 0; i < costume_inventory.Length; i++)
		{
			APIResGetUserGameData.CostumeInventory costumeInventory = costume_inventory[i];
			ServerData.costumeLevel.Add(costumeInventory.costume_id, costumeInventory.costume_level);
			if (costumeInventory.selected != 0)
			{
				ServerData.wearCostume = costumeInventory.costume_id;
			}
		}
		if (!ServerData.userDatas.ContainsKey(ServerData.userId))
		{
			ServerData.userDatas.Add(ServerData.userId, new ServerData.UserData());
		}
		ServerData.userDatas[ServerData.userId].userId = ServerData.userId;
		ServerData.userDatas[ServerData.userId].name = ServerData.nickname;
		ServerData.userDatas[ServerData.userId].costumeId = ServerData.wearCostume;
		if (FacebookMng.Instance.IsLogin() && FacebookMng.Instance.GetMyFacebookInfo().photo_ != null)
		{
			ServerData.userDatas[ServerData.userId].LoadIcon(string.Empty, FacebookMng.Instance.GetMyFacebookInfo().photo_);
		}
	}
}
