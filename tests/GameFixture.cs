using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The server stand-in on a free port of this machine, and the game booted once through the start
/// against it, as a new user on a fresh device.
/// </summary>
public class GameFixture
{
	public readonly string ServerUrl;

	public GameFixture()
	{
		int port = FreePort();
		MethodInfo main = Assembly.Load("GameServer").GetType("Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
		new Thread(() => main.Invoke(null, new object[] { new[] { port.ToString() } })) { IsBackground = true }.Start();
		ServerUrl = "http://127.0.0.1:" + port;
		for (int i = 0; i < 100 && !Listening(port); i++) Thread.Sleep(50);

		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		PlayerPrefs.SetFloat("SEVolume", 0.5f);
		GameStart.Boot();
		NetworkDefine.Data.serverUrl = ServerUrl;
	}

	public static int FreePort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	static bool Listening(int port)
	{
		try { using (new TcpClient("127.0.0.1", port)) return true; }
		catch (SocketException) { return false; }
	}

	/// <summary>Back at Top with no history and no dialog open.</summary>
	public void AtTop()
	{
		Engine.QuitRequested = false;
		NetworkDefine.Data.serverUrl = ServerUrl;
		while (DialogManager.IsOpen) { DialogManager.Close(); GameStart.Settle(); }
		SceneManager.ClearHistory();
		if (SceneManager.CurrentSceneName != "Top") { SceneManager.LoadScene("Top", false); GameStart.Settle(); }
	}

	/// <summary>A new title screen, as after leaving Top and coming back.</summary>
	public void FreshTop()
	{
		AtTop();
		GameStart.Command("scene Main");
		AtTop();
	}

	/// <summary>The guest login, as the player taps it and accepts the warning.</summary>
	public void GuestLogin()
	{
		FreshTop();
		GameStart.Command("send Top OnGuestLogin");
		GameStart.Command("close OK");
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture> { }
