// Stands in for the game's server: invites and the tutorial flags (whose first set carries a reward).
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

static partial class Program
{
	/// <summary>Stores and counts the invite and gives its rewards; the invited user, if known, is marked invited.</summary>
	static JsonObject SetInviteUser(User u, JsonElement b, long now)
	{
		string subject = Str(b, "subject");
		if (string.IsNullOrEmpty(subject) || u.invites.Contains(subject)) throw new ApiError(IllegalParameter);
		u.invites.Add(subject);
		GiveAll(u, b);
		foreach (var x in users.Values.Where(x => x.terminalId == subject)) x.invite = "invite";
		return new JsonObject();
	}

	static JsonObject UpdateTutorialFlag(User u, JsonElement b, long now)
	{
		int no = Int(b, "tutorial_no", -1);
		if (no < 0 || no >= u.tutorial.Length) throw new ApiError(IllegalParameter);
		if (u.tutorial[no] == 0) GiveAll(u, b);
		u.tutorial[no] = Int(b, "flag", 0);
		return new JsonObject();
	}
}
