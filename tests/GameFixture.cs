using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game booted once through the start, as a new user on a fresh device.</summary>
public class GameFixture
{
	public GameFixture()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		PlayerPrefs.SetFloat("SEVolume", 0.5f);
		GameStart.Boot();
	}

	/// <summary>Back at Top with no history and no dialog open.</summary>
	public void AtTop()
	{
		Engine.QuitRequested = false;
		while (DialogManager.IsOpen) { DialogManager.Close(); GameStart.Settle(); }
		SceneManager.ClearHistory();
		if (SceneManager.CurrentSceneName != "Top") { SceneManager.LoadScene("Top", false); GameStart.Settle(); }
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture> { }
