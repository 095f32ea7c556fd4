using System;
using System.IO;
using System.Net.Http;
using System.Text;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class DebugTests
{
	readonly GameFixture game;
	public DebugTests(GameFixture game) { this.game = game; game.AtTop(); }

	[Fact]
	public void TheEntranceShowsTheDeviceAndCleansCacheAndSave()
	{
		string saved = Application.persistentDataPath;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "debug-tests-" + Guid.NewGuid().ToString("N"));
		try
		{
			GameStart.Command("scene Debug");
			string info = GameStart.Find("Panel/Info").GetComponent<UILabel>().text;
			Assert.Contains("Bundle Id: com.example.flygame\n", info);
			Assert.Contains("Device Model: " + SystemInfo.deviceModel + "\n", info);
			Assert.Contains("Storage Path: " + Application.persistentDataPath + "\n", info);
			Assert.Contains("Cache Path: " + Application.temporaryCachePath + "\n", info);

			File.WriteAllText(Path.Combine(FileAccessor.CachePath, "bundle"), "x");
			Directory.CreateDirectory(Path.Combine(FileAccessor.CachePath, "sub"));
			File.WriteAllText(Path.Combine(FileAccessor.StoragePath, "save"), "x");
			PlayerPrefs.SetString("key", "value");
			GameStart.Command("send CacheClean EventExecute");
			Assert.Empty(Directory.GetFileSystemEntries(FileAccessor.CachePath));
			Assert.True(PlayerPrefs.HasKey("key"));
			GameStart.Command("send SaveClean EventExecute");
			Assert.Empty(Directory.GetFileSystemEntries(FileAccessor.StoragePath));
			Assert.False(PlayerPrefs.HasKey("key"));
		}
		finally { Application.persistentDataPath = saved; }
	}

	[Fact]
	public void AResetCallClearsThatPartOfTheUserOnTheServer()
	{
		game.GuestLogin();
		Func<string> todayMission = () => new HttpClient().PostAsync(game.ServerUrl + "/mission/getTodayMission",
			new StringContent("{\"user_id\":" + ServerData.userId + "}", Encoding.UTF8)).Result.Content.ReadAsStringAsync().Result;
		Assert.Contains("\"mission_id\":\"", todayMission());

		GameStart.Command("scene DebugMenu");
		GameStart.Command("send Menu OnInitSelect deleteUserTodayMission");
		GameStart.Command("send Send EventExecute");
		Assert.Equal("{\"ret_code\":0,\"param\":null}", todayMission());
		Assert.True(GameStart.Find("Send").GetComponent<BoxCollider>().enabled);
	}
}
