/*
 * Checks the boot and the scene history kept by SceneManager. It covers the stack pushed on each
 * change, the <Back>, <Reload> and <Exit> targets, cutting history when a scene already in it is
 * loaded, and loads asked for while a change is running. Each test starts at Top with an empty
 * stack.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SceneFlowTests
{
	readonly GameFixture game;
	public SceneFlowTests(GameFixture game) { this.game = game; game.AtTop(); }

	[Fact]
	public void BootRunsApplicationCommonThenOpeningThenTop()
	{
		Assert.Equal("Top", SceneManager.CurrentSceneName);
		Assert.Equal(ApplicationCommon.UPDATE_INSTALL, ApplicationCommon.UpdateType);
		Assert.False(string.IsNullOrEmpty(ApplicationCommon.DeviceId));
		// The SE volume starts at 0.5 in both SoundPlayer and FreeValue.
		Assert.Equal(0.5f, SoundPlayer.SeVolume);
		Assert.Equal(0.5f, FreeValue.Get<float>("SeVolume"));

		// A second start on the same device finds the version stored: no install.
		new GameObject("second start").AddComponent<ApplicationCommon>();
		// A second ApplicationCommon reads the stored version and reports no update.
		Assert.Equal(ApplicationCommon.UPDATE_NONE, ApplicationCommon.UpdateType);
	}

	[Fact]
	public void BackReturnsThroughHistoryAndExitQuits()
	{
		GameStart.Command("scene Main");
		Assert.Equal("Main", SceneManager.CurrentSceneName);
		Assert.Equal(new List<string> { "Top" }, SceneManager.StackScene);

		GameStart.Command("scene <Back>");
		Assert.Equal("Top", SceneManager.CurrentSceneName);
		// <Back> pops Top from the history and leaves it empty.
		Assert.Empty(SceneManager.StackScene);

		// Without history <Back> stays, since AllBackExit is off.
		GameStart.Command("scene <Back>");
		Assert.Equal("Top", SceneManager.CurrentSceneName);
		Assert.False(Engine.QuitRequested);

		int finished = 0;
		System.Action count = () => finished++;
		// The handler is removed right after the reload so it does not count changes in later
		// tests. One reload gives one finished event.
		SceneManager.SceneChangeFinishedEvent += count;
		GameStart.Command("scene <Reload>");
		SceneManager.SceneChangeFinishedEvent -= count;
		Assert.Equal(1, finished);
		Assert.Equal("Top", SceneManager.CurrentSceneName);

		// Command returns false for <Exit>, and the engine records a quit request.
		Assert.False(GameStart.Command("scene <Exit>"));
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void GoingToASceneInTheHistoryCutsItThere()
	{
		GameStart.Command("scene Main");
		GameStart.Command("scene Openning");
		Assert.Equal(new List<string> { "Top", "Main" }, SceneManager.StackScene);
		// Loading Top, which is in the history, drops it and everything above it within one step.
		// Settle then finishes the change.
		SceneManager.LoadScene("Top", true);
		Engine.Step();
		Assert.Empty(SceneManager.StackScene);
		GameStart.Settle();
	}

	[Fact]
	public void ALoadRequestedWhileLoadingReplacesTheTarget()
	{
		SceneManager.LoadScene("Main", true);
		Engine.Step();
		Assert.True(SceneManager.IsLoading);
		// Both requests come while Main is still loading. The last one, Top, wins, and no root for
		// Main is left.
		SceneManager.LoadScene("Openning", true);
		SceneManager.LoadScene("Top", true);
		GameStart.Settle();
		Assert.Equal("Top", SceneManager.CurrentSceneName);
		Assert.Null(SceneManager.GetRootScene("Main"));
	}

	[Fact]
	public void BackRequestedWhileLoadingGoesBackOnceTheChangeEnds()
	{
		SceneManager.LoadScene("Main", true);
		Engine.Step();
		Assert.True(SceneManager.IsLoading);
		// <Back> made during the load waits until Main is shown, then returns to Top and empties
		// the history.
		SceneManager.LoadScene("<Back>", false);
		GameStart.Settle();
		Assert.False(SceneManager.IsLoading);
		Assert.Equal("Top", SceneManager.CurrentSceneName);
		Assert.Empty(SceneManager.StackScene);
	}
}
