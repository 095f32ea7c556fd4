using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class DialogManagerTests
{
	public DialogManagerTests(GameFixture game) { game.AtTop(); }

	[Fact]
	public void TheTopDialogClosesFirstAndItsKeyReachesItsCallback()
	{
		var keys = new List<string>();
		Assert.True(DialogManager.Open("Error", null, key => keys.Add("Error:" + key)));
		Assert.True(DialogManager.Open("Error2", null, key => keys.Add("Error2:" + key)));
		Assert.NotNull(GameStart.Find("Error2(Clone)"));

		GameStart.Command("close Retry");
		Assert.Equal(new List<string> { "Error2:Retry" }, keys);
		Assert.True(DialogManager.IsOpen);
		Assert.Null(GameStart.Find("Error2(Clone)"));

		GameStart.Command("close OK");
		Assert.Equal(new List<string> { "Error2:Retry", "Error:OK" }, keys);
		Assert.False(DialogManager.IsOpen);
	}

	[Fact]
	public void ADialogButtonClosesWithItsKeyAndRunsTheRestOfItsEvents()
	{
		var keys = new List<string>();
		DialogManager.Open("GameEnd", null, keys.Add);
		GameStart.Command("send Yes EventExecute");
		Assert.Equal(new List<string> { "Yes" }, keys);
		Assert.True(UnityEngine.Engine.QuitRequested);
	}

	[Fact]
	public void ATopLeftAnchorSitsAtTheTopLeftCornerAndMovesWithItsParent()
	{
		var parent = new GameObject("anchor parent");
		var anchor = new GameObject("anchor");
		anchor.transform.parent = parent.transform;
		anchor.AddComponent<DialogAnchor>().side = UIAnchor.Side.TopLeft;
		GameStart.Command("frames 1");
		Vector3 corner = DialogManager.Instance.mainCamera.ScreenToWorldPoint(new Vector3(0f, Screen.height, 0f));
		Assert.Equal(corner.x, anchor.transform.position.x, 3);
		Assert.Equal(corner.y, anchor.transform.position.y, 3);

		parent.transform.position = new Vector3(0f, -1f, 0f);
		GameStart.Command("frames 1");
		Assert.Equal(corner.y - 1f, anchor.transform.position.y, 3);
		Object.DestroyImmediate(parent);
	}
}
