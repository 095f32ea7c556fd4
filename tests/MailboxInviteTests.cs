using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class MailboxInviteTests : System.IDisposable
{
	readonly GameFixture game;
	/// <summary>
	/// Static so the counter survives xUnit's new instance per test; several tests read it to build
	/// friend ids that no earlier test used.
	/// </summary>
	static int users;
	public MailboxInviteTests(GameFixture game) { this.game = game; game.AtTop(); }
	/// <summary>
	/// Runs after every test, so no social session carries into the next one.
	/// </summary>
	public void Dispose() { FB.Logout(); }

	/// <summary>A Facebook login as a new player (its own server user), with these invitable friend ids.</summary>
	string LoginAs(string id = null, params string[] invitable)
	{
		// Prefix increment: the first default id is "mail-user-1", the next "mail-user-2".
		id = id ?? "mail-user-" + ++users;
		string account = Path.GetTempFileName();
		File.WriteAllText(account, "{\"id\":\"" + id + "\",\"name\":\"" + id + "\",\"invitable_friends\":["
			+ string.Join(",", invitable.Select(f => "{\"id\":\"" + f + "\",\"name\":\"" + f + "\"}")) + "]}");
		// The account file is read during the login command only; clearing it afterwards keeps
		// later logins from reusing this account unless they set their own.
		FB.AccountFile = account;
		FB.Logout();
		game.FreshTop();
		GameStart.Command("send Top OnSocialLogin");
		FB.AccountFile = null;
		return id;
	}

	string Server(string path)
	{
		// The body is {"user_id":N} with the current user's id, so the endpoint answers for
		// whoever is logged in now.
		var body = new StringContent("{\"user_id\":" + ServerData.userId + "}");
		// Blocks on .Result, so the returned text is the full response body once the call has
		// finished.
		return new HttpClient().PostAsync(game.ServerUrl + "/" + path, body).Result.Content.ReadAsStringAsync().Result;
	}

	/// <summary>
	/// Cast&lt;Transform&gt; enumerates only the grid's direct children, and hidden rows are not
	/// counted.
	/// </summary>
	static int Rows(string grid) { return GameStart.Find(grid).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf); }

	[Fact]
	public void TheMailboxListsTheServersMailAndReceivesOneOrAll()
	{
		LoginAs();
		int seal = ServerData.seal;
		GameStart.Command("scene Message");
		// A new player's mailbox holds the server's welcome mail at row 0.
		Assert.Equal("運営からのプレゼントです", GameStart.Find("Grid/0/message").GetComponent<UILabel>().text);
		GameStart.Command("send Grid/0 ReceiveMessage");
		Assert.Equal(seal + 5, ServerData.seal);
		// The received row is removed and the empty-box placeholder shows, while the server list
		// is empty too.
		Assert.Null(GameStart.Find("Grid/0"));
		Assert.NotNull(GameStart.Find("Message/None"));
		Assert.NotNull(GameStart.Find("ItemGet(Clone)"));
		Assert.Contains("\"param\":[]", Server("message/getReceiveMailList"));

		// A second new player starts with the same seal count as the first, so the same seal + 5
		// baseline holds after Receive All.
		LoginAs();
		GameStart.Command("scene Message");
		GameStart.Command("send Message RecieveAll");
		Assert.Equal(seal + 5, ServerData.seal);
		Assert.NotNull(GameStart.Find("ReceiveAll(Clone)"));
		Assert.NotNull(GameStart.Find("Message/None"));
		Assert.Contains("\"param\":[]", Server("message/getReceiveMailList"));
	}

	[Fact]
	public void AMailsRewardKindDecidesWhatIsAddedAndWhichDialogShows()
	{
		LoginAs();
		GameStart.Command("scene Message");
		int coin = ServerData.coin, heart = ServerData.stockHeart, presented = ServerData.presentedTotal;
		// One list mixing four reward kinds; each must land in its own ServerData store.
		var res = new APIResOpenReceiveMailList { param = new[] {
			new ItemParam { item_type = (int)ItemType.Coin, item_num = 10 },
			new ItemParam { item_type = (int)ItemType.Accessory, item_id = "Accessory001", item_num = 2 },
			new ItemParam { item_type = (int)ItemType.Heart, item_num = 1 },
			new ItemParam { item_type = (int)ItemType.Use, item_num = 9 } } };
		Assert.Equal(RewardType.Item, MenuMessage.Instance.AddMessageReward(res));	// the last kind that is not a heart
		Assert.Equal(coin + 10, ServerData.coin);
		Assert.Equal(2, ServerData.accessoryList["Accessory001"]);
		Assert.Equal(heart + 1, ServerData.stockHeart);
		Assert.Equal(presented + 1, ServerData.presentedTotal);

		// A list holding only hearts gives the Heart kind, and receiving with that kind opens the
		// heart dialog.
		res.param = new[] { new ItemParam { item_type = (int)ItemType.Heart, item_num = 3 } };
		Assert.Equal(RewardType.Heart, MenuMessage.Instance.AddMessageReward(res));
		MenuMessage.Instance.ReceiveMessage(RewardType.Heart);
		GameStart.Settle();
		Assert.NotNull(GameStart.Find("HeartGet(Clone)"));
	}

	[Fact]
	public void TheInviteScreenPagesFriendsAndInvitesOneForItsReward()
	{
		// Built from the counter before LoginAs raises it; with users at 3 the friends are
		// "invitee-3-0" to "invitee-3-11".
		string friend = "invitee-" + users + "-";
		LoginAs(null, Enumerable.Range(0, 12).Select(i => friend + i).ToArray());
		GameStart.Command("scene Invite");
		// Twelve friends show as a first page of 10; dragging the scroll bar to its end loads the
		// other 2.
		Assert.Equal(10, Rows("Grid"));
		GameStart.Command("drag ScrollBar 1");
		Assert.Equal(12, Rows("Grid"));

		int coin = ServerData.coin;
		GameStart.Command("send Grid/0 SendInviteMessage");
		// One invite pays 100 coins and raises the invite count; the server's invite list names
		// the invited friend.
		Assert.Equal(coin + 100, ServerData.coin);
		Assert.Equal(1, ServerData.inviteCount);
		Assert.Equal("コイン100枚\n", GameStart.Find("RewardGet(Clone)/Reward").GetComponent<UILabel>().text);
		Assert.Contains(friend + "0", Server("invite/getInviteList"));
	}

	[Fact]
	public void AfterAScrollTheInviteScreenComesBackAtItsFirstPage()
	{
		LoginAs(null, Enumerable.Range(0, 12).Select(i => "again-" + i).ToArray());
		GameStart.Command("scene Invite");
		GameStart.Command("drag ScrollBar 1");
		// Resuming the scrolled screen must drop back to the first page of 10.
		GameStart.Find("Invite").GetComponent<SceneRoot>().Resume();	// the screen resumed as it stands
		Assert.Equal(10, Rows("Grid"));
		GameStart.Command("scene Main");
		// Twenty invites already sent, so the label names the 21st and 30th invites as the next
		// rewards.
		ServerData.inviteCount = 20;
		GameStart.Command("scene Invite");
		Assert.Equal(10, Rows("Grid"));
		Assert.Equal("21人目の招待でコイン100枚、30人目の招待で良い子シール5枚", GameStart.Find("RewardLabel").GetComponent<UILabel>().text);
		GameStart.Command("drag ScrollBar 1");
		Assert.Equal(12, Rows("Grid"));
	}

	[Fact]
	public void AnInviteSentAgainAfterAFailedOnePaysItsRewardOnce()
	{
		LoginAs(null, "retry-" + users);
		GameStart.Command("scene Invite");
		int coin = ServerData.coin;
		// A port from FreePort has no listener once the probe closes, so the invite request fails
		// and an error dialog opens.
		NetworkDefine.Data.serverUrl = "http://127.0.0.1:" + GameFixture.FreePort();
		GameStart.Command("send Grid/0 SendInviteMessage");
		game.CloseAll();	// the error dialog closed and its retry given up
		NetworkDefine.Data.serverUrl = game.ServerUrl;
		GameStart.Command("send Grid/0 SendInviteMessage");
		// Only one 100-coin payment: the failed send paid nothing, and its cancelled retry paid
		// nothing.
		Assert.Equal(coin + 100, ServerData.coin);
	}

	[Fact]
	public void ACancelledInviteDialogReportsNoInvite()
	{
		string reported = null;
		FacebookMng.Instance.requestInviteCallback_ = id => reported = id;
		// The dialog's answer when the player cancels: no "to" list.
		typeof(FacebookMng).GetMethod("InviteCallback", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(FacebookMng.Instance, new object[] { new FBResult("{\"cancelled\":true}") });
		Assert.Null(reported);
		// The callback is cleared so the shared FacebookMng calls nothing from this test later.
		FacebookMng.Instance.requestInviteCallback_ = null;
	}

	[Fact]
	public void EveryTenthInviteAddsTheTablesRewardInTurn()
	{
		LoginAs(null, "t-a" + users, "t-b" + users, "t-c" + users);
		GameStart.Command("scene Invite");
		int coin = ServerData.coin, seal = ServerData.seal;
		// TryGetValue because a new player may hold no Accessory001 yet.
		int items = ServerData.accessoryList.TryGetValue("Accessory001", out int n) ? n : 0;
		// Each pair presets the invite count before inviting one row, making these the 5th, 20th
		// and 30th invites; "close OK" dismisses each reward dialog.
		foreach (var (count, row) in new[] { (4, 0), (19, 1), (29, 2) })
		{
			ServerData.inviteCount = count;
			GameStart.Command("send Grid/" + row + " SendInviteMessage");
			GameStart.Command("close OK");
		}
		Assert.Equal(coin + 300, ServerData.coin);	// every invite
		Assert.Equal(items + 1, ServerData.accessoryList["Accessory001"]);	// the 20th: the table's last
		Assert.Equal(seal + 5, ServerData.seal);	// the 30th: the table from its start again
	}

	[Fact]
	public void AnInvitedPlayerClaimsTheInvitePresentOnce()
	{
		// Invited by the next player before this id ever logs in, which is how the server links
		// the two.
		string invitee = "first-start-" + users;	// invited before the first start, as invitable friends are
		LoginAs(null, invitee);
		GameStart.Command("scene Invite");
		GameStart.Command("send Grid/0 SendInviteMessage");
		LoginAs(invitee);
		Assert.True(ServerData.playedInvitedFriend);
		// Reset by hand because the server sends no play count for a first start, and the value
		// left by an earlier test would hide the present.
		ServerData.playCount = 0;	// a first start has no plays; the server sends no count to replace the last test's

		int coin = ServerData.coin, seal = ServerData.seal;
		GameStart.Command("scene Main");
		GameStart.Command("close Close");	// the how-to, then the present
		Assert.Equal("500枚", GameStart.Find("InvitePresent(Clone)/Grid/0/displayName").GetComponent<UILabel>().text);
		// The present lists two rewards: 500 coins and 3 seals, both paid on OK.
		Assert.Equal(2, Rows("InvitePresent(Clone)/Grid"));
		GameStart.Command("close OK");
		Assert.Equal(coin + 500, ServerData.coin);
		Assert.Equal(seal + 3, ServerData.seal);
		// The present's claim is reported through the tutorial flags, whose first entry is set to
		// 1.
		Assert.StartsWith("{\"ret_code\":0,\"param\":[1,", Server("tutorial/getTutorialFlagList"));
		Assert.NotNull(GameStart.Find("Notice(Clone)"));	// the queue goes on

		// Logging in again must neither show the present nor pay it a second time.
		LoginAs(invitee);
		GameStart.Command("scene Main");
		Assert.Null(GameStart.Find("InvitePresent(Clone)"));
		Assert.Equal(coin + 500, ServerData.coin);
	}

	[Fact]
	public void ANoticeOpensInTheWebViewAndIsMarkedRead()
	{
		LoginAs();
		// A new player has exactly one notice.
		Assert.Single(ServerData.noticeList);
		GameStart.Command("scene Main");
		GameStart.Command("close Close");	// the how-to, then the notice
		// The notice's view is the last root carrying a WebViewObject.
		WebViewObject view = Engine.Roots().Select(r => r.GetComponent<WebViewObject>()).Last(v => v != null);
		Assert.True(view.Visible);
		Assert.StartsWith("http://127.0.0.1/notice/1.html?dtnt=", view.Url);

		GameStart.Command("send Toggle OnClick");
		GameStart.Command("close OK");
		Assert.False(view.Visible);
		// Closing the notice must also remove its web view from the scene roots, not only hide it.
		Assert.DoesNotContain(view.gameObject, Engine.Roots());	// the closed notice took its view along
		Assert.Contains("\"param\":[]", Server("event/getUserNewsList"));
	}

	[Fact]
	public void TheNameInputStoresANameAndRefusesEmptyNamesAndNgWords()
	{
		LoginAs();
		string name = ServerData.nickname;
		GameStart.Command("send openNameInput EventExecute");
		// Each refused input opens its own dialog; the second "close OK" dismisses that dialog and
		// returns to the input, with the name unchanged.
		foreach (var (typed, dialog) in new[] { ("", "NameEmpty"), (" 　", "NameEmpty"), ("Fool", "NGWord") })
		{
			GameStart.Find("NameInput(Clone)/input").GetComponent<UIInput>().text = typed;
			GameStart.Command("close OK");
			Assert.NotNull(GameStart.Find(dialog + "(Clone)"));
			GameStart.Command("close OK");
			Assert.Equal(name, ServerData.nickname);
		}

		GameStart.Find("NameInput(Clone)/input").GetComponent<UIInput>().text = "";
		// The field is emptied and the name arrives through the input event, so the stored name
		// must come from that event.
		GameStart.Command("send input OnInput Taro");
		GameStart.Command("close OK");
		Assert.Equal("Taro", ServerData.nickname);
		Assert.False(DialogManager.IsOpen);
		Assert.Contains("\"name\":\"Taro\"", Server("user/getUserGameData"));
	}
}
