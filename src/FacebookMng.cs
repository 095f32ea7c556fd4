/*
 * Wraps the Facebook SDK for login, profile and friend queries, invites, screenshot posts and link
 * feeds, handing results back through public delegate fields. Each public request checks the login
 * state, and some also check that their delegate is set, then passes a private handler to the SDK.
 * That handler parses the reply with LitJson, caches it in a field and invokes the matching
 * delegate. Photos are fetched by separate coroutines that fill `photo_` later, so the lists first
 * reach callers without pictures. Callers must assign the delegates before calling `Init`, `Login`
 * or the info requests, or those calls return silently.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Facebook;
using LitJson;

public class FacebookMng : MonoBehaviour {
	/// <summary>
	/// Reassigned on every `Instance` read, so it only holds the last lookup.
	/// </summary>
	private static FacebookMng inst_;

	private FacebookUserInfo myFacebookInfo_;
	private List<FacebookUserInfo> friendInfoList_;
	private List<FacebookInvitableInfo> invitableFriendInfoList_;
	
	public System.Action initCallback_;
	public System.Action<bool> loginCallback_;
	public System.Action<FacebookUserInfo> requestMyInfoCallback_;
	public System.Action<List<FacebookUserInfo>> requestFriendInfoCallback_;
	public System.Action<List<FacebookInvitableInfo>> requestInvitableFriendInfoCallback_;
	public System.Action<string> requestInviteCallback_;
	public System.Action<bool> postScreenCallback_;
	public System.Action<bool> feedLinkScreenCallback_;

	public class FacebookUserInfo {
		public string		id_;
		public string		name_;
		public Texture2D	photo_;
	}
	
	public class FacebookInvitableInfo {
		public int			index_;
		public string		idToken_;
		public string		userName_;
		public string		photoUrl_;
		public Texture2D	photo_;
	}

	public static FacebookMng Instance {
		get {
			// Each read searches the scene again. If no instance exists, a new GameObject named
			// after the type is created and the component is added to it.
			inst_ = FindObjectOfType( typeof( FacebookMng ) ) as FacebookMng;
			
			if ( inst_ == null ) {
				inst_ = new GameObject() { name = typeof( FacebookMng ).ToString() }.AddComponent( typeof( FacebookMng ) ) as FacebookMng;
			}

			return inst_;
			
		}
	}

	void Start () {
		
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// Does nothing unless `initCallback_` is assigned first. The SDK later calls `OnInitComplete`,
	/// which invokes it.
	/// </summary>
	public void Init() {
		if ( initCallback_ == null ) {
			return;
		}
		
		FB.Init( OnInitComplete, OnHideUnity );
	}
		
	public bool IsLogin() {
		return FB.IsLoggedIn;
	}
	
	/// <summary>
	/// When already logged in, it reports true at once without calling the SDK. Otherwise it asks
	/// for the email and user_friends permissions.
	/// </summary>
	public void Login() {
		if ( loginCallback_ == null ) {
			return;
		}
				
		if ( !FB.IsLoggedIn ) {
			FB.Login( "email,user_friends", LoginCallback );
		} else {
			loginCallback_( true );
		}
	}
	
	public void Logout() {
		FB.Logout();
	}
	
	/// <summary>
	/// Returns without any callback when the delegate is unset or the user is logged out, so
	/// callers get no reply in those cases.
	/// </summary>
	public void RequestMyInfo() {
		if ( requestMyInfoCallback_ == null ) {
			return;
		}
		
		if ( !FB.IsLoggedIn ) {
			return;
		}

		FB.API( "/me?fields=id,first_name", HttpMethod.GET, MyInfoCallback );
	}
	
	public void RequestFriendInfo() {
		if ( requestFriendInfoCallback_ == null ) {
			return;
		}
	
		if ( !FB.IsLoggedIn ) {
			return;
		}
		
		FB.API( "/me/friends?fields=name,id", HttpMethod.GET, FriendInfoCallback );
	}
	
	/// <summary>
	/// Only the login state is checked here. The reply goes through `InvitableFriendInfoCallback`
	/// to `requestInvitableFriendInfoCallback_`.
	/// </summary>
	public void RequestInvitableFriendInfo() {
		
		if ( !FB.IsLoggedIn ) {
			return;
		}
		
		FB.API( "me/invitable_friends", HttpMethod.GET, InvitableFriendInfoCallback );
	}
	
	/// <summary>
	/// Sends an app request to the single given id token. `InviteCallback` reports the first
	/// recipient to `requestInviteCallback_`.
	/// </summary>
	public void InviteFirend( string idToken ) {
		
		if ( !FB.IsLoggedIn ) {
			return;
		}

		string[] inviteIdArray = { idToken };
		FB.AppRequest( "Invite", inviteIdArray,null,null, 0, string.Empty, string.Empty, InviteCallback );
	}
	
	public void PostingScreen( string comment ) {
		if ( !FB.IsLoggedIn ) {
			return;
		}
		
		// The coroutine is started by name with the comment as its argument. Its upload result
		// arrives in `postScreenCallback_`.
		StartCoroutine("TakeScreenshot",comment);
	}
	
	public void FeedLink( string linkeName, string linkUrl, string linkComment, string imageUrl ) {
        // No login check is made here. The outcome is reported as a bool through
        // `feedLinkScreenCallback_`.
        FB.Feed(
            link: linkUrl,
            linkName: linkeName,
            linkDescription: linkComment,
            picture: imageUrl,
            callback: FeedLinkCallback
            );
	}

	/// <summary>
	/// Resets five of the delegates. `requestInviteCallback_`, `postScreenCallback_` and
	/// `feedLinkScreenCallback_` keep their values.
	/// </summary>
	public void CallbackClear() {
		initCallback_ = null;
		loginCallback_ = null;
		requestMyInfoCallback_ = null;
		requestFriendInfoCallback_ = null;
		requestInvitableFriendInfoCallback_ = null;
	}
	
	private void OnInitComplete() {
		if ( initCallback_ == null ) {
			return;
		}
		
		initCallback_();
	}
	
	private void OnHideUnity( bool isGameShown ) {
	}
	
	private void LoginCallback(FBResult result) {
		if ( loginCallback_ == null ) {
			return;
		}
		
		// The outcome is taken from `FB.IsLoggedIn` after the attempt, not from the result object.
		if ( FB.IsLoggedIn ) {
			loginCallback_( true );
		}
		else
		{
			loginCallback_( false );
		}
	}
	
	private void MyInfoCallback( FBResult result ) {
		// A failed request, or a response of one character or less, is treated as no data and
		// reported as null.
		if ( result.Error != null || result.Text.Length <=1 ) {
			requestMyInfoCallback_( null );
			return;
		}
		
		Dictionary<string, object> myInfoDic = JsonMapper.ToObject<Dictionary<string, object>>(result.Text);
		// The same object is reused across calls, so references handed out earlier see the new id
		// and name.
		if ( myFacebookInfo_ == null ) {
			myFacebookInfo_ = new FacebookUserInfo();
		}
		myFacebookInfo_.id_ = (string)myInfoDic["id"];
		myFacebookInfo_.name_ = (string)myInfoDic["first_name"];
		
		// Only starts the photo fetch. The callback below runs before the picture arrives, so
		// `photo_` may still be null or hold the earlier picture.
		StartCoroutine("RequestMyPhoto");
		requestMyInfoCallback_( myFacebookInfo_ );
	}
	
	private void FriendInfoCallback( FBResult result ) {
		if ( result.Error != null ) {
			return;
		}
		
		// The list is reused and emptied, so any list a caller received earlier is emptied too.
		if ( friendInfoList_ == null ) {
			friendInfoList_ = new List<FacebookUserInfo>();
		} else {
			friendInfoList_.Clear();
		}
		
		// An empty friend list is detected by a substring match on the raw text. The callback then
		// gets null, while `friendInfoList_` stays an empty list.
		if ( result.Text.IndexOf("\"data\":[]") != -1 ) {
			requestFriendInfoCallback_( null );
			return;
		}
		
		Dictionary<string, JsonData> resultDic = JsonMapper.ToObject<Dictionary<string, JsonData>>(result.Text);
		JsonData dataList = resultDic["data"];
		
		int count = dataList.Count;
		for ( int i=0; i<count; i++ ) {
			FacebookUserInfo userInfo = new FacebookUserInfo();
			userInfo.name_ = (string)dataList[i]["name"];
			userInfo.id_ = (string)dataList[i]["id"];
			// Skips the player's own entry, once RequestMyInfo has completed.
			if ( myFacebookInfo_ != null && userInfo.id_ == myFacebookInfo_.id_ ) {
				continue;
			}
			friendInfoList_.Add( userInfo );
			// Passes the entry's position in `friendInfoList_`, not the loop index. For example,
			// if the player's own entry at i=0 is skipped, the friend at i=1 is stored and fetched
			// as index 0.
			StartCoroutine("RequestFriendPhoto",friendInfoList_.Count-1 );
		}

		requestFriendInfoCallback_( friendInfoList_ );
	}
	
	private void InvitableFriendInfoCallback( FBResult result ) {
		if ( result.Error != null ) {
			return;
		}
		
		if ( invitableFriendInfoList_ == null ) {
			invitableFriendInfoList_ = new List<FacebookInvitableInfo>();
		} else {
			invitableFriendInfoList_.Clear();
		}

		if ( result.Text.IndexOf("\"data\":[]") != -1 ) {
			requestInvitableFriendInfoCallback_( null );
			return;
		}

		Dictionary<string, JsonData> resultDic = JsonMapper.ToObject<Dictionary<string, JsonData>>(result.Text);
		JsonData dataList = resultDic["data"];
		
		for ( int i=0; i<dataList.Count; i++ ) {
			FacebookInvitableInfo userInfo = new FacebookInvitableInfo();
			// The position within the response's data array.
			userInfo.index_ = i;
			userInfo.idToken_ = (string)dataList[i]["id"];
			userInfo.userName_ = (string)dataList[i]["name"];
			// Reads the nested picture.data.url value. `photo_` stays null here.
			userInfo.photoUrl_ = (string)dataList[i]["picture"]["data"]["url"];
			
			invitableFriendInfoList_.Add( userInfo );
		}
		
		requestInvitableFriendInfoCallback_( invitableFriendInfoList_ );
	}
	
	private void InviteCallback( FBResult result ) {
		if ( result.Error != null ) {
			return;
		}

		Dictionary<string, JsonData> resultDic = JsonMapper.ToObject<Dictionary<string, JsonData>>(result.Text);
		// A cancelled dialog answers with no "to": nobody was invited, so nothing is reported.
		if ( !resultDic.ContainsKey("to") ) {
			return;
		}
		JsonData dataList = resultDic["to"];
		// Reports the first invited id, or an empty string when that slot is null.
		if ( dataList[0] != null ) {
			requestInviteCallback_( (string)dataList[0] );
		} else {
			requestInviteCallback_( string.Empty );
		}
	}

	private void ScreenshotPostCallback( FBResult result ) {
		if ( result.Error == null ) {
			postScreenCallback_( true );
		} else {
			postScreenCallback_( false );
		}
	}

	private void FeedLinkCallback( FBResult result ) {
		if ( result.Error == null ) {
			feedLinkScreenCallback_( true );
		} else {
			feedLinkScreenCallback_( false );
		}
	}

	private IEnumerator RequestMyPhoto() {
		
		// The lambda stores the texture whenever the reply arrives. The single yield makes the
		// coroutine only a launcher for the request.
		FB.API( "/me/picture", HttpMethod.GET, (FBResult result ) => { myFacebookInfo_.photo_ = result.Texture; }  );
		yield return 0;
		
	}
	
	private IEnumerator RequestFriendPhoto( int friendListId ) {
		
		// The captured index is resolved against `friendInfoList_` when the reply arrives, not
		// when the request is sent.
		FB.API( "/"+friendInfoList_[friendListId].id_+"/picture", HttpMethod.GET, (FBResult result ) => { friendInfoList_[friendListId].photo_ = result.Texture; }  );
		yield return 0;
	}
	
	private IEnumerator DownloadInvitableFriendPhoto( FacebookInvitableInfo info ) {
		WWW download = new WWW( info.photoUrl_ );
		yield return download;
		// A 4x4 placeholder. `LoadImageIntoTexture` replaces its size and contents with the
		// downloaded image.
		info.photo_ = new Texture2D( 4, 4 );
		download.LoadImageIntoTexture( info.photo_ );
		download.Dispose();
	}
	
	private IEnumerator TakeScreenshot( string comment ) {
		// Waits until the frame has finished rendering, so `ReadPixels` captures a complete screen
		// rather than a partly drawn one.
		yield return new WaitForEndOfFrame();
		
		// スクリーンのWidthとHeightでテクスチャ作る
		var width  = Screen.width;
		var height = Screen.height;
		var tex    = new Texture2D( width, height, TextureFormat.RGB24, false );
		// Read screen contents into the texture
		tex.ReadPixels( new Rect( 0, 0, width, height ), 0, 0 );
		// Uploads the read pixels into the texture before it is encoded. The texture is destroyed
		// right after encoding because only the PNG bytes are needed.
		tex.Apply();
		// ピクセルデータ化する
		byte[] screenshot = tex.EncodeToPNG();
		Destroy( tex );
		WWWForm wwwForm = new WWWForm();
		// ピクセルデータを設定
		wwwForm.AddBinaryData( "image", screenshot, "temp.png" );
		wwwForm.AddField( "message", comment );
		// ピクセルデータをFacebookにアップする
		FB.API( "me/photos", HttpMethod.POST, ScreenshotPostCallback, wwwForm );
	}

	public FacebookUserInfo GetMyFacebookInfo() 
	{
		return myFacebookInfo_;
	}

	public List<FacebookUserInfo> GetFriendInfoList() 
	{
		return friendInfoList_;
	}
	
	public List<FacebookInvitableInfo> GetInvitableInfoList() 
	{
		return invitableFriendInfoList_;
	}

	public FacebookUserInfo GetFriendInfoListById( string id )
	{
		// Linear search by id. Returns null when no friend matches.
		for ( int i=0; i<friendInfoList_.Count; i++ ) {
			if ( friendInfoList_[i].id_ == id ) {
				return friendInfoList_[i];
			}
		}
		
		return null;
	}
}
