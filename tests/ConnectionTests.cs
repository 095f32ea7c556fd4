using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ConnectionTests
{
	readonly GameFixture game;
	public ConnectionTests(GameFixture game) { this.game = game; game.AtTop(); }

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
