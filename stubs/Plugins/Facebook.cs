// Stand-in for the Facebook SDK, a sign-in service (not rebuilt). Init answers at once; Login
// signs in the account held in a small JSON file that FB.AccountFile names (the start's
// --facebook option), else answers not logged in, on the next frame; API answers /me, /me/friends,
// /me/invitable_friends and pictures (blank textures) from that account; AppRequest answers with
// the ids it was sent to; Feed answers success; Logout signs out.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST }
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Error;
	public string Text = string.Empty;
	public Texture2D Texture;
	public FBResult(string text, string error = null) { Text = text; Error = error; }
}

public static class FB
{
	/// <summary>The account file: {"id","name","friends":[{"id","name"}],"invitable_friends":[{"id","name"}]}.</summary>
	public static string AccountFile;
	static JsonData account;

	public static bool IsLoggedIn { get { return account != null; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null) { onInitComplete(); }

	public static void Login(string scope, FacebookDelegate callback)
	{
		if (!string.IsNullOrEmpty(AccountFile) && File.Exists(AccountFile)) account = JsonMapper.ToObject(File.ReadAllText(AccountFile));
		Debug.Log(IsLoggedIn ? "Facebook: logged in as " + (string)account["name"] : "Facebook: not logged in");
		Engine.Later(() => callback(IsLoggedIn ? new FBResult("{}") : new FBResult("", "not logged in")));
	}

	public static void Logout() { account = null; }

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, WWWForm form = null)
	{
		if (!IsLoggedIn) { callback(new FBResult("", "not logged in")); return; }
		string path = query.TrimStart('/').Split('?')[0];
		var result = new FBResult("{}");
		if (path == "me")
			result.Text = JsonMapper.ToJson(new Dictionary<string, string> { { "id", (string)account["id"] }, { "first_name", (string)account["name"] } });
		else if (path == "me/friends")
			result.Text = List("friends", f => new Dictionary<string, object> { { "id", (string)f["id"] }, { "name", (string)f["name"] } });
		else if (path == "me/invitable_friends")
			result.Text = List("invitable_friends", f => new Dictionary<string, object>
			{
				{ "id", (string)f["id"] }, { "name", (string)f["name"] },
				{ "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", "" } } } } },
			});
		else if (path.EndsWith("/picture"))
			result.Texture = new Texture2D(50, 50) { name = path };
		callback(result);
	}

	static string List(string key, System.Func<JsonData, Dictionary<string, object>> entry)
	{
		var data = new List<Dictionary<string, object>>();
		if (account.Keys.Contains(key))
			for (int i = 0; i < account[key].Count; i++) data.Add(entry(account[key][i]));
		return JsonMapper.ToJson(new Dictionary<string, object> { { "data", data } });
	}

	public static void AppRequest(string message, string[] to, object filters, string[] excludeIds, int maxRecipients, string data, string title, FacebookDelegate callback)
	{
		Debug.Log("Facebook: request \"" + message + "\" to " + string.Join(",", to));
		callback(new FBResult(JsonMapper.ToJson(new Dictionary<string, object> { { "request", "1" }, { "to", to } })));
	}

	public static void Feed(string link = "", string linkName = "", string linkDescription = "", string picture = "", FacebookDelegate callback = null)
	{
		Debug.Log("Facebook: feed " + linkName + " " + link);
		callback?.Invoke(new FBResult("{\"id\":\"1\"}"));
	}
}
