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
		CloseAll();
		SceneManager.ClearHistory();
		if (SceneManager.CurrentSceneName != "Top") { SceneManager.LoadScene("Top", false); GameStart.Settle(); }
	}

	/// <summary>Closes every dialog; a retry that a closed error dialog starts is cancelled.</summary>
	public void CloseAll()
	{
		for (int i = 0; i < 20 && DialogManager.IsOpen; i++)
		{
			DialogManager.Close("Close");
			DWConnection.CancelAll();
			GameStart.Settle();
		}
	}

	/// <summary>A new title screen, as after leaving Top and coming back.</summary>
	public void FreshTop()
	{
		AtTop();
		GameStart.Command("scene Main");
		AtTop();
	}

	/// <summary>The Facebook login of the account given, with its friends' ids.</summary>
	public void SocialLogin(string id, params string[] friends)
	{
		string account = Path.GetTempFileName();
		File.WriteAllText(account, "{\"id\":\"" + id + "\",\"name\":\"" + id + "\",\"friends\":["
			+ string.Join(",", Array.ConvertAll(friends, f => "{\"id\":\"" + f + "\",\"name\":\"" + f + "\"}")) + "]}");
		FB.Logout();
		FB.AccountFile = account;
		FreshTop();
		GameStart.Command("send Top OnSocialLogin");
	}

	/// <summary>A field of a user's state in the server stand-in, read or written by a test.</summary>
	public object ServerUser(int id, string field, object value = null)
	{
		Type program = Assembly.Load("GameServer").GetType("Program");
		var users = (System.Collections.IDictionary)program.GetField("users", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		object user = users[id];
		FieldInfo f = user.GetType().GetField(field);
		if (value != null) f.SetValue(user, value);
		return f.GetValue(user);
	}

	/// <summary>The guest login, as the player taps it and accepts the warning.</summary>
	public void GuestLogin()
	{
		FB.Logout();
		FB.AccountFile = null;
		FreshTop();
		GameStart.Command("send Top OnGuestLogin");
		GameStart.Command("close OK");
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture> { }
