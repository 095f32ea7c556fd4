/*
 * Drives the main menu screen: the heart indicators, the friend-experience range and worn-costume
 * values published through FreeValue, the unread-message badge, a weekly or event ranking list,
 * and a chain of start-up dialogs. OnResume refreshes all of these once, fills a dialog queue from
 * ServerData flags and opens the first dialog; Update repeats the heart, badge and ranking refresh
 * every frame. The ranking list follows a small RankingState machine driven by GlobalCommponent's
 * fetch flags, so rows are built once per fetch rather than every frame. masterRankingPrefab links
 * each user id to its ranking rows and a countdown StopwatchTimer. Tutorial handlers mark a
 * tutorial as seen and open its follow-up dialog through a second queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuMain : FU2Behaviour<MenuMain>
{
    /// <summary>
    /// Receives the large icon of the worn costume in OnResume and ChangeCostume.
    /// </summary>
    [SerializeField]
    [DisplayName("着用中コスチューム画像")]
    private UITexture cosImage;

    /// <summary>
    /// ランキング用Loading
    /// </summary>
    [SerializeField]
    [DisplayName("ランキング用Loading")]
    private GameObject loadingRanking;

    /// <summary>
    /// ランキング用プレバブ
    /// </summary>
    [BeginGroup("週間ランキング")]
    [DisplayName("ランキング用プレバブ")]
    [SerializeField]
    private GameObject prefabPlayer;

    /// <summary>
    /// 週間ランキング用グリッド
    /// </summary>
    [SerializeField]
    [DisplayName("週間ランキング用グリッド")]
    private UIGrid gridWeeklyRanking;

    /// <summary>
    /// 招待用プレバブ
    /// </summary>
    [SerializeField]
    [DisplayName("招待用プレバブ")]
    private GameObject invitePrefab;

    /// <summary>
    /// 週間ランキング用パネル
    /// </summary>
    [DisplayName("週間ランキング用パネル")]
    [SerializeField]
    private UIDraggablePanel weeklyRankingPanel;

    /// <summary>
    /// 週間ランキングBG
    /// </summary>
    [DisplayName("週間ランキングBG")]
    [SerializeField]
    private GameObject weeklyRankingBG;

    /// <summary>
    /// 週間ランキングエリア
    /// </summary>
    [DisplayName("週間ランキングエリア")]
    [SerializeField]
    private GameObject weeklyRankingArea;

    #region イベントランキング

    /// <summary>
    /// イベントランキング用グリッド
    /// </summary>
    [BeginGroup("イベントランキング")]
    [SerializeField]
    [DisplayName("イベントランキング用グリッド")]
    private UIGrid gridEventRanking;

    /// <summary>
    /// イベントランキング用パネル
    /// </summary>
    [DisplayName("イベントランキング用パネル")]
    [SerializeField]
    private UIDraggablePanel eventRankingPanel;

    /// <summary>
    /// イベントランキングBG
    /// </summary>
    [DisplayName("イベントランキングBG")]
    [SerializeField]
    private GameObject eventRankingBG;

    /// <summary>
    /// イベントランキングエリア
    /// </summary>
    [DisplayName("イベントランキングエリア")]
    [SerializeField]
    private GameObject eventRankingArea;

    #endregion

    /// <summary>
    /// ハートの回復時間
    /// </summary>
    [BeginGroup("ランキング画面ハート表示")]
    [DisplayName("ハートの回復時間")]
    [SerializeField]
    private GameObject heartNothing;

    /// <summary>
    /// トップ ハート表示 on
    /// </summary>
    [SerializeField]
    [DisplayNameElement("%d番目", true)]
    [DisplayName("on表示")]
    private GameObject[] on = new GameObject[] { };

    /// <summary>
    /// トップ ハート表示 off
    /// </summary>
    [SerializeField]
    [DisplayNameElement("%d番目", true)]
    [DisplayName("off表示")]
    private GameObject[] off = new GameObject[] { };

    /// <summary>
    /// ハートの回復時間
    /// </summary>
    [BeginGroup("お着替え画面ハート表示")]
    [DisplayName("ハートの回復時間")]
    [SerializeField]
    private GameObject heartNothing2;

    /// <summary>
    /// お着替え画面ハート表示 on
    /// </summary>
    [SerializeField]
    [DisplayNameElement("%d番目", true)]
    [DisplayName("on表示")]
    private GameObject[] on2 = new GameObject[] { };

    /// <summary>
    /// お着替え画面ハート表示 off
    /// </summary>
    [DisplayNameElement("%d番目", true)]
    [SerializeField]
    [DisplayName("off表示")]
    private GameObject[] off2 = new GameObject[] { };

    /// <summary>
    /// メッセージ件数バッチ
    /// </summary>
    [BeginGroup("メッセージ")]
    [DisplayName("メッセージ件数バッチ")]
    [SerializeField]
    private GameObject messageNum;

    #region ダイアログ

    #region ダイアログ（トップイベント用）

    /// <summary>
    /// 遊び方(初回プレイ)
    /// </summary>
    [BeginGroup("ダイアログ")]
    [DisplayName("遊び方(初回プレイ)")]
    [SerializeField]
    private EventManager howto;

    /// <summary>
    /// 招待特典
    /// </summary>
    [DisplayName("招待特典")]
    [SerializeField]
    private EventManager invitePresent;

    /// <summary>
    /// 告知
    /// </summary>
    [DisplayName("告知")]
    [SerializeField]
    private EventManager notice;

    /// <summary>
    /// イベントランキング
    /// </summary>
    [DisplayName("イベントランキング")]
    [SerializeField]
    private EventManager eventRanking;

    /// <summary>
    /// 先週のランキング
    /// </summary>
    [DisplayName("先週のランキング")]
    [SerializeField]
    private EventManager lastWeekRanking;

    /// <summary>
    /// 今日のミッション
    /// </summary>
    [DisplayName("今日のミッション")]
    [SerializeField]
    private EventManager todayMission;

    /// <summary>
    /// ミッションクリア
    /// </summary>
    [DisplayName("ミッションクリア")]
    [SerializeField]
    private EventManager missionClearEvent;

    /// <summary>
    /// チュートリアル用ミッションクリア
    /// </summary>
    [DisplayName("チュートリアル用ミッションクリア")]
    [SerializeField]
    private EventManager missionClearTutorialEvent;

    #endregion

    #region ダイアログ（ゲーム開始用）



    /// <summary>
    /// ゲーム開始
    /// </summary>
    [DisplayName("ゲーム開始")]
    [BeginGroup("ゲーム開始用ダイアログ")]
    [SerializeField]
    private EventManager gameSetting;

    /// <summary>
    /// ハートが足りない
    /// </summary>
    [DisplayName("ハートが足りない")]
    [SerializeField]
    private EventManager heartCheck;

    #endregion ダイアログ（ゲーム開始用）

    #region ダイアログ（お着替え遷移）

    /// <summary>
    /// チュートリアルダイアログ
    /// </summary>
    [DisplayName("チュートリアルダイアログ")]
    [BeginGroup("お着替え遷移")]
    [SerializeField]
    private EventManager closetTutorial;

    /// <summary>
    /// お着替えダイアログ
    /// </summary>
    [DisplayName("お着替えダイアログ")]
    [SerializeField]
    private EventManager closetDialog;

    #endregion ダイアログ（お着替え遷移）

    #region ダイアログ（お仲間レベルアップ遷移）

    /// <summary>
    /// チュートリアルダイアログ
    /// </summary>
    [DisplayName("チュートリアルダイアログ")]
    [BeginGroup("お仲間レベルアップ遷移")]
    [SerializeField]
    private EventManager levelupTutorial;

    /// <summary>
    /// お仲間レベルアップダイアログ
    /// </summary>
    [DisplayName("お仲間レベルアップダイアログ")]
    [SerializeField]
    private EventManager levelupDialog;

    #endregion ダイアログ（お仲間レベルアップ遷移）

    #region ダイアログ（課題遷移）

    /// <summary>
    /// チュートリアルダイアログ
    /// </summary>
    [DisplayName("チュートリアルダイアログ")]
    [BeginGroup("課題遷移")]
    [SerializeField]
    private EventManager missionTutorial;

    /// <summary>
    /// 課題ダイアログ
    /// </summary>
    [DisplayName("課題ダイアログ")]
    [SerializeField]
    private EventManager missionDialog;

    #endregion ダイアログ（課題遷移）

    #endregion ダイアログ

    /// <summary>
    /// ストップウォッチタイマーの大本
    /// </summary>
    [DisplayName("ストップウォッチタイマーの大本")]
    [SerializeField]
    private GameObject baseTimer;

    /// <summary>
    /// 週間ランキング表示フラグ
    /// </summary>
    private bool isDisplayWeeklyRanking = false;

    /// <summary>
    /// イベントランキング表示フラグ
    /// </summary>
    private bool isDisplayEventRanking = false;

    /// <summary>
    /// Static, so it survives across instances of this screen: the today-mission dialog is queued
    /// at most once per run, while this is still true.
    /// </summary>
    private static bool isTodayMission = true;

    /// <summary>
    /// ランキング表示用ステータス
    /// </summary>
    private RankingState state = RankingState.Loading;

    /// <summary>
    /// Keyed by user id; one entry per user seen in either ranking, holding that user's weekly row,
    /// event row and a single shared timer. Entries are added while rows are built and are not
    /// removed in this class, so a user keeps the same timer across rebuilds.
    /// </summary>
    private Dictionary<int, MasterRankingPrefab> masterRankingPrefab = new Dictionary<int, MasterRankingPrefab>();

    /// <summary>
    /// Start-up dialogs collected by GetMenuData; each ExecuteQueue call opens only the dialog at
    /// the head.
    /// </summary>
    private Queue<EventManager> queue = new Queue<EventManager>();

    /// <summary>
    /// Dialogs that follow a finished tutorial: an optional tutorial mission-clear dialog, then the
    /// screen the tutorial led to.
    /// </summary>
    private Queue<EventManager> queueTutorial = new Queue<EventManager>();

    private List<ClientDatabaseDefine.InviteReward> rewards = new List<ClientDatabaseDefine.InviteReward>();

    #region Method

    /// <summary>
    /// Refresh order matters: hearts and FreeValue entries are set before the ranking and dialogs,
    /// and ExecuteQueue must run after GetMenuData has filled the queue.
    /// </summary>
    protected override void OnResume()
    {
        FU2Behaviour<GlobalCommponent>.Instance.GetUpdateTodayMission();

        // Resets every slot up to MaxHeart to the empty state, so SetHeart starts from a known
        // state; all four arrays need at least MaxHeart elements.
        for (int i=0; i<FreeValue.Get<int>("MaxHeart"); i++)
        {
            this.on[i].SetActive( false);
            this.off[i].SetActive( true);
            this.on2[i].SetActive( false);
            this.off2[i].SetActive( true);
        }

        SetHeart();

        // Publishes the experience range of the current friend level from parameterFriend. For
        // example, with 10 entries and level 9, MinExp comes from entry 8 and MaxExp from entry 9;
        // at level 10 or higher MaxExp falls back to the last entry. Level must be at least 1,
        // because entry level-1 is read.
        if (ServerData.level <= FU2ScriptableObject<ClientDatabaseDefine>.Instance.parameterFriend.Length - 1)
        {
            FreeValue.Set<int>( "MinExp",
                              FU2ScriptableObject<ClientDatabaseDefine>.Instance.parameterFriend[ ServerData.level - 1].exp);
            FreeValue.Set<int>( "MaxExp",
                              FU2ScriptableObject<ClientDatabaseDefine>.Instance.parameterFriend[ ServerData.level].exp);
        }
        else
        {
            // レベルがMaxの場合
            FreeValue.Set<int>( "MinExp",
                              FU2ScriptableObject<ClientDatabaseDefine>.Instance.parameterFriend[ ServerData.level - 1].exp);
            FreeValue.Set<int>( "MaxExp",
                              FU2ScriptableObject<ClientDatabaseDefine>.Instance.parameterFriend[
                                  FU2ScriptableObject<ClientDatabaseDefine>.Instance.parameterFriend.Length - 1].exp);
        }

        DisplayRanking();

        // The costume name and icon are set only when the worn costume has an asset entry;
        // otherwise the previous values stay.
        if (ServerData.costumeAssets.ContainsKey( ServerData.wearCostume))
        {
            CostumeAsset costume = AssetBundleManager.GetObject<CostumeAsset>( ServerData.costumeAssets[ ServerData.wearCostume]);
            FreeValue.Set<string>( "WearCostumeName",                  costume.displayName);
            this.cosImage.mainTexture           = costume.iconLarge;
        }

        if (ServerData.costumeLevel.ContainsKey( ServerData.wearCostume))
        {
            FreeValue.Set<int>( "WearCostumeLevel", ServerData.costumeLevel[ ServerData.wearCostume]);
        }

        // Badge shows only when ServerData.newsNum is non-zero.
        this.messageNum.SetActive( false);

        if (ServerData.newsNum != 0)
        {
            this.messageNum.SetActive( true);
        }

        // GetMenuData queues the dialogs and ExecuteQueue opens the first one.
        GetMenuData();
        ExecuteQueue();
    }

    /// <summary>
    /// Runs every frame, so the hearts, ranking state and badge follow changes made elsewhere in
    /// ServerData and GlobalCommponent without an explicit refresh call.
    /// </summary>
    public void Update()
    {
        SetHeart();
        DisplayRanking();

        if (ServerData.newsNum != 0)
        {
            this.messageNum.SetActive( true);
        }
        else
        {
            this.messageNum.SetActive( false);
        }
    }

    /// <summary>
    /// ハートの表示
    /// </summary>
    private void SetHeart()
    {

        // Hearts below MaxHeart show the recovery-time object on both the ranking screen and the
        // dressing screen. Slots 0..heart-1 show "on" and slots heart..MaxHeart-1 show "off". For
        // example, with heart 2 and MaxHeart 5, slots 0-1 are on, slots 2-4 are off and the timer
        // is visible. The arrays must cover indices up to the larger of heart and MaxHeart.
        int MaxHeart = FreeValue.Get<int>( "MaxHeart");
        //現在のハート数がMaxに満たなければ回復時間を表示する
        if (ServerData.heart < MaxHeart)
        {
            this.heartNothing.SetActive( true);
            this.heartNothing2.SetActive( true);
        }
        else
        {
            this.heartNothing.SetActive( false);
            this.heartNothing2.SetActive( false);
        }


        //ハートを現在のハート数分表示
        for (int i=0; i<ServerData.heart; i++)
        {
            this.on[ i].SetActive( true);
            this.off[ i].SetActive( false);
            this.on2[ i].SetActive( true);
            this.off2[ i].SetActive( false);
        }

        //現在のハート数以降を非表示
        for (int i=ServerData.heart; i < MaxHeart; i++)
        {
            this.on[ i].SetActive( false);
            this.off[ i].SetActive( true);
            this.on2[ i].SetActive( false);
            this.off2[ i].SetActive( true);
        }

    }


    /// <summary>
    /// 着用中コスチュームが変わった時の表示更新
    /// </summary>
    private void ChangeCostume()
    {
        // Same costume refresh as in OnResume, for use after the worn costume changes.
        if (ServerData.costumeAssets.ContainsKey( ServerData.wearCostume))
        {
            CostumeAsset costume = AssetBundleManager.GetObject<CostumeAsset>( ServerData.costumeAssets[ ServerData.wearCostume]);
            FreeValue.Set<string>( "WearCostumeName",                  costume.displayName);
            this.cosImage.mainTexture           = costume.iconLarge;
        }

        if (ServerData.costumeLevel.ContainsKey( ServerData.wearCostume))
        {
            FreeValue.Set<int>( "WearCostumeLevel", ServerData.costumeLevel[ ServerData.wearCostume]);
        }
    }

    #endregion

    #region Action

    /// <summary>
    /// ゲームチュートリアルを見たか？
    /// </summary>
    public void CheckedGameTutorial()
    {
        // The game tutorial queues no follow-up screen, unlike the other three handlers.
        CheckedTutorial( (int)ServerData.TutorialID.Game);
    }

    /// <summary>
    /// レベルアップチュートリアルを見たか？
    /// </summary>
    public void CheckedLevelupTutorial()
    {
        // CheckedTutorial may already have queued the tutorial mission-clear dialog, so that
        // dialog opens first and levelupDialog waits behind it.
        CheckedTutorial( (int)ServerData.TutorialID.Levelup);
        this.queueTutorial.Enqueue( this.levelupDialog);
        ExecuteQueueTutorial();
    }

    /// <summary>
    /// お着替えチュートリアルを見たか？
    /// </summary>
    public void CheckedCostumeTutorial()
    {
        CheckedTutorial( (int)ServerData.TutorialID.Costume);
        this.queueTutorial.Enqueue( this.closetDialog);
        ExecuteQueueTutorial();
    }

    /// <summary>
    /// 課題チュートリアルを見たか？
    /// </summary>
    public void CheckedMissionTutorial()
    {
        CheckedTutorial( (int)ServerData.TutorialID.Mission);
        this.queueTutorial.Enqueue( this.missionDialog);
        ExecuteQueueTutorial();
    }

    /// <summary>
    /// チュートリアル確認済リクエストをサーバーに投げる
    /// </summary>
    private void CheckedTutorial(int index)
    {
        // Only the local flag is set here. Marking a tutorial as seen can complete the
        // FinishedTutorial mission, in which case its clear dialog goes onto queueTutorial ahead
        // of the caller's follow-up dialog.
        ServerData.checkedTutorial[index] = true;
        if (FU2Behaviour<MissionManager>.Instance.AchieveMission( MissionType.FinishedTutorial))
            this.queueTutorial.Enqueue( this.missionClearTutorialEvent);
    }

    /// <summary>
    /// ダイアログデータの取得
    /// </summary>
    private void GetMenuData()
    {
        // The how-to dialog and the invite bonus are queued only while the game tutorial is
        // unseen, so they come first in the queue.
        if (!ServerData.checkedTutorial[(int)ServerData.TutorialID.Game])
        {
            this.queue.Enqueue( this.howto);
            if (ServerData.playedInvitedFriend)
                this.queue.Enqueue( this.invitePresent);
        }

        // The same notice dialog is queued once for each entry in noticeList, so three notices
        // queue it three times.
        for (int i = 0, j = ServerData.noticeList.Count; i < j; i++)
        {
            this.queue.Enqueue( this.notice);
        }


        //先週のランキングを取得していない場合
        if (!ServerData.isDisplayLastWeeklyRanking)
        {
            if (ServerData.lastWeekRanking.Count != 0)
            {
                this.queue.Enqueue( this.lastWeekRanking);
            }

            ServerData.isDisplayLastWeeklyRanking = true;
        }

        //先週のイベントランキングが取得していない場合
        if (!ServerData.isDisplayLastEventRanking)
        {
            // Same one-shot pattern for the previous event ranking, which uses the eventRanking
            // dialog.
            if (ServerData.lastEventRanking.Count != 0)
            {
                this.queue.Enqueue( this.eventRanking);
            }


            ServerData.isDisplayLastEventRanking = true;
        }
        

        //今日のミッションを見たことがない場合
        if ((isTodayMission) && (!ServerData.isClearTodayMission ))
        {
            WindowMission.firstOpen = true;
            this.queue.Enqueue(this.todayMission);
            isTodayMission = false;
        }
        else 
        {
            WindowMission.firstOpen = false;
        }

        //クリアしているミッションがあったら
        if (FU2Behaviour<MissionManager>.Instance.AchieveMission())
            this.queue.Enqueue( this.missionClearEvent);
    }

    /// <summary>
    /// キューの取り出し
    /// </summary>
    private void ExecuteQueue()
    {
        // Opens at most one dialog; an empty queue does nothing.
        if (this.queue.Count != 0)
            this.queue.Dequeue().EventExecute();
    }

    /// <summary>
    /// キューの取り出し
    /// </summary>
    private void ExecuteQueueTutorial()
    {
        if (this.queueTutorial.Count != 0)
            this.queueTutorial.Dequeue().EventExecute();
    }

    /// <summary>
    /// ゲームスタート
    /// </summary>
    private void PlayGame()
    {
        // Counts stocked hearts as well as regular ones. For example, heart 0 with stockHeart 1
        // still starts the game setting dialog; only a total of 0 or less opens the
        // not-enough-hearts dialog.
        if (ServerData.heart + ServerData.stockHeart <= 0)
        {
            this.heartCheck.EventExecute();
        }
        else
        {
            this.gameSetting.EventExecute();
        }
    }

    /// <summary>
    /// Forwards to whichever rows exist for this uid; an uid without an entry is ignored.
    /// </summary>
    public void SetEnableSendHeartTime(int uid)
    {
        if (this.masterRankingPrefab.ContainsKey( uid))
        {
            if (this.masterRankingPrefab[ uid].weekly != null)
            {
                this.masterRankingPrefab[ uid].weekly.SubSetEnableSendHeartTime();
            }

            if (this.masterRankingPrefab[ uid].events != null)
            {
                this.masterRankingPrefab[ uid].events.SubSetEnableSendHeartTime();
            }

        }
    }

    /// <summary>
    /// Returns the countdown timer shared by this uid's rows, or null if the uid has appeared in no
    /// built ranking.
    /// </summary>
    public StopwatchTimer GetStopwatochTimer(int uid)
    {
        if (this.masterRankingPrefab.ContainsKey( uid))
        {
            return this.masterRankingPrefab[ uid].timer;
        }
        else
        {
            return null;
        }
    }

  
    /// <summary>
    /// お着替え遷移
    /// </summary>
    private void OpneClosetTutorial()
    {
        // While the costume tutorial is unseen, the tutorial opens instead; CheckedCostumeTutorial
        // later queues closetDialog.
        if (!ServerData.checkedTutorial[(int)ServerData.TutorialID.Costume])
            this.closetTutorial.EventExecute();
        else
            this.closetDialog.EventExecute();
    }

    /// <summary>
    /// レベルアップ遷移
    /// </summary>
    private void OpneLevelupTutorial()
    {
        // Same tutorial-first choice for the level-up screen; CheckedLevelupTutorial queues
        // levelupDialog.
        if (!ServerData.checkedTutorial[(int)ServerData.TutorialID.Levelup])
            this.levelupTutorial.EventExecute();
        else
            this.levelupDialog.EventExecute();
    }

    /// <summary>
    /// 課題遷移
    /// </summary>
    private void OpneMissionTutorial()
    {
        // Same tutorial-first choice for the mission screen; CheckedMissionTutorial queues
        // missionDialog.
        if (!ServerData.checkedTutorial[(int)ServerData.TutorialID.Mission])
            this.missionTutorial.EventExecute();
        else
            this.missionDialog.EventExecute();
    }

    /// <summary>
    /// 週間ランキングの表示
    /// </summary>
    private void DisplayWeeklyRanking()
    {
        // 自分の順位
        int myRank = 0;


        // Builds one row per weekly entry under the grid. A new uid also gets a
        // MasterRankingPrefab and a countdown StopwatchTimer added to baseTimer; a known uid
        // reuses its entry and only its weekly row is replaced.
        for (int i = 0, j = ServerData.weeklyRanking.Count; i < j; i++)
        {
            if (this.masterRankingPrefab.ContainsKey( ServerData.weeklyRanking[ i].uid))
            {
                // ランキングに存在した人
                GameObject player = ObjectManager.Instantiate(this.prefabPlayer, this.gridWeeklyRanking.transform, true);
                var script = player.GetComponent<PrefabRankingPlayer>();
                script.Init( ServerData.weeklyRanking[ i], PrefabRankingPlayer.RankingType.Weekly);
                this.masterRankingPrefab[ ServerData.weeklyRanking[ i].uid].weekly =           script;
                // Each row is named after its rank.
                player.name = ServerData.weeklyRanking[ i].rank.ToString();
            }
            else
            {
                // ランキングに存在しなかった人
                // 新規生成
                MasterRankingPrefab addPrefab = new MasterRankingPrefab();

                // Each timer is a separate component on the one baseTimer object.
                addPrefab.timer = this.baseTimer.AddComponent<StopwatchTimer>();
                addPrefab.timer.Setup(false, true, StopwatchTimer.MeasureType.CountDown);

                this.masterRankingPrefab.Add( ServerData.weeklyRanking[ i].uid, addPrefab);

                GameObject player = ObjectManager.Instantiate(this.prefabPlayer, this.gridWeeklyRanking.transform, true);
                var script = player.GetComponent<PrefabRankingPlayer>();
                script.Init( ServerData.weeklyRanking[ i], PrefabRankingPlayer.RankingType.Weekly);

                addPrefab.weekly = script;
                player.name = ServerData.weeklyRanking[ i].rank.ToString();
            }

            // 自分の順位を更新
            if (ServerData.weeklyRanking[ i].uid == ServerData.userId)
                myRank = ServerData.weeklyRanking[ i].rank;
        }

        //ランキングが4人いるか
        //4人でなければボード表示
        if (ServerData.weeklyRanking.Count < 4)
        {
            //仲間の招待用ボード表示
            GameObject invite = ObjectManager.Instantiate(this.invitePrefab, this.gridWeeklyRanking.transform, true);
            // Fewer than 4 entries add an invite board named after the next rank. For example, 2
            // entries give rows "1", "2" and board "3".
            invite.name = ( ServerData.weeklyRanking.Count + 1).ToString();

        }
        this.gridWeeklyRanking.Reposition();
        this.gridWeeklyRanking.repositionNow = true;

        // Scrolls so the player's row appears as the fourth row. For example, rank 7 moves the
        // panel by 3 cell heights; ranks 1-3 and a player missing from the list (myRank stays 0)
        // leave the panel at the top.
        if (myRank < 4)
            myRank = 0;
        else
            myRank -= 4;

        Vector3 newPosition = new Vector3( 0.0f, myRank * this.gridWeeklyRanking.cellHeight, 0.0f);
        // ResetPosition comes first so that MoveRelative is measured from the top and not from an
        // earlier scroll.
        this.weeklyRankingPanel.ResetPosition();
        this.weeklyRankingPanel.MoveRelative( newPosition); // 自分の位置まで移動
    }

    /// <summary>
    /// イベントランキングの表示
    /// </summary>
    private void DisplayEventRanking()
    {
        // 自分の順位
        int myRank = 0;

        // Mirrors DisplayWeeklyRanking for event entries, filling the events slot of the shared
        // per-uid entry, so a user in both rankings keeps one timer.
        for (int i = 0, j = ServerData.eventRanking.Count; i < j; i++)
        {
            if (this.masterRankingPrefab.ContainsKey( ServerData.eventRanking[ i].uid))
            {
                // ランキングに存在した人
                GameObject player = ObjectManager.Instantiate(this.prefabPlayer, this.gridEventRanking.transform, true);
                var script = player.GetComponent<PrefabRankingPlayer>();
                script.Init( ServerData.eventRanking[ i], PrefabRankingPlayer.RankingType.Events);
                this.masterRankingPrefab[ ServerData.eventRanking[ i].uid].events =           script;
                player.name = ServerData.eventRanking[ i].rank.ToString();
            }
            else
            {
                // ランキングに存在しなかった人
                // 新規生成
                MasterRankingPrefab addPrefab = new MasterRankingPrefab();
                addPrefab.timer = this.baseTimer.AddComponent<StopwatchTimer>();
                addPrefab.timer.Setup(false, true, StopwatchTimer.MeasureType.CountDown);

                this.masterRankingPrefab.Add( ServerData.eventRanking[ i].uid, addPrefab);

                GameObject player = ObjectManager.Instantiate(this.prefabPlayer, this.gridEventRanking.transform, true);
                var script = player.GetComponent<PrefabRankingPlayer>();
                script.Init( ServerData.eventRanking[ i], PrefabRankingPlayer.RankingType.Events);

                addPrefab.events = script;
                player.name = ServerData.eventRanking[ i].rank.ToString();
            }

            // 自分の順位を更新
            if (ServerData.eventRanking[ i].uid == ServerData.userId)
                myRank = ServerData.eventRanking[ i].rank;
        }

        // Same rule as the weekly list: fewer than 4 entries add an invite board named after the
        // next rank.
        if (ServerData.eventRanking.Count < 4)
        {
            //招待用プレバブ生成
            //仲間の招待用ボード表示
            GameObject invite = ObjectManager.Instantiate(this.invitePrefab, this.gridEventRanking.transform, true);
            invite.name = ( ServerData.eventRanking.Count + 1).ToString();
        }
        this.gridEventRanking.Reposition();
        this.gridEventRanking.repositionNow = true;

        // Same scroll rule as the weekly list: the player's row lands fourth, or the panel stays
        // at the top for ranks below 4 or a missing player.
        if (myRank < 4)
            myRank = 0;
        else
            myRank -= 4;

        Vector3 newPosition = new Vector3( 0.0f, myRank * this.gridEventRanking.cellHeight, 0.0f);
        this.eventRankingPanel.ResetPosition();
        this.eventRankingPanel.MoveRelative( newPosition); // 自分の位置まで移動
    }

    /// <summary>
    /// ランキングの表示
    /// </summary>
    private void DisplayRanking()
    {

        //リストへランキング情報が何か入ってたらクリーンアップ
        if (FU2Behaviour<GlobalCommponent>.Instance.IsGetWeeklyRanking())
        {
            this.isDisplayWeeklyRanking = false;
            this.state = RankingState.Loading;
            // Every row is deactivated first, so it disappears in this frame whatever
            // ObjectManager.Destroy does.
            for (int i = 0, j = this.gridWeeklyRanking.transform.childCount; i < j; i++)
            {
                Transform child = this.gridWeeklyRanking.transform.GetChild( i);
                child.gameObject.SetActive( false);
                ObjectManager.Destroy( child.gameObject);
            }

            this.loadingRanking.SetActive( true);
        }
        else if ((!this.isDisplayWeeklyRanking) && (!FU2Behaviour<GlobalCommponent>.Instance.IsGetWeeklyRanking()))
        {
            this.isDisplayWeeklyRanking = true;
        }


        //リストへイベントランキング情報が何か入ってたらクリーンアップ
        if (FU2Behaviour<GlobalCommponent>.Instance.IsGetEventRanking())
        {
            this.isDisplayEventRanking = false;
            this.state = RankingState.Loading;
            for (int i = 0, j = this.gridEventRanking.transform.childCount; i < j; i++)
            {
                Transform child = this.gridEventRanking.transform.GetChild( i);
                child.gameObject.SetActive( false);
                ObjectManager.Destroy( child.gameObject);
            }

            this.loadingRanking.SetActive( true);
        }
        else if ((!this.isDisplayEventRanking) && (!FU2Behaviour<GlobalCommponent>.Instance.IsGetEventRanking()))
        {
            this.isDisplayEventRanking = true;
        }


        // Both rankings must have finished loading before either list is shown, even though only
        // one list is built.
        if (this.isDisplayEventRanking && this.isDisplayWeeklyRanking && (this.state == RankingState.Loading) 
        )
        {
            this.state = RankingState.Displayable;
        }

        // 表示できる環境が整っていたら表示する
        if (this.state == RankingState.Displayable)
        {
            // A non-empty event ranking takes priority: its list is shown and the weekly list
            // stays hidden and unbuilt. Otherwise the weekly list is shown.
            if (ServerData.eventRanking.Count != 0)
            {
                this.weeklyRankingBG.SetActive( false);
                this.weeklyRankingArea.SetActive( false);
                this.eventRankingBG.SetActive( true);
                this.eventRankingArea.SetActive( true);
                //イベントランキング表示
                DisplayEventRanking();

            }
            else
            {
                this.weeklyRankingBG.SetActive( true);
                this.weeklyRankingArea.SetActive( true);
                this.eventRankingBG.SetActive( false);
                this.eventRankingArea.SetActive( false);
                //週間ランキング表示
                DisplayWeeklyRanking();
            }


            this.loadingRanking.SetActive( false);
            //表示完了
            this.state = RankingState.Displaying;
        }
    }

    /// <summary>
    /// Moves Loading to Displayable to Displaying inside DisplayRanking; a new fetch returns it to
    /// Loading.
    /// </summary>
    public enum RankingState
    {
        /// <summary>
        /// Waiting for a ranking fetch; any grid contents have been cleared.
        /// </summary>
        Loading,
        // ランキングリクエスト、引き取り、神ダイアル閉じる　が成功した状態。
        Displayable,
        // 表示完了状態。
        // ランキング情報見ていい。
        Displaying,
    }

    #endregion

    #region Class
    /// <summary>
    /// Per-user record in masterRankingPrefab; weekly or events stays null until a row is built in
    /// that ranking.
    /// </summary>
    public class MasterRankingPrefab
    {
        public PrefabRankingPlayer weekly;
        public PrefabRankingPlayer events;
        public StopwatchTimer timer;
    }

    #endregion
}
