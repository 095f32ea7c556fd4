/*
 * Drives the title screen's startup chain from login to a ready main screen. OnResume resets the
 * buttons, hooks the Facebook callbacks and starts Facebook init. A logged-in user passes through
 * the my-info, friend and invitable-friend requests to OnGameLogin, while a guest reaches it after
 * a warning dialog. The login response leads to the asset bundle list, bundle downloads with a
 * progress bar, a batch of parallel user-data and ranking requests, the send-action-point list
 * and, when needed, today's mission, ending in OnFinish. Each server error opens the Error2
 * dialog, whose callback restarts the chain at OnGameLogin.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuTop : FU2Behaviour
{
	/// <summary>
	/// Download state for one bundle url: its version and byte size from the server list, the bytes
	/// credited so far, and whether loading has finished.
	/// </summary>
	public class AssetBundleInfo
	{
		public int version;
		public int size;
		public int downloadSize;
		public bool finished;

		public AssetBundleInfo(int version, int size)
		{
			this.version = version;
			this.size = size;
			this.downloadSize = 0;
			this.finished = false;
		}
	}

	[SerializeField, DisallowNullOrEmpty, BeginGroup("遷移"), DisplayName("ログインのボタン")]
	GameObject loginButton;
	[SerializeField, DisallowNullOrEmpty, DisplayName("画面遷移のボタン")]
	GameObject nextButton;

	[SerializeField, DisallowNullOrEmpty, BeginGroup("ダイアログ"), DisplayName("アップデートのイベント")]
	EventManager openUpdate;
	[SerializeField, DisallowNullOrEmpty, DisplayName("メンテナンスのイベント")]
	EventManager openMaintenance;
	[SerializeField, DisallowNullOrEmpty, DisplayName("緊急お知らせのイベント")]
	EventManager openNews;
	[SerializeField, DisallowNullOrEmpty, DisplayName("名前入力のイベント")]
	EventManager openNameInput;

	[SerializeField, DisallowNullOrEmpty, BeginGroup("ダウンロード"), DisplayName("ダウンロード用オブジェクト")]
	GameObject downloadGroup;
	[SerializeField, DisallowNullOrEmpty, DisplayName("ダウンロード用進捗バー")]
	UISlider downloadSlider;

	/// <summary>
	/// Keyed by bundle url; set to null on resume and rebuilt when the bundle list arrives.
	/// </summary>
	Dictionary<string, AssetBundleInfo> assetInfo;
	/// <summary>
	/// Sum of all listed bundle sizes; the denominator of the progress bar.
	/// </summary>
	int assetTotalSize;

	/// <summary>
	/// Destroyed once all downloads complete, when not null.
	/// </summary>
	GameObject createdObject;

	/// <summary>
	/// Stays true after a successful login and is cleared when the login or the my-info request
	/// fails.
	/// </summary>
	bool bFacebookLogin = false;

	protected override void OnResume()
	{
		assetInfo = null;

		loginButton.SetActive(false);
		nextButton.SetActive(false);
		downloadGroup.SetActive(false);

		// Callbacks are cleared before adding, so resuming the screen again does not register each
		// handler twice.
		FacebookMng.Instance.CallbackClear();
		FacebookMng.Instance.initCallback_ += FacebookInitCallback;
		FacebookMng.Instance.loginCallback_ += FacebookLoginCallback;
		FacebookMng.Instance.requestMyInfoCallback_ += FacebookRequestMyInfoCallback;
		FacebookMng.Instance.requestFriendInfoCallback_ += FacebookRequestFriendCallback;
		FacebookMng.Instance.requestInvitableFriendInfoCallback_ += FacebookRequestInvitableFriendCallback;
		// Init starts only after the callbacks are attached, so FacebookInitCallback receives its
		// result.
		FacebookMng.Instance.Init();

		var timeNow = System.DateTime.Now;
		// Target is the next Monday at 00:00: on a Wednesday (3) 5 days ahead, on a Sunday (0) 1, on
		// a Monday 7.
		var timeBase = System.DateTime.Today.AddDays(7 - ((int)timeNow.DayOfWeek + 6) % 7);
		// Seconds from now until that Monday midnight. The value is stored in FreeValue and used
		// to reset the weekly ranking timer.
		var spanTime = timeBase - timeNow;
		FreeValue.Set("WeeklyRankingTime", (int)spanTime.TotalSeconds);
		GlobalCommponent.Instance.weeklyRanking.Reset((int)spanTime.TotalSeconds);
	}

	/// <summary>
	/// Shows the login button when not logged in. An existing session goes straight through the
	/// login handler as a success.
	/// </summary>
	void FacebookInitCallback()
	{
		if( FacebookMng.Instance.IsLogin() == false )
		{
			VisibleManager.Show( loginButton );
		}
		else
		{
			FacebookLoginCallback(true);
		}
	}

	void FacebookLoginCallback(bool bSuc)
	{
		// Guards against a second call, since FacebookInitCallback and the login flow can both
		// reach here. A failed attempt clears the flag, so the login button shown again works.
		if( bFacebookLogin == true )
			return;
		if( bFacebookLogin == false )
			bFacebookLogin = true;
			
		// Success continues the chain with a request for the player's own info.
		if( bSuc == true )
		{
			FacebookMng.Instance.RequestMyInfo();
		}
		else
		{
			bFacebookLogin = false;
			VisibleManager.Show( loginButton );
		}
	}

	void FacebookRequestMyInfoCallback(FacebookMng.FacebookUserInfo myInfo)
	{
		// A failed request reports no info; the login button is shown again, as after a failed login.
		if (myInfo == null)
		{
			bFacebookLogin = false;
			VisibleManager.Show( loginButton );
			return;
		}
		// The Facebook id serves as the device id from here on. Guest login uses the device's
		// unique identifier instead, and the ranking request sends this id when not logged in.
		ApplicationCommon.DeviceId = myInfo.id_;
		FacebookMng.Instance.RequestFriendInfo();
	}

	/// <summary>
	/// Sets the nickname from the Facebook name, both in ServerData and in the player's own user
	/// data entry if one exists.
	/// </summary>
	void ResponseUpdateUserName(WWW response)
	{
		var res = DWResponse.GetResponse<APIResUpdateUserName>(response);
		ServerData.nickname = FacebookMng.Instance.GetMyFacebookInfo().name_;
		if (ServerData.userDatas.ContainsKey(ServerData.userId))
		{
			ServerData.userDatas[ServerData.userId].name = ServerData.nickname;
		}
	}

	/// <summary>
	/// Friend and invitable-friend results only act as steps: each triggers the next request, and
	/// the last one starts the game login.
	/// </summary>
	void FacebookRequestFriendCallback(List<FacebookMng.FacebookUserInfo> friendInfo)
	{
		FacebookMng.Instance.RequestInvitableFriendInfo();
	}

	void FacebookRequestInvitableFriendCallback(List<FacebookMng.FacebookInvitableInfo> invitableInfo)
	{
		OnGameLogin();
	}

	void OnLineMaintenance()
	{
		OnLineUpdate();
	}

	/// <summary>
	/// Opens the news event when one is assigned; otherwise goes straight to showing the login
	/// button.
	/// </summary>
	void OnLineUpdate()
	{
		if (openNews != null)
		{
			openNews.EventExecute();
		}
		else
		{
			OnLineNews();
		}
	}

	void OnLineNews()
	{
		VisibleManager.Show(loginButton);
	}

	/// <summary>
	/// Hides the login button while Facebook login runs; FacebookLoginCallback shows it again on
	/// failure.
	/// </summary>
	void OnSocialLogin()
	{
		FacebookMng.Instance.Login();
		VisibleManager.Hide(loginButton);
	}

	void OnGuestLogin()
	{
		// Guests are identified by the device's unique identifier in place of a Facebook id.
		ApplicationCommon.DeviceId = SystemInfo.deviceUniqueIdentifier;
		// Any result from the warning dialog continues to game login.
		DialogManager.Open("GuestPlayWarning", null, OnGuestPlayWarningCallback);
	}

	void OnGuestPlayWarningCallback(string result)
	{
		VisibleManager.Hide(loginButton);
		OnGameLogin();
	}


	/// <summary>
	/// The string parameter lets this method be passed as a dialog callback, which is how every
	/// error dialog here retries the whole chain.
	/// </summary>
	void OnGameLogin(string dummy = null)
	{
		var param = new APIReqLogin();
		param.terminal_model = SystemInfo.deviceModel;
		param.app_version = "1.0.1";

		var req = DWRequest.Create("application/login", param);
		req.OnResponse += ResponseLogin;
		req.Send();
	}

	void ResponseLogin(WWW response)
	{
		var res = DWResponse.GetResponse<APIResLogin>(response);
		if (res.IsError)
		{
			// Return code 105 opens the maintenance event and 103 opens the update event, both
			// with the login button shown again; any other error offers a retry.
			if (res.ret_code == 105)
			{
				VisibleManager.Show(loginButton);
				openMaintenance.EventExecute();
			}
			else if (res.ret_code == 103)
			{
				VisibleManager.Show(loginButton);
				openUpdate.EventExecute();
			}
			else
			{
				DialogManager.Open("Error2", null, OnGameLogin);
			}
			return;
		}

		res.SetServerData();
		// With no mission set for today and a Facebook session, the Facebook name is sent as the
		// user name. Its response does not hold back the rest of the chain.
		if (string.IsNullOrEmpty(ServerData.todayMissionId) && FacebookMng.Instance.IsLogin())
		{
			var nameReq	= DWRequest.Create( "user/updateUserName", new APIReqUpdateUserName( FacebookMng.Instance.GetMyFacebookInfo().name_ ) );
			nameReq.OnResponse	+= ResponseUpdateUserName;
			nameReq.Send();
		}

		// All loaded bundles are unloaded before the bundle list is requested.
		AssetBundleManager.UnloadAll();

		var param = new APIReqGetAssetBundleList();
		param.app_version = "1.0.1";
		param.asset_type = -1;
		var req = DWRequest.Create("application/getAssetBundleList", param);
		req.OnResponse += ResponseGetAssetBundleList;
		req.Send();
	}

	void ResponseGetAssetBundleList(WWW response)
	{
		var res = DWResponse.GetResponse<APIResGetAssetBundleList>(response);
		if (res.IsError)
		{
			DialogManager.Open("Error2", null, OnGameLogin);
			return;
		}

		// The asset maps are emptied before the downloads refill them, so a retry from the error
		// dialog starts without earlier entries.
		ServerData.costumeAssets.Clear();
		ServerData.obstacleAssets.Clear();
		ServerData.itemAssets.Clear();
		ServerData.accessoryAssets.Clear();
		ServerData.missionAsset = null;
		ServerData.obstaclePlacementAsset = null;
		ServerData.itemPlacementAsset = null;
		ServerData.bonusPlacementAsset = null;

		assetInfo = new Dictionary<string, AssetBundleInfo>();
		this.assetTotalSize = 0;
		foreach (var p in res.param)
		{
			// Urls must be unique in the list, since Dictionary.Add throws on a repeated key.
			assetInfo.Add(p.url, new AssetBundleInfo(p.version, p.size));
			this.assetTotalSize += p.size;
		}

		var isAllLoaded = true;
		foreach (var asset in assetInfo.Keys)
		{
			if (AssetBundleManager.IsLoaded(asset, assetInfo[asset].version) == false)
			{
				isAllLoaded = false;
				break;
			}
		}

		if (isAllLoaded)
		{
			VisibleManager.Show(downloadGroup);
		}
		else
		{
			createdObject = null;
			VisibleManager.Show(downloadGroup);
		}

		foreach (var asset in assetInfo.Keys)
		{
			// Every listed bundle is requested, and progress and completion come back per url
			// through DownloadCallback.
			AssetBundleManager.Load(asset, assetInfo[asset].version, DownloadCallback);
		}
	}

	void DownloadCallback(string url, bool finished, float progress, string error)
	{
		// Any error cancels every pending load, hides the progress group and offers a retry from
		// login.
		if (error != null)
		{
			UnityConsole.Warning("download error: " + url + "\n" + error);
			AssetBundleManager.Cancel();
			VisibleManager.Hide(downloadGroup);
			DialogManager.Open("Error2", null, OnGameLogin);
			return;
		}

		assetInfo[url].finished = finished;
		if (assetInfo[url].finished)
		{
			assetInfo[url].downloadSize = assetInfo[url].size;
		}
		else
		{
			// Partial progress credits the rounded-up share of the size, so 1000 bytes at 0.42
			// gives 420. A finished bundle counts its full size.
			assetInfo[url].downloadSize = Mathf.CeilToInt(assetInfo[url].size * progress);
		}

		if (assetInfo[url].finished)
		{
			// A finished bundle is sorted by its asset type. Costume, obstacle, item and accessory
			// assets map their id to the url, while the mission and placement assets each keep
			// just the url.
			var asset = AssetBundleManager.GetObject<FU2ScriptableObject>(url);
			if (asset is CostumeAsset)
			{
				ServerData.costumeAssets.Add((asset as CostumeAsset).id, url);
			}
			else if (asset is ObstacleAsset)
			{
				ServerData.obstacleAssets.Add((asset as ObstacleAsset).id, url);
			}
			else if (asset is ItemAsset)
			{
				ServerData.itemAssets.Add((asset as ItemAsset).id, url);
			}
			else if (asset is AccessoryAsset)
			{
				ServerData.accessoryAssets.Add((asset as AccessoryAsset).id, url);
			}
			else if (asset is Mission)
			{
				ServerData.missionAsset = url;
			}
			else if (asset is ObstaclePlacement)
			{
				ServerData.obstaclePlacementAsset = url;
			}
			else if (asset is ItemPlacement)
			{
				ServerData.itemPlacementAsset = url;
			}
			else if (asset is BonusPlacement)
			{
				ServerData.bonusPlacementAsset = url;
			}
		}

		int downloadSize = 0;
		bool isComplete = true;
		foreach (var info in assetInfo.Values)
		{
			downloadSize += info.downloadSize;
			if (info.finished == false)
			{
				isComplete = false;
			}
		}
		// Progress is the credited total over the sum of all bundle sizes. With bundles of 1000
		// and 3000, the first finished and the second at half, it shows 2500 / 4000 = 0.625.
		downloadSlider.sliderValue = (float)downloadSize / assetTotalSize;

		// The chain moves on only when every listed bundle reports finished.
		if (isComplete)
		{
			if (this.createdObject != null)
			{
				ObjectManager.Destroy(this.createdObject);
			}

			VisibleManager.Hide(downloadGroup);
			OnGetAllUserData();
		}
	}

	void OnGetAllUserData()
	{
		// userDatas is cleared first so the responses below rebuild it.
		ServerData.userDatas.Clear();
		DWConnection req = null;
		// All requests are sent at once without waiting. ResponseAllData stores each result and
		// moves the chain on only after the last one.
		req = DWRequest.Create("user/getUserGameData", new APIReqGetUserGameData());
		req.OnResponse += ResponseAllData<APIResGetUserGameData>;
		req.Send();
		req = DWRequest.Create("user/getUserAchievementList", new APIReqGetUserAchievementList());
		req.OnResponse += ResponseAllData<APIResGetUserAchievementList>;
		req.Send();
		req = DWRequest.Create("user/getUserItemUseList", new APIReqGetUserItemUseList());
		req.OnResponse += ResponseAllData<APIResGetUserItemUseList>;
		req.Send();
		req = DWRequest.Create("user/getUserHurdleHitList", new APIReqGetUserHurdleHitList());
		req.OnResponse += ResponseAllData<APIResGetUserHurdleHitList>;
		req.Send();
		req = DWRequest.Create("user/getUserItemCollectList", new APIReqGetUserItemCollectList());
		req.OnResponse += ResponseAllData<APIResGetUserItemCollectList>;
		req.Send();
		req = DWRequest.Create("item/getUserItemList", new APIReqGetUserItemList());
		req.OnResponse += ResponseAllData<APIResGetUserItemList>;
		req.Send();
		req = DWRequest.Create("mission/getTodayMission", new APIReqGetTodayMission());
		req.OnResponse += ResponseAllData<APIResGetTodayMission>;
		req.Send();
		req = DWRequest.Create("mission/getAchievementMissionList", new APIReqGetAchievementMissionList());
		req.OnResponse += ResponseAllData<APIResGetAchievementMissionList>;
		req.Send();
		req = DWRequest.Create("invite/getInviteList", new APIReqGetInviteList());
		req.OnResponse += ResponseAllData<APIResGetInviteList>;
		req.Send();
		req = DWRequest.Create("event/getUserNewsList", new APIReqGetUserNewsList());
		req.OnResponse += ResponseAllData<APIResGetUserNewsList>;
		req.Send();
		req = DWRequest.Create("tutorial/getTutorialFlagList", new APIReqGetTutorialFlagList());
		req.OnResponse += ResponseAllData<APIResGetTutorialFlagList>;
		req.Send();

		// The ranking ids start with the player's own Facebook id and then list every friend's, so
		// three friends give four ids; a guest sends only the device id.
		System.String[] RankingReqFriendIDs = null;
		
		if( FacebookMng.Instance.IsLogin() )
		{
			int friendNum = FacebookMng.Instance.GetFriendInfoList().Count;
			RankingReqFriendIDs = new string[friendNum + 1];
			RankingReqFriendIDs[0] = FacebookMng.Instance.GetMyFacebookInfo().id_;
			
			for( int i = 0; i < friendNum; i ++ )
			{
				RankingReqFriendIDs[i + 1] = FacebookMng.Instance.GetFriendInfoList()[i].id_;
			}
		}
		else
		{
			RankingReqFriendIDs = new string[1];
			RankingReqFriendIDs[0] = ApplicationCommon.DeviceId;
		}
		// The same id list is used for the weekly, last-weekly, event and last-event rankings.
		req = DWRequest.Create("ranking/getRanking", new APIReqGetRanking(RankingType.Weekly, RankingReqFriendIDs));
		req.OnResponse += ResponseAllData<APIResGetRanking>;
		req.Send();
		req = DWRequest.Create("ranking/getRanking", new APIReqGetRanking(RankingType.LastWeekly, RankingReqFriendIDs));
		req.OnResponse += ResponseAllData<APIResGetRanking>;
		req.Send();
		req = DWRequest.Create("ranking/getRanking", new APIReqGetRanking(RankingType.Event, RankingReqFriendIDs));
		req.OnResponse += ResponseAllData<APIResGetRanking>;
		req.Send();
		req = DWRequest.Create("ranking/getRanking", new APIReqGetRanking(RankingType.LastEvent, RankingReqFriendIDs));
		req.OnResponse += ResponseAllData<APIResGetRanking>;
		req.Send();
	}

	void ResponseAllData<T>(WWW response) where T : APIResponse, new()
	{
		var res = DWResponse.GetResponse<T>(response);
		if (res.IsError)
		{
			// One failure cancels the other pending requests, so the retry from login starts a
			// single fresh chain.
			DWConnection.CancelAll();
			DialogManager.Open("Error2", null, OnGameLogin);
			return;
		}

		res.SetServerData();
		// While any connection is still pending, this response stops here. Only the response that
		// finds none pending requests the send-action-point list, so that request is made once,
		// after every result is stored.
		if (DWConnection.IsConnecting)
		{
			return;
		}

		APIReqGetSendActionPointList apiReq = new APIReqGetSendActionPointList();
		apiReq.SetUserListFromRanking();
		var actionReq = DWRequest.Create("user/getSendActionPointList", apiReq);
		actionReq.OnResponse += ResponseGetSendActionPointList;
		actionReq.Send();
	}

	void ResponseGetSendActionPointList(WWW response)
	{
		var res = DWResponse.GetResponse<APIResGetSendActionPointList>(response);
		if (res.IsError)
		{
			DialogManager.Open("Error2", null, OnGameLogin);
			return;
		}

		res.SetServerData();
		OnUpdateTodayMission();

	}
	/// <summary>
	/// 今日のミッションを更新する。
	/// </summary>
	void OnUpdateTodayMission()
	{
		// With no mission for today, one is chosen locally and reported to the server before
		// moving on; otherwise the chain goes straight to OnNameInput.
		if (string.IsNullOrEmpty(ServerData.todayMissionId))
		{
			Mission.Instance.SettingTodayMission();
			var req = DWRequest.Create("mission/updateTodayMission", new APIReqUpdateTodayMission(false));
			req.OnResponse += ResponseUpdateTodayMission;
			req.Send();
		}
		else
		{
			OnNameInput();
		}
	}

	void ResponseUpdateTodayMission(WWW response)
	{
		var res = DWResponse.GetResponse<APIResUpdateTodayMission>(response);
		if (res.IsError)
		{
			DialogManager.Open("Error2", null, OnGameLogin);
			return;
		}
		OnNameInput();
	}

	void OnNameInput()
	{
		OnFinish();
	}

	/// <summary>
	/// End of the startup chain, reached after today's mission is settled.
	/// </summary>
	void OnFinish()
	{
		DummyInitializer.Cancel();
		GlobalCommponent.Instance.connectionStarted = true;
		VisibleManager.Show(nextButton);
	}
}
