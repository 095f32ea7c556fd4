/*
 * Holds editor-set dummy player values and loads them into the static ServerData and FreeValue
 * stores when Initialize is called. Initialize copies the scalar values and then rebuilds most
 * collections: the user map, costume levels, four rankings with random ascending scores, hit
 * counts, two messages and six invite entries. Costume levels, hit counts and rankings are cleared
 * first. The accessory list is only added to, and "UseItem" is set only when absent. Hit entries
 * count only when their id is already in ServerData.obstacleAssets or itemAssets, so those maps
 * must be filled beforehand. getNoPlayUser and FriendIcon return dummy invite targets and an icon
 * without changing any state.
 */
using UnityEngine;
using System.Collections.Generic;

[DefineSetting("ユーザデータのダミー", "", 100)]
public class UserDataDummyDefine : FU2ScriptableObject<UserDataDummyDefine> {

	/// <summary>
	/// One editor entry of hits against an obstacle. Initialize adds hitCount to that id's total,
	/// so several entries with the same id are summed.
	/// </summary>
	[System.Serializable]
	public class HitDataObstacle {
		[DisplayName("ID")][DrawAssetNameList( AssetType.Obstacle )]
		public string	id = string.Empty;
		[DisplayName("衝突回数")]
		public int		hitCount;
	}

	[System.Serializable]
	public class HitDataItem {
		[DisplayName("ID")][DrawAssetNameList( AssetType.Item )]
		public string	id = string.Empty;
		[DisplayName("衝突回数")]
		public int		hitCount;
	}

	[System.Serializable]
	public class OwnData {
		[DisplayName("アイテム")][DrawAssetNameList( AssetType.Accessory )]
		public string	id = string.Empty;
		[DisplayName("所持数")]
		public int		quantity;
	}

	[System.Serializable]
	public class CostumeData {
		[DisplayName("コスチューム")][DrawAssetNameList( AssetType.Costume )]
		public string	id = string.Empty;
		[DisplayName("レベル")][IntClamp(1)]
		public int		level;
	}

	[DisplayName("所持シール数")]
	[SerializeField]
	private int	seal;

	[DisplayName("獲得経験値")]
	[SerializeField]
	private int	exp;

	[DisplayName("貯蓄ハート")]
	[SerializeField]
	private int	stockHeart;

	//お知らせ数
	[DisplayName("お知らせ数")]
	[SerializeField]
	private int	newsNum;

	//プレゼント贈呈数
	[DisplayName("プレゼント贈呈数")]
	[SerializeField]
	private int	presentTotal;

	//プレゼント受贈数
	[DisplayName("プレゼント受贈数")]
	[SerializeField]
	private int	presentedTotal;

	//累計飛距離
	[BeginGroup("課題用の累計パラメータ")]
	[DisplayName("累計飛距離")]
	[SerializeField]
	private int	distanceTotal;

	//累計収集写真集数
	[DisplayName("累計収集写真集数")]
	[SerializeField]
	private int	bookTotal;

	//累計収集コイン数
	[DisplayName("累計収集コイン数")]
	[SerializeField]
	private int	coinTotal;

	//ベストスコア
	[DisplayName("ベストスコア")]
	[SerializeField]
	private int	bestScore;

	//ベストスコア更新回数
	[DisplayName("ベストスコア更新回数")]
	[SerializeField]
	private int	bestScoreUpdateCount;

	//累計フレンド追い越し数
	[DisplayName("累計フレンド追い越し数")]
	[SerializeField]
	private int	friendPassingTotal;

	/// <summary>
	/// Initialize reads only userId, snsId, name, iconUrl, iconImage and costumeId from this entry.
	/// </summary>
	[DisplayName("ユーザ情報")]
	[BeginGroup("ユーザデータ")]
	[SerializeField]
	private ServerData.UserData	yourData = new ServerData.UserData();

	//みんなのレベル
	[DisplayName("みんなのレベル")]
	[SerializeField]
	private int			everyoneLevel = 1;

	//仲良し度
	[DisplayName("仲良し度のレベル")]
	[SerializeField]
	private int			friendLevel = 1;

	//コイン
	[DisplayName("所持コイン")]
	[SerializeField]
	private int			coin = 1000;

	//ハート
	[DisplayName("ハート数")]
	[SerializeField]
	private int			heart = 1;

	//アイテムスロット
	[SerializeField]
	[DrawAssetNameList(AssetType.Accessory)]
	[DisplayName("使用する強化アイテムID")]
	private string[]	accessory = new string[0];

	//アイテム
	[SerializeField]
	[DisplayName("所持アイテム")]
	private OwnData[]		ownDatas = new OwnData[0];

	//コスチュームのレベル
	[DisplayName("コスチュームレベル")]
	[SerializeField]
	private CostumeData[]	costumeDatas = new CostumeData[0];

	//障害物衝突情報
	[BeginGroup("課題用の衝突パラメータ")]
	[SerializeField]
	[DisplayName("対 障害物")]
	[Tooltip("DB:ユーザー障害物HIT情報相当")]
	private HitDataObstacle[]	hitObstacleDatas = new HitDataObstacle[0];

	//アイテム情報
	[SerializeField]
	[DisplayName("対 アイテム")]
	[Tooltip("DB:ユーザーアイテム収集情報相当")]
	private HitDataItem[]		hitItemDatas = new HitDataItem[0];

	/// <summary>
	/// Each count below is how many entries Initialize generates for that ranking list; zero or a
	/// negative value leaves the list empty.
	/// </summary>
	[BeginGroup("ランキング")]
	//週間ランキングランキング
	[DisplayName("週間ランキング数")]
	[SerializeField]
	private int	weeklyRankingNum = 6;

	//先週のランキングランキング
	[DisplayName("先週のランキング数")]
	[SerializeField]
	private int	lastWeekRankingNum = 6;

	//イベントランキング
	[DisplayName("イベントランキング数")]
	[SerializeField]
	private int	eventRankingNum = 6;

	//先週のイベントランキング
	[DisplayName("先週のイベントランキング数")]
	[SerializeField]
	private int	lastEventRankingNum = 6;

	//週間ランキングの終了時間
	[DisplayName("週間ランキングの終了時間")]
	[SerializeField]
	private int	weeklyRankingFinishTime = 24 * 60 * 60;

	//ランダムの最小値
	[DisplayName("ﾗﾝｷﾝｸﾞｽｺｱのランダム最小値")]
	[SerializeField]
	private int		rankingScoreRandomMin = 50;

	//ランダムの最大値
	[DisplayName("ﾗﾝｷﾝｸﾞｽｺｱのランダム最大値")]
	[SerializeField]
	private int		rankingScoreRandomMax = 300;

	/// <summary>
	/// Friend entries are added to ServerData.userDatas under their own userId after the player's
	/// entry.
	/// </summary>
	[DisplayName("ユーザ情報")]
	[BeginGroup("友だちデータ")]
	[SerializeField]
	private ServerData.UserData[]	friendDatas = new ServerData.UserData[0];
	
	public void Initialize() {
		// A negative dummy userId keeps whatever ServerData.userId already holds, and the player's
		// own entry below is keyed by that kept value.
		if( yourData.userId >= 0 ) {
			ServerData.userId		= yourData.userId;
		}
		ServerData.wearCostume	= yourData.costumeId;
		ServerData.everyoneLevel	= everyoneLevel;
		ServerData.level			= friendLevel;
		ServerData.seal			= seal;
		ServerData.coin			= coin;
		ServerData.heart			= heart;
		ServerData.stockHeart		= stockHeart;
		ServerData.exp			= exp;
		ServerData.newsNum		= newsNum;
		ServerData.presentTotal	= presentTotal;
		ServerData.presentedTotal	= presentedTotal;
		// Cleared so that a repeated call rebuilds the map instead of failing on keys that are
		// already present.
		ServerData.userDatas.Clear();
		{//自分のデータは作る
			ServerData.UserData data	= new ServerData.UserData();
			data.userId	= ServerData.userId;
			data.snsId	= yourData.snsId;
			data.name	= yourData.name;
			data.iconUrl	= yourData.iconUrl;
			data.iconImage	= yourData.iconImage;
			data.costumeId	= yourData.costumeId;
			ServerData.userDatas.Add(ServerData.userId,data);
		}
		//フレンドデータ
		foreach( ServerData.UserData frienddata in friendDatas ) {
			// A friend whose id equals the player's id, or repeats an earlier friend's id, is
			// skipped, so the first entry for an id wins.
			if(frienddata.userId != ServerData.userId &&
				!ServerData.userDatas.ContainsKey(frienddata.userId)) {
				ServerData.userDatas.Add(frienddata.userId,frienddata);
			}
		}

		// A value already stored under "UseItem" is kept. Otherwise the accessory ids are joined
		// with commas: {"a","b"} gives "a,b", and an empty array gives an empty string.
		if( !FreeValue.Contains("UseItem") ) {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach( string useitem in accessory ) {
				if( sb.Length != 0 ) {
					sb.Append(",");
				}
				sb.Append(useitem);
			}
			FreeValue.Set("UseItem" , sb.ToString() );
		}

		//アイテム情報
		foreach( OwnData owndata in ownDatas ) {
			// accessoryList is not cleared first, so an id already present keeps its quantity, and
			// for duplicate ids in ownDatas the first one wins.
			if( !ServerData.accessoryList.ContainsKey(owndata.id) ) {
				ServerData.accessoryList.Add(owndata.id,owndata.quantity);
			}
		}

		//コスチュームのレベル情報
		ServerData.costumeLevel.Clear();
		foreach( CostumeData costumedata in costumeDatas ) {
			// For duplicate costume ids, only the first entry's level is kept.
			if( !ServerData.costumeLevel.ContainsKey(costumedata.id) ) {
				ServerData.costumeLevel.Add(costumedata.id,costumedata.level);
			}
		}

		//週間ランキング情報
		ServerData.weeklyRanking.Clear();
		int	score = 0;
		// Ranks run down from N to 1 while scores rise, so rank 1 is added last with the highest
		// score. With N = 6, i = 0 gives rank 6 and i = 5 gives rank 1.
		for( int i = 0;i < weeklyRankingNum;i++ ) {
			ServerData.RankingObject	robj	= new ServerData.RankingObject();
			robj.rank		= weeklyRankingNum - i;
			//仮でランキング順番をユーザーIDにする
			robj.uid		= robj.rank;//比較用に値代入
			// Unity's integer Random.Range excludes its maximum, so each step adds 50 to 299 with
			// the defaults. Six entries therefore end between 300 and 1794.
			robj.score		= score + Random.Range(rankingScoreRandomMin,rankingScoreRandomMax);
			robj.distance	= robj.score;
			score		= robj.score;
			ServerData.weeklyRanking.Add(robj);
		}
		//先週のランキング
		ServerData.lastWeekRanking.Clear();
		// Last week's list is built the same way as the weekly one, with uid equal to rank.
		for( int i = 0,prevScore = 0;i < lastWeekRankingNum;i++ ) {
			ServerData.RankingObject	robj	= new ServerData.RankingObject();
			robj.rank		= lastWeekRankingNum - i;
			//仮でランキング順番をユーザーIDにする
			robj.uid		= robj.rank;//比較用に値代入
			robj.score		= prevScore + Random.Range(rankingScoreRandomMin,rankingScoreRandomMax);
			robj.distance	= robj.score;
			prevScore		= robj.score;
			ServerData.lastWeekRanking.Add(robj);
		}

		//イベントランキング
		ServerData.eventRanking.Clear();
		for( int i = 0,prevScore = 0;i < eventRankingNum;i++ ) {
			ServerData.RankingObject	robj	= new ServerData.RankingObject();
			robj.rank		= eventRankingNum - i;
			//仮でランキング順番をユーザーIDにする
			robj.uid		= i;//比較用に値代入
			robj.score		= prevScore + Random.Range(rankingScoreRandomMin,rankingScoreRandomMax);
			robj.distance	= robj.score;
			prevScore		= robj.score;
			ServerData.eventRanking.Add(robj);
		}

		//先週のイベントランキング
		ServerData.lastEventRanking.Clear();
		for( int i = 0,prevScore = 0;i < lastEventRankingNum;i++ ) {
			ServerData.RankingObject	robj	= new ServerData.RankingObject();
			robj.rank		= lastEventRankingNum - i;
			//仮でランキング順番をユーザーIDにする
			robj.uid		= i;//比較用に値代入
			robj.score		= prevScore + Random.Range(rankingScoreRandomMin,rankingScoreRandomMax);
			robj.distance	= robj.score;
			prevScore		= robj.score;
			ServerData.lastEventRanking.Add(robj);
		}

		// The default finish time passed here is 24*60*60 = 86400.
		GlobalCommponent.Instance.weeklyRanking.Reset(weeklyRankingFinishTime);

		//累計飛距離
		ServerData.distanceTotal = distanceTotal;
		//累計収集写真集数
		ServerData.bookTotal = bookTotal;
		//累計収集コイン数
		ServerData.coinTotal = coinTotal;
		
		//累計フレンド追い越し数
		ServerData.friendPassingTotal	= friendPassingTotal;
		//ベストスコア更新回数
		ServerData.bestScoreUpdateCount	= bestScoreUpdateCount;
		//ベストスコア
		ServerData.bestScore	= bestScore;

		ServerData.hitObstacleCounts.Clear();
		ServerData.hitObstacleGroupCounts.Clear();
		foreach( HitDataObstacle hit in hitObstacleDatas ) {
			// An id missing from obstacleAssets is skipped entirely, so it adds to neither the id
			// count nor the group count.
			if (!ServerData.obstacleAssets.ContainsKey (hit.id)) {
				continue;
			}
			if( !ServerData.hitObstacleCounts.ContainsKey(hit.id) ) {
				ServerData.hitObstacleCounts.Add(hit.id,0);
			}
			ServerData.hitObstacleCounts[hit.id] += hit.hitCount;

			string obstacleurl = ServerData.obstacleAssets[ hit.id ];
			ObstacleAsset oa = AssetBundleManager.GetObject<ObstacleAsset>(obstacleurl);
			// The obstacle asset is looked up by the URL stored for this id to find its group.
			int group	= oa.group;
			if( !ServerData.hitObstacleGroupCounts.ContainsKey(group) ) {
				ServerData.hitObstacleGroupCounts.Add(group,0);
			}
			// The group counter goes up by one per entry, not by hitCount. Two entries for one id
			// with hitCounts 3 and 2 give an id total of 5 but a group count of 2.
			ServerData.hitObstacleGroupCounts[group]++;
		}

		ServerData.hitItemCounts.Clear();
		foreach( HitDataItem hit in hitItemDatas ) {
			// Item hits follow the obstacle rule: unknown ids are skipped and duplicate ids are
			// summed.
			if (!ServerData.itemAssets.ContainsKey (hit.id)) {
				continue;
			}
			if( !ServerData.hitItemCounts.ContainsKey(hit.id) ) {
				ServerData.hitItemCounts.Add(hit.id,0);
			}
			ServerData.hitItemCounts[hit.id] += hit.hitCount;
		}

		ServerData.messageList.Clear();
		ServerData.MessageObject friendMessage = new ServerData.MessageObject();
		friendMessage.messageId	= 0;
		friendMessage.displayName	= "友だち2";
		friendMessage.messageType	= ServerData.MessageTypes.Friend;
		ServerData.messageList.Add(friendMessage);

		ServerData.MessageObject sorryMessage = new ServerData.MessageObject();
		sorryMessage.messageId	= 1;
		sorryMessage.messageType	= ServerData.MessageTypes.ConductSorry;
		sorryMessage.rewardType	= RewardType.Item;
		sorryMessage.itemId		= "0";
		sorryMessage.num			= 2;
		ServerData.messageList.Add(sorryMessage);
		// NewsNum is set from the message count (2 here) and does not use the newsNum field.
		FreeValue.Set("NewsNum",ServerData.messageList.Count);

		//招待画面のために、あるように見せかける
		ServerData.inviteFriendList.Clear();
		// Six invite entries with device ids "0" to "5"; only the first is flagged as already
		// invited.
		for( int i = 0;i < 6;i++ ) {
			ServerData.InviteFriend fren	= new ServerData.InviteFriend();
			fren.deviceId	= i.ToString();
			ServerData.inviteFriendList.Add(fren);
		}
		ServerData.inviteFriendList[0].flagInvited = true;
		//招待画面のために、あるように見せかける

		//回復する秒数
		ServerData.heartRecoveryInterval	= 10;
	}

	public Texture2D FriendIcon {
		get {
			// Returns the first friend's icon, or the player's own icon when there are no friends.
			if( friendDatas.Length != 0 ) {
				return friendDatas[0].iconImage;
			}
			return yourData.iconImage;
		}
	}
	
	//招待手続き
	public List<MenuInvite.NoPlayUserData> getNoPlayUser()
	{
		// Each call returns a new list of the same six fixed entries; no ServerData state is read
		// or written.
		List<MenuInvite.NoPlayUserData>	dummyList	= new List<MenuInvite.NoPlayUserData>();
		//招待手続き
		dummyList.Add(CreateDummyNoPlayUser("佐藤のPC","4902cc6c6fb7485ad545292a4c5eada2232120ed"));
		dummyList.Add(CreateDummyNoPlayUser("鈴木のPC","d452e021c5dac063e8f362386e581475133de45b"));
		dummyList.Add(CreateDummyNoPlayUser("SC-04D","e471de4df8a2a0fa2633be15fbb50e0f"));
		dummyList.Add(CreateDummyNoPlayUser("SO-01C","88f2430dadbf0c770df8d41fefbf8851"));
		dummyList.Add(CreateDummyNoPlayUser("SC-01E","8ba492294cbc63a5ac1760ee87f5f078"));
		dummyList.Add(CreateDummyNoPlayUser("iPhone5","147eddbe0c315a353a5df5eba8186059"));
		
		return dummyList;
	}
	/// <summary>
	/// Creates the dummy no play user.
	/// </summary>
	/// <returns>The dummy no play user.</returns>
	/// <param name="name">Name.</param>
	/// <param name="deviceId">Device identifier.</param>
	private MenuInvite.NoPlayUserData CreateDummyNoPlayUser(string name,string deviceId ){
		return new MenuInvite.NoPlayUserData(){displayname=name,deviceId = deviceId};
	}
}
