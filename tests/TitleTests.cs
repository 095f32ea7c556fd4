/*
 * Drives the title screen through a fixture shared by the "Game" collection, so every test here
 * runs against one game and one local server. Tests start logins with text commands through
 * GameStart.Command, or by sending messages and invoking callbacks directly. They then check the
 * synced values in ServerData and which buttons or dialogs exist in the scene. Facebook tests
 * point the static FB.AccountFile at a temp JSON file and reset it in finally, so later tests do
 * not inherit the account.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class TitleTests
{
	readonly GameFixture game;
	/// <summary>
	/// xUnit builds a new TitleTests for each test, so AtTop runs before every test against the one
	/// shared fixture.
	/// </summary>
	public TitleTests(GameFixture game) { this.game = game; game.AtTop(); }

	[Fact]
	public void GuestLoginSyncsTheUserAndShowsTheNextButton()
	{
		game.GuestLogin();
		Assert.True(ServerData.userId > 0);
		Assert.Equal(1000, ServerData.coin);
		Assert.Equal(5, ServerData.heart);
		Assert.Equal("Costume001.unity3d", ServerData.costumeAssets["1"]);
		Assert.Equal(5, ServerData.itemAssets.Count);
		Assert.Equal("Mission.unity3d", ServerData.missionAsset);
		Assert.Contains(ServerData.todayMissionId, new[] { "T001", "T002" });
		Assert.Single(ServerData.weeklyRanking);
		Assert.NotNull(GameStart.Find("nextButton"));
		// No request is still in flight once the guest login has finished syncing.
		Assert.False(DWConnection.IsConnecting);
	}

	[Fact]
	public async Task FacebookLoginAsksTheRankingForTheFriends()
	{
		// Logging in a second terminal first puts the friend on the server, so the weekly ranking
		// below has two entries instead of the single one a guest login gets.
		await new HttpClient().PostAsync(game.ServerUrl + "/application/login", new StringContent("{\"terminal_id\":\"fb-friend\"}"));
		string account = Path.GetTempFileName();
		File.WriteAllText(account, "{\"id\":\"fb-me\",\"name\":\"Alice\",\"friends\":[{\"id\":\"fb-friend\",\"name\":\"Bob\"}]}");
		FB.AccountFile = account;
		try
		{
			game.FreshTop();
			GameStart.Command("send Top OnSocialLogin");
			Assert.Equal("fb-me", ApplicationCommon.DeviceId);
			Assert.Equal(2, ServerData.weeklyRanking.Count);
			Assert.NotNull(GameStart.Find("nextButton"));
		}
		finally { FB.Logout(); FB.AccountFile = null; }
	}

	[Fact]
	public void AfterAFailedFacebookLoginTheShownButtonSignsIn()
	{
		// The unique path does not exist yet, so the first social login finds no account and
		// fails. Writing the file afterwards lets the second attempt succeed.
		string account = Path.Combine(Path.GetTempPath(), "fb-retry-" + System.Guid.NewGuid().ToString("N"));
		FB.Logout();
		FB.AccountFile = account;
		try
		{
			game.FreshTop();
			GameStart.Command("send Top OnSocialLogin");
			Assert.NotNull(GameStart.Find("loginButton"));
			File.WriteAllText(account, "{\"id\":\"fb-retry\",\"name\":\"Carl\"}");
			GameStart.Command("send Top OnSocialLogin");
			Assert.Equal("fb-retry", ApplicationCommon.DeviceId);
			Assert.NotNull(GameStart.Find("nextButton"));
		}
		finally { FB.Logout(); FB.AccountFile = null; }
	}

	[Fact]
	public void FriendsAskedForBeforeTheOwnInfoAreAllListed()
	{
		string account = Path.GetTempFileName();
		File.WriteAllText(account, "{\"id\":\"fb-early\",\"name\":\"Eve\",\"friends\":[{\"id\":\"fb-early-friend\",\"name\":\"Bob\"}]}");
		FB.AccountFile = account;
		// Logging in before any FacebookMng exists means the friend request below is made before
		// the manager has the player's own info.
		FB.Login("", r => { });
		var facebook = new GameObject().AddComponent<FacebookMng>();
		try
		{
			List<FacebookMng.FacebookUserInfo> friends = null;
			facebook.requestFriendInfoCallback_ = list => friends = list;
			facebook.RequestFriendInfo();
			// Assert.Single checks that there is exactly one friend and returns it.
			Assert.Equal("fb-early-friend", Assert.Single(friends).id_);
		}
		finally { Object.DestroyImmediate(facebook.gameObject); FB.Logout(); FB.AccountFile = null; }
	}

	[Fact]
	public void AFailedOwnInfoRequestShowsTheLoginButtonAgain()
	{
		FB.Logout();
		FB.AccountFile = null;
		game.FreshTop();
		// While the login is in progress, the login button is hidden.
		GameStart.Find("Top").SendMessage("OnSocialLogin");
		Assert.Null(GameStart.Find("loginButton"));
		// The SDK's answer when /me fails on the network: an error and no text.
		typeof(FacebookMng).GetMethod("MyInfoCallback", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(FacebookMng.Instance, new object[] { new FBResult(null, "network error") });
		// The failed answer brings the button back so the player can try again.
		Assert.NotNull(GameStart.Find("loginButton"));
		GameStart.Settle();
	}

	[Fact]
	public void WithTheServerDownTheRetryDialogLogsInOnceItIsBack()
	{
		game.FreshTop();
		// The login against this port fails and shows an error. Closing its OK button leads to the
		// Error2 retry dialog.
		NetworkDefine.Data.serverUrl = "http://127.0.0.1:" + GameFixture.FreePort();
		GameStart.Command("send Top OnGuestLogin");
		GameStart.Command("close OK");
		Assert.NotNull(GameStart.Find("Error2(Clone)"));
		Assert.Null(GameStart.Find("nextButton"));

		// With the real URL restored before Retry, the retried request reaches the server and
		// finishes the login with every dialog closed.
		NetworkDefine.Data.serverUrl = game.ServerUrl;
		GameStart.Command("close Retry");
		Assert.False(DialogManager.IsOpen);
		Assert.NotNull(GameStart.Find("nextButton"));
	}

	[Fact]
	public void TheBackKeyOpensGameEndOnlyWhenNothingElseIsGoingOn()
	{
		// While a request is still in flight, the back key does nothing. Engine.Step runs one
		// frame so that the key press is handled.
		DWRequest.Create("application/getAssetBundleList", new APIReqGetAssetBundleList()).Send();
		Input.Press(KeyCode.Escape);
		Engine.Step();
		Assert.False(DialogManager.IsOpen);
		GameStart.Settle();

		// With nothing pending, back opens the GameEnd dialog.
		GameStart.Command("key Escape");
		Assert.NotNull(GameStart.Find("GameEnd(Clone)"));
		GameStart.Command("key Escape");
		GameStart.Command("close No");
		Assert.False(DialogManager.IsOpen); // a second back opened no second dialog
		// Only the Yes answer asks the engine to quit.
		GameStart.Command("key Escape");
		GameStart.Command("close Yes");
		Assert.True(Engine.QuitRequested);
	}
}
