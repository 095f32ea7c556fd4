/*
 * Shows the player's received messages, lets each one or all of them be claimed, and applies the
 * rewards to ServerData. OnResume shows a loading state and requests the mail list; the response
 * callback rebuilds the grid with one row per message and sets the unread count. RecieveAll
 * collects every row's message id, removes the rows and posts them in one request, whose response
 * adds the rewards and opens a dialog. Dialogs go through a queue that opens one entry per call,
 * and a failed request offers a retry of the same call.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuMessage : FU2Behaviour<MenuMessage>
{
    #region Field

    /// <summary>
    /// メッセージ用プレバブ
    /// </summary>
    [SerializeField]
    [DisplayName("メッセージ用プレバブ")]
    private GameObject prefabMessage;

    /// <summary>
    /// メッセージ用グリッド
    /// </summary>
    [DisplayName("メッセージ用グリッド")]
    [SerializeField]
    private UIGrid gridMessage;

    /// <summary>
    /// メッセージがある
    /// </summary>
    [SerializeField]
    [DisplayName("メッセージがある")]
    private GameObject someMessage;

    /// <summary>
    /// メッセージがない
    /// </summary>
    [SerializeField]
    [DisplayName("メッセージがない")]
    private GameObject noMessage;

    /// <summary>
    /// メッセージ用取得中
    /// </summary>
    [SerializeField]
    [DisplayName("メッセージ用取得中")]
    private GameObject displayGetting;

    #region ダイアログ

    /// <summary>
    /// ハート獲得ダイアログ
    /// </summary>
    [SerializeField]
    [BeginGroup("ダイアログ")]
    [DisplayName("ハート取得ダイアログ")]
    private EventManager heartGet;

    /// <summary>
    /// アイテム取得ダイアログ
    /// </summary>
    [SerializeField]
    [DisplayName("アイテム取得ダイアログ")]
    private EventManager itemGet;

    /// <summary>
    /// すべて受け取ったダイアログ
    /// </summary>
    [SerializeField]
    [DisplayName("すべて受け取ったダイアログ")]
    private EventManager receiveAll;

    /// <summary>
    /// ミッションクリア
    /// </summary>
    [SerializeField]
    [DisplayName("ミッションクリア")]
    private EventManager missionClearEvent;

    #endregion

    #endregion

    /// <summary>
    /// 受け取るメッセージリスト
    /// </summary>
    private List<APIReqOpenReceiveMailList.MailList> mailList;

    /// <summary>
    /// Reward and mission-clear dialogs; each ExecuteQueue call opens only the head.
    /// </summary>
    private Queue<EventManager> queue = new Queue<EventManager>();

    #region Method

    /// <summary>
    /// Both result panels stay hidden until the list response arrives.
    /// </summary>
    protected override void OnResume()
    {
        this.someMessage.SetActive( false);
        this.noMessage.SetActive( false);
        this.displayGetting.SetActive( true);
        ReqestGetMessageList();
    }

    /// <summary>
    /// 受け取り可能メッセージ情報を取得する
    /// </summary>
    private void ReqestGetMessageList(string rk = null)
    {
        APIReqGetReceiveMailList param = new APIReqGetReceiveMailList();
        // Request built from APIReqGetReceiveMailList with mail_type -1; OnGetMessageListFinish
        // receives the response.
        param.mail_type = -1;
        DWConnection conection = DWRequest.Create("message/getReceiveMailList", param);
        conection.OnResponse += OnGetMessageListFinish;
        conection.Send( false);
    }

    private void OnGetMessageListFinish(WWW response)
    {

        //リスポンスを取り出す
        APIResGetReceiveMailList json = DWResponse.GetResponse<APIResGetReceiveMailList>(response);
        // On an error the loading indicator stays and the error dialog can call
        // ReqestGetMessageList again.
        if (json.IsError)
        {
            ErrorDialogManager.OpneErrorDialog( json, this.ReqestGetMessageList);
            return;
        }

        //取り出したレスポンスの情報を仕分けする
        json.SetServerData();

        //取得中取り消し
        this.displayGetting.SetActive( false);

        //メッセージリストの個数出力
        if (ServerData.messageList.Count > 0)
        {
            // The badge count is the list's count; an empty list sets it to 0 below.
            ServerData.newsNum = ServerData.messageList.Count;
            // Old rows are deactivated and removed before new ones are built, so a repeated resume
            // does not duplicate messages.
            for (int i=0; i<this.gridMessage.transform.childCount; i++)
            {
                this.gridMessage.transform.GetChild( i).gameObject.SetActive( false);
                ObjectManager.Destroy( this.gridMessage.transform.GetChild( i).gameObject);
            }
            this.someMessage.SetActive( true);
            for (int i = 0, j = ServerData.messageList.Count; i < j; i++)
            {
                GameObject message = ObjectManager.Instantiate<GameObject>(this.prefabMessage,
                                                                          this.gridMessage.transform, true);
                // Each row receives its list index and message; rows are also named by that index.
                message.GetComponent<PrefabMessage>().Init( i, ServerData.messageList[ i]);
                message.name = i.ToString();
            }

            this.gridMessage.repositionNow = true;

        }
        else
        {
            ServerData.newsNum = 0;
            this.noMessage.SetActive( true);
        }
    }

    /// <summary>
    /// 報酬を受け取る
    /// </summary>
    /// <param name="type"></param>
    public void ReceiveMessage(RewardType type)
    {
        // Counts the remaining rows minus one for the message just received, which is still a
        // child at this point. For example, 3 rows leave newsNum at 2.
        ServerData.newsNum = this.gridMessage.transform.childCount - 1;

        this.gridMessage.repositionNow = true;

        if (type == RewardType.Heart)
            this.queue.Enqueue(this.heartGet);
        else
            this.queue.Enqueue(this.itemGet);

        // A heart present can complete the PresentedHeartTotal mission, whose clear dialog is
        // queued behind the reward dialog.
        if (FU2Behaviour<MissionManager>.Instance.AchieveMission(MissionType.PresentedHeartTotal))
            this.queue.Enqueue(this.missionClearEvent);

        ExecuteQueue();

        // The last remaining message switches the screen to the no-messages panel.
        if (ServerData.newsNum == 0)
        {
            this.someMessage.SetActive( false);
            this.noMessage.SetActive( true);
        }

    }

    /// <summary>
    /// 全部受け取る
    /// </summary>
    public void RecieveAll()
    {
        // A fresh list is built on each call and kept in the field, so a retry after an error
        // sends the same mail ids.
        this.mailList = new List<APIReqOpenReceiveMailList.MailList>();

        //送られてきた報酬受け取り
        for (int i = 0, j = this.gridMessage.transform.childCount; i < j; i++)
        {
            Transform child = this.gridMessage.transform.GetChild( i);
            APIReqOpenReceiveMailList.MailList mail = new APIReqOpenReceiveMailList.MailList();
            // Each row supplies its messageId as mail_seq, and the row is then removed right away,
            // before the server answers.
            mail.mail_seq = child.GetComponent<PrefabMessage>().messageId;
            mailList.Add( mail);
            child.gameObject.SetActive( false);
            ObjectManager.Destroy( child.gameObject);
        }
        ReqestReceiveMessage();
    }

    /// <summary>
    /// メッセージ引き取りリクエスト
    /// </summary>
    private void ReqestReceiveMessage(string rk = null)
    {
        // Sends every id collected by RecieveAll in one request; OnReceiveMessageFinish receives
        // the response.
        APIReqOpenReceiveMailList param = new APIReqOpenReceiveMailList( this.mailList);
        DWConnection conection = DWRequest.Create("message/openReceiveMailList", param);
        conection.OnResponse += OnReceiveMessageFinish;
        conection.Send( true);

    }

    private void OnReceiveMessageFinish(WWW response)
    {
        //リスポンスを取り出す
        APIResOpenReceiveMailList json = DWResponse.GetResponse<APIResOpenReceiveMailList>(response);
        if (json.IsError)
        {
            // Retrying reuses this.mailList, because the rows have already been removed.
            ErrorDialogManager.OpneErrorDialog( json, ReqestReceiveMessage);
            return;
        }

        //取り出したレスポンスの情報を仕分けする
        AddMessageReward( json);

        // Everything was claimed, so the badge count becomes 0 and the screen switches to the
        // no-messages panel after the dialog opens.
        ServerData.newsNum = 0;

        //すべて取得ダイアログ開く
        this.queue.Enqueue(this.receiveAll);

        if (FU2Behaviour<MissionManager>.Instance.AchieveMission(MissionType.PresentedHeartTotal))
            this.queue.Enqueue(this.missionClearEvent);

        ExecuteQueue();

        this.someMessage.SetActive( false);
        this.noMessage.SetActive( true);

    }

    /// <summary>
    /// メッセージ引き取りレスポンスで報酬をローカルのセーブデータに記録
    /// </summary>
    public RewardType AddMessageReward(APIResOpenReceiveMailList res)
    {
        // Returns the type of the last coin, seal or item reward in the response. For example,
        // [Coin, Heart] returns Coin, [Heart, Seal] returns Seal, and an empty list or only hearts
        // returns Heart.
        RewardType type = RewardType.Heart;

        for (int i = 0, j = res.param.Length; i < j; i++)
        {
            ItemParam reward = res.param[ i];

            //何を取得したか値返す
            switch ((ItemType)reward.item_type)
            {
                case ItemType.Coin:
                    ServerData.coin += reward.item_num;
                    type =                               RewardType.Coin;
                    break;
                case ItemType.Seal:
                    ServerData.seal += reward.item_num;
                    type =                               RewardType.Seal;
                    break;
                case ItemType.Heart:
                    // Each heart entry also adds one to presentedTotal, whatever its item_num.
                    ServerData.AddHeart( reward.item_num);
                    ServerData.presentedTotal++;
                    break;
                case ItemType.Accessory:
                    ServerData.AddItem( reward.item_id, reward.item_num);
                    type =                                   RewardType.Item;
                    break;
                // Other item types are skipped without changing the returned type.
                default:
                    break;
            }
        }

        return type;
    }

    private void ExecuteQueue()
    {
        // An empty queue does nothing.
        if (this.queue.Count != 0)
            this.queue.Dequeue().EventExecute();
    }

    #endregion
}
