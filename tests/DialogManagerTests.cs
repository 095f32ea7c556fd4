using System.Collections.Generic;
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
}
