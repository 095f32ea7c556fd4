/*
 * Holds the app-wide ranking timers and heart recovery, and refreshes server data when the app
 * resumes. On resume, with a user id other than -1 and a scene other than "Top", two independent
 * flows start. One chain fetches the weekly ranking, then the event ranking, then the action point
 * list, and each step begins only after the previous one succeeds. The other flow fetches today's
 * mission and registers a new one when none is set. The connection fields double as in-progress
 * flags. On a server error, the failing request method is handed to the error dialog as its retry.
 */
using UnityEngine;

public class GlobalCommponent : FU2Behaviour<GlobalCommponent> {

	[DisplayName("イベントランキング")]
	public StopwatchTimer eventRanking;

	[DisplayName("週間ランキング")]
	public StopwatchTimer weeklyRanking;

	[DisplayName("ハート回復")]
	public RealtimeAutoRecovery heart;

	public bool connectionStarted;
	private	DWConnection	con_weekly;			//ランキング情報取得のサーバ通信
	private	DWConnection	con_event;			//ランキング情報取得のサーバ通信
	private DWConnection	con_actionPoint;	//アクションポイント情報取得のサーバ通信
	
	private	DWConnection	conGetTodayMission;			//今日のミッション取得のサーバ通信
	private	DWConnection	conUpdateTodayMission;		//今日のミッション更新のサーバ通信

	protected override void OnAwake()
	{
		connectionStarted = false;
	}

	void OnApplicationPause(bool pause)
	{
		//復帰したタイミング
		if ( pause == false && ServerData.userId!=(-1) ) 
		{
			// Only these scenes trigger the refresh, and both flows start together.
			if(SceneManager.CurrentSceneName != "Top"){
				RequestGetWeeklyRanking();
				GetUpdateTodayMission();
			}
		}
	}

	/// <summary>
	/// When logged in to Facebook, the ids are the player's own id followed by the friends' ids.
	/// With 2 friends that gives 3 ids: [me, f1, f2]. Otherwise the device id is the only entry.
	/// Both the friend list and the player's own info must already be fetched, since they are
	/// dereferenced.
	/// </summary>
	private void RequestGetWeeklyRanking(string rk = null)
	{
		string[] ids = null;
		if(FacebookMng.Instance.IsLogin()){
			int friendCount = FacebookMng.Instance.GetFriendInfoList().Count;
			ids = new string[friendCount+1];
			ids[0] = FacebookMng.Instance.GetMyFacebookInfo().id_;
			for ( int i=0; i<friendCount; i++ ) {
				ids[i+1] = FacebookMng.Instance.GetFriendInfoList()[i].id_;
			}
		}else{
			ids = new string[1];
            ids[0] = ApplicationCommon.DeviceId;
		}
		APIReqGetRanking data = new APIReqGetRanking(RankingType.Weekly,ids);
		con_weekly = DWRequest.Create("ranking/getRanking",data);
		// The handler is attached before `Send` so the reply cannot be missed.
		con_weekly.OnResponse += OnGetWeeklyRanking;
		con_weekly.Send();
	}

	private void OnGetWeeklyRanking(WWW response)		//ランキング情報取得のサーバ通信(週間)
	{
		APIResGetRanking ranking = DWResponse.GetResponse<APIResGetRanking>(response);
		if(ranking.IsError)
		{
			// On error the dialog is given this method as the retry, and con_weekly is left set.
			ErrorDialogManager.OpneErrorDialog(ranking,RequestGetWeeklyRanking);
			return;
		}else{
			ranking.SetServerData();
		}
		// Reached only on success, which clears the in-progress flag and advances the chain to the
		// event ranking.
		con_weekly = null;
		RequestEventRanking();
	}

	/// <summary>
	/// Builds the same id list as the weekly request but asks for the event ranking.
	/// </summary>
	private void RequestEventRanking(string rk = null)
	{
		string[] ids = null;
		if(FacebookMng.Instance.IsLogin()){
			int friendCount = FacebookMng.Instance.GetFriendInfoList().Count;
			ids = new string[friendCount+1];
			ids[0] = FacebookMng.Instance.GetMyFacebookInfo().id_;
			for ( int i=0; i<friendCount; i++ ) {
				ids[i+1] = FacebookMng.Instance.GetFriendInfoList()[i].id_;
			}
		}else{
			ids = new string[1];
            ids[0] = ApplicationCommon.DeviceId;
		}
		APIReqGetRanking data = new APIReqGetRanking(RankingType.Event,ids);
		con_event = DWRequest.Create("ranking/getRanking",data);
		con_event.OnResponse += OnGetEventRanking;
		con_event.Send();
	}

	private void OnGetEventRanking(WWW response)		//ランキング情報取得のサーバ通信(イベント)
	{
		APIResGetRanking ranking = DWResponse.GetResponse<APIResGetRanking>(response);
		if(ranking.IsError)
		{
			ErrorDialogManager.OpneErrorDialog(ranking,RequestEventRanking);
			return;
		}else{
			ranking.SetServerData();
		}
		// On success this moves to the last step of the chain.
		con_event = null;
		RequestGetSendActionPointList();
	}

	private void RequestGetSendActionPointList(string rk = null)
	{
		// Sent with a null argument; the response is applied to server data in
		// `OnGetSendActionPointList`.
		APIReqGetSendActionPointList data = new APIReqGetSendActionPointList(null);
		con_actionPoint = DWRequest.Create("user/getSendActionPointList",data);
		con_actionPoint.OnResponse += OnGetSendActionPointList;
		con_actionPoint.Send();
	}

	private void OnGetSendActionPointList(WWW response)		//アクションポイント情報取得のサーバ通信
	{
		APIResGetSendActionPointList actionPointList = DWResponse.GetResponse<APIResGetSendActionPointList>(response);
		if(actionPointList.IsError)
		{
			ErrorDialogManager.OpneErrorDialog(actionPointList,RequestGetSendActionPointList);
			return;
		}else{
			actionPointList.SetServerData();
		}
		con_actionPoint = null;
	}


	public bool IsGetWeeklyRanking()
	{
		// Stays true while the request is outstanding, and also after an error until a retry
		// succeeds.
		return con_weekly != null;
	}

	public bool IsGetEventRanking()
	{
		return con_event != null;
	}

	/// <summary>
	/// サーバへ今日のミッション取得をリクエストする
	/// </summary>
	private void ReqestAPIGetTodayMission(string rk = null)
	{
		APIReqGetTodayMission data = new APIReqGetTodayMission();
		conGetTodayMission = DWRequest.Create("mission/getTodayMission",data);
		conGetTodayMission.OnResponse += OnGetTodayMission;	//コールバック登録
		conGetTodayMission.Send();
	}

	/// <summary>
	/// APIから帰ってきた時のコールバック
	/// </summary>
	private void OnGetTodayMission(WWW response)	//送信要求(今日のミッション取得)
	{
		//結果取得
		APIResGetTodayMission data = DWResponse.GetResponse<APIResGetTodayMission>(response);

		//エラー処理
		if(data.IsError){
			ErrorDialogManager.OpneErrorDialog(data,ReqestAPIGetTodayMission);
			// Unlike the ranking requests, the field is cleared on error, so
			// `GetUpdateTodayMission` can start a new fetch while the dialog is open.
			conGetTodayMission = null;
			return;
		}

		//レスポンス結果反映
		data.SetServerData();

		//ミッションIDが設定されていなかったら
		if(string.IsNullOrEmpty(ServerData.todayMissionId)){
			ReqestAPIUpdateTodayMission();
		}

		conGetTodayMission = null;
	}
	
	/// <summary>
	/// サーバへ今日のミッション更新をリクエストする
	/// </summary>
	private void ReqestAPIUpdateTodayMission(string rk = null)
	{
		//ミッション設定
		Mission.Instance.SettingTodayMission();

		APIReqUpdateTodayMission data = new APIReqUpdateTodayMission(clear : false);
		conUpdateTodayMission = DWRequest.Create("mission/updateTodayMission",data);
		conUpdateTodayMission.OnResponse += OnUpdateTodayMission;	//コールバック登録
		conUpdateTodayMission.Send();
	}
		
	/// <summary>
	/// APIから帰ってきた時のコールバック
	/// </summary>
	private void OnUpdateTodayMission(WWW response)	//送信要求(今日のミッション更新)
	{
		//結果取得
		DWResponse data = DWResponse.GetResponse<DWResponse>(response);

		//エラー処理
		if(data.IsError){
            ErrorDialogManager.OpneErrorDialog(data,ReqestAPIUpdateTodayMission);
			conUpdateTodayMission = null;
		    return;
		}

		conUpdateTodayMission = null;
		//成功時は何もしない。
	}


	/// <summary>
	/// サーバへ今日のミッション取得をリクエストする
	/// 復帰時に呼び出す。
	/// </summary>
	public void GetUpdateTodayMission()
	{
		// Starts a fetch only when neither mission request is in progress, which prevents
		// duplicate requests when resuming repeatedly.
		if(conGetTodayMission == null && conUpdateTodayMission == null){
			ReqestAPIGetTodayMission();
		}
	}

	public void SetRecoveryHeart(float recoverDeltaTime,int savedCurrentValue,int maxValue)
	{
		// Does nothing if no recovery component is assigned.
		if(heart != null){
			heart.Initialize(recoverDeltaTime,savedCurrentValue,maxValue);
		}
	}
}
