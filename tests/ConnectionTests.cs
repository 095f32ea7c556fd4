using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ConnectionTests
{
	readonly GameFixture game;
	public ConnectionTests(GameFixture game) { this.game = game; game.AtTop(); }

	static T Response<T>(WWW www) where T : DWResponse, new()
	{
		while (!www.isDone) System.Threading.Thread.Sleep(1);
		return DWResponse.GetResponse<T>(www);
	}

	[Fact]
	public void InFlightCountIsFalseWhenTheLastHandlerRunsAndCancelAllDropsHandlers()
	{
		var seen = new List<bool>();
		for (int i = 0; i < 2; i++)
		{
			DWConnection c = DWRequest.Create("application/getAssetBundleList", new APIReqGetAssetBundleList());
			c.OnResponse += www => seen.Add(DWConnection.IsConnecting);
			c.Send();
		}
		Assert.True(DWConnection.IsConnecting);
		GameStart.Settle();
		Assert.Equal(new List<bool> { true, false }, seen);

		bool called = false;
		DWConnection cancelled = DWRequest.Create("application/getAssetBundleList", new APIReqGetAssetBundleList());
		cancelled.OnResponse += www => called = true;
		cancelled.Send(true);
		DWConnection.CancelAll();
		Assert.False(DWConnection.IsConnecting);
		GameStart.Settle();
		Assert.False(called);
	}

	[Fact]
	public void ResponsesThatFailAreErrors()
	{
		DWResponse down = Response<DWResponse>(new WWW("http://127.0.0.1:" + GameFixture.FreePort() + "/application/login", new byte[0]));
		Assert.True(down.IsError);
		Assert.Equal(DWResponse.NetworkError, down.ret_code);

		var request = new APIReqGetUserGameData { user_id = 987654 };
		APIResGetUserGameData unknown = Response<APIResGetUserGameData>(new WWW(game.ServerUrl + "/user/getUserGameData", System.Text.Encoding.UTF8.GetBytes(LitJson.JsonMapper.ToJson(request))));
		Assert.True(unknown.IsError);
		Assert.Equal((int)APIResponse.ResponseCode.NotUserId, unknown.ret_code);

		string file = Path.GetTempFileName();
		foreach (string body in new[] { "<html>maintenance</html>", "{}" })
		{
			File.WriteAllText(file, body);
			DWResponse bad = Response<DWResponse>(new WWW(file));
			Assert.True(bad.IsError);
			Assert.Equal(DWResponse.BadResponse, bad.ret_code);
		}
	}

	[Fact]
	public void ErrorDialogIsError2OnTopElseByReturnCode()
	{
		ErrorDialogManager.OpneErrorDialog(new DWResponse { ret_code = 2 });
		Assert.NotNull(GameStart.Find("Error2(Clone)"));
		game.AtTop();

		GameStart.Command("scene Main");
		ErrorDialogManager.OpneErrorDialog(new DWResponse { ret_code = 2 });
		Assert.NotNull(GameStart.Find("Error(Clone)"));
		GameStart.Command("close OK");
		ErrorDialogManager.OpneErrorDialog(new DWResponse { ret_code = 1001 });
		Assert.NotNull(GameStart.Find("Error3(Clone)"));
		GameStart.Command("close OK");
		ErrorDialogManager.OpneErrorDialog(null);
		Assert.NotNull(GameStart.Find("Error3(Clone)"));
	}

	[Fact]
	public void ContentWithNoBundleFileComesFromResources()
	{
		var results = new List<string>();
		AssetBundleManager.Load("Obstacle002.unity3d", 1, (url, finished, progress, error) => results.Add(url + " " + finished + " " + error));
		AssetBundleManager.Load("Missing.unity3d", 1, (url, finished, progress, error) => results.Add(url + " " + finished + " " + error));
		GameStart.Settle();
		Assert.Equal("Obstacle002.unity3d True ", results[0]);
		Assert.Equal("Missing.unity3d True Not found Resources: " + FileAccessor.StreamingAssetsPath + "/Missing.unity3d", results[1]);
		ObstacleAsset obstacle = AssetBundleManager.GetObject<ObstacleAsset>("Obstacle002.unity3d");
		Assert.Equal(ObstacleAsset.ActionType.StraightShoot, obstacle.actionType);
		Assert.False(AssetBundleManager.IsLoading);
	}
}
