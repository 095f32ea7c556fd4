using UnityEngine;
using System.Collections.Generic;

public class ServerData
{
	public static int bestDistance;
	/* ログイン・基本情報 */
	// ユーザID
	public static int userId = -1;
	// ユーザ名
	public static string nickname = string.Empty;
	// 友だち招待コード(自分用)
	public static string userCode = string.Empty;

	/* プレイ情報 */
	public static Dictionary<int, int> hitObstacleGroupCounts = new Dictionary<int, int>();
	public static Dictionary<string, int> hitObstacleCounts = new Dictionary<string, int>();
	public static Dictionary<string, int> hitItemCounts = new Dictionary<string, int>();
	public static Dictionary<string, int> useAccesoryCounts = new Dictionary<string, int>();
	public static bool[] checkedTutorial = new bool[(int)TutorialID.Levelup + 1];
	public static string wearCostume = null;

	public static int scoreTotal = 0;
	public static int distanceTotal = 0;
	public static int bookTotal = 0;
	public static int coinTotal = 0;
	public static int friendPassingTotal = 0;
	public static int playCount = 0;
	public static int bestScoreUpdateCount = 0;
	public static int inviteCount = 0;
	public static int presentTotal = 0;
	public static int presentedTotal = 0;
	public static bool playedInvitedFriend = false;
	public static int bonusCoin = 1;
	public static int bonusCountTotal = 0;

	/* ユーザデータ */
	public static Dictionary<int /*userId*/, UserData> userDatas = new Dictionary<int, UserData>();

	/* コスチューム */
	// 所有<assetId, level>
	public static Dictionary<string, int> costumeLevel = new Dictionary<string, int>();

	/* アクセサリ */
	// 所有<assetId, num>
	public static Dictionary<string, int> accessoryList = new Dictionary<string, int>();

	/* ミッション */
	// 今日のミッションID
	public static string todayMissionId = string.Empty;
	// クリア有無
	public static bool isClearTodayMission = false;
	// 今日のミッションの配信日(JST)
	public static string todayMissionDate = null;
	// 達成済みミッションIDリスト
	public static List<string> achievedMissionIds = new List<string>();

	/*　アセット */
	public static Dictionary<string, string> costumeAssets = new Dictionary<string, string>();
	public static Dictionary<string, string> obstacleAssets = new Dictionary<string, string>();
	public static Dictionary<string, string> itemAssets = new Dictionary<string, string>();
	public static Dictionary<string, string> accessoryAssets = new Dictionary<string, string>();
	public static string missionAsset = string.Empty;
	public static string obstaclePlacementAsset = string.Empty;
	public static string itemPlacementAsset = string.Empty;
	public static string bonusPlacementAsset = string.Empty;

	public static List<string> unlockObstacleIds = new List<string>();

	/* ハート自動回復 */
	public static int sendHeartInterval = 0;

	/* ランキング */
	public static List<RankingObject> lastWeekRanking = new List<RankingObject>();
	public static List<RankingObject> weeklyRanking = new List<RankingObject>();
	public static List<RankingObject> eventRanking = new List<RankingObject>();
	public static List<RankingObject> lastEventRanking = new List<RankingObject>();
	public static bool isDisplayLastWeeklyRanking = false;
	public static bool isDisplayLastEventRanking = false;

	/* 招待一覧 */
	public static List<InviteFriend> inviteFriendList = new List<InviteFriend>();
	
	/* ハート＆プレゼント＆コインリスト */
	public static Dictionary<string, ShopDataDefine.SealInfo> sealListServer = new Dictionary<string, ShopDataDefine.SealInfo>();
	public static Dictionary<string, ShopDataDefine.ItemInfo> heartListServer = new Dictionary<string, ShopDataDefine.ItemInfo>();
	public static Dictionary<string, ShopDataDefine.ItemInfo> coinListServer = new Dictionary<string, ShopDataDefine.ItemInfo>();

	/* メッセージリスト */
	public static List<MessageObject> messageList = new List<MessageObject>();

	/* お知らせリスト */
	public static List<NoticeInfo> noticeList = new List<NoticeInfo>();

	/* ハート/メール/ステータスなど 一時的にサーバ側で管理されるデータ */
	/* ハート */
	public static int heart
	{
		get { return FreeValue.Get<int>("HeartNum"); }
		set { FreeValue.Set<int>("HeartNum", value); }
	}

	/* ハート(ストック) */
	public static int stockHeart
	{
		get { return FreeValue.Get<int>("SavingHeart"); }
		set { FreeValue.Set<int>("SavingHeart", value); }
	}
	/* 封印数 */
	public static int seal
	{
		get { return FreeValue.Get<int>("HavingSeal"); }
		set { FreeValue.Set<int>("HavingSeal", value); }
	}
	/* コイン */
	public static int coin
	{
		get { return FreeValue.Get<int>("HavingCoin"); }
		set { FreeValue.Set<int>("HavingCoin", value); }
	}
	/* みんなのレベル */
	public static int everyoneLevel
	{
		get { return FreeValue.Get<int>("EveryoneLevel"); }
		set { FreeValue.Set<int>("EveryoneLevel", value); }
	}
	/* おにごっこの経験値 */
	public static int exp
	{
		get { return FreeValue.Get<int>("NowExp"); }
		set { FreeValue.Set<int>("NowExp", value); }
	}
	/* おにごっこのレベル */
	public static int level
	{
		get { return FreeValue.Get<int>("Level"); }
		set { FreeValue.Set<int>("Level", value); }
	}
	/* メール未読数 */
	public static int newsNum
	{
		get { return FreeValue.Get<int>("NewsNum"); }
		set { FreeValue.Set<int>("NewsNum", value); }
	}
	/* ハート回復までの時間 */
	public static int heartRecoveryInterval
	{
		get { return FreeValue.Get<int>("HeartRecoveryInterval"); }
		set { FreeValue.Set<int>("HeartRecoveryInterval", value); }
	}
	/* ハート回復の時間 */
	public static int heartRecoveryTime
	{
		get { return FreeValue.Get<int>("RecoveryTime"); }
		set { FreeValue.Set<int>("RecoveryTime", value); }
	}
	/* お守り＆アイテムの使用数 */
	public static int useAccesoryTotal
	{
		get
		{
			int sum = 0;
			foreach (int num in useAccesoryCounts.Values)
			{
				sum += num;
			}
			return sum;
		}
	}
	/* ベストスコア */
	public static int bestScore
	{
		get { return FreeValue.Get<int>("BestDistance"); }
		set { FreeValue.Set<int>("BestDistance", value); }
	}

	/* methods */
	public static void AddHeart(int num)
	{
		stockHeart += num;
	}

	public static void SubHeart(int num)
	{
		if (stockHeart - num >= 0)
		{
			stockHeart -= num;
		}
		else
		{
			int adjustNum = num - stockHeart;
			stockHeart = 0;
			heart -= adjustNum;
		}
	}

	public static void AddItem(string itemId, int num)
	{
		if (accessoryList.ContainsKey(itemId))
		{
			accessoryList[itemId] += num;
		}
		else
		{
			accessoryList.Add(itemId, num);
		}
	}

    /* enum */
	public enum TutorialID
	{
		Game,
		Costume,
		Mission,
		Levelup,
	}
   
    /* class */
	[System.Serializable]
	public class UserData
	{
		/* フィールド */
		/* ユーザID */
		[DisplayName("ユーザID")]
		[DisallowNullOrEmpty]
		public int userId = -1;
		/* SNSID */
		[DisplayName("SNSID")]
		public string snsId = string.Empty;
		/* ユーザ名 */
		[DisplayName("ユーザ名")]
		public string name = string.Empty;
		/* アイコン画像URL */
		[DisplayName("アイコン画像URL")]
		public string iconUrl;
		/* アイコン画像 */
		[DisplayName("アイコン画像")]
		public Texture2D iconImage;
		/* コスチュームのデータ */
		[DisplayName("コスチューム")]
		[DrawAssetNameList(AssetType.Costume)]
		public string costumeId;

		/* methods */
		/* アイコン画像ロード */
		public void LoadIcon(string url, Texture2D tex = null)
		{
			if(tex == null)
			{
				iconUrl = url;
				iconImage = null;
				Texture2D defaultTex = Resources.Load("Texture/FriendIcon2") as Texture2D;
				iconImage = defaultTex;
			}
			else
			{
				iconUrl = url; 
				iconImage = tex;
			}
		}
	}

    /* ランキングデータ */
	public class RankingObject
	{
		/* ユーザID */
		public int uid = -1;
		/* スコア */
		public int score;
		/* 距離 */
		public int distance;
		/* 順位 */
		public int rank;
		/* 日時 */
		public string time;
		
		/* methods */
		public RankingObject Set(int _uid, int _score, int _distance, int _rank)
		{
			uid =_uid;
			score = _score;
			distance = _distance;
			rank = _rank;
			return this;
		}
	}

	public class InviteFriend
	{
		/* デバイスID */
		public string deviceId;
		/* ISSを開いた有無 */
		public bool flagInvited;
	}

    public enum MessageTypes
	{
		[DisplayName("友だちからハート")]
		Friend,
		[DisplayName("運営からお詫び")]
		ConductSorry,
		[DisplayName("運営からプレゼント")]
		ConductPresent,
	}

    public class MessageObject
	{
		/* メッセージID */
		public int messageId;
		/* SNSID */
		public string snsid;
		/* ユーザ名 */
		public string displayName;
		/* メッセージ種類 */
		public MessageTypes messageType;
		/* アイテムID */
		public string itemId;
		/* 優先度 */
		public int priority;
		/* 報酬タイプ */
		public RewardType rewardType = RewardType.Heart;
		/* 報酬数 */
		public int num = 1;
	}

	public class NoticeInfo
	{
		public int id = -1;
		public string url = string.Empty;
	}
}
