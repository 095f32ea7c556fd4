// Stands in for the game's server: the home screen's paths (hearts to friends).
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

static partial class Program
{
	/// <summary>A heart to a friend: the friend gets a mail of the friend type; the sender's friendship is stored.</summary>
	static JsonObject SendActionPoint(User u, JsonElement b, long now)
	{
		if (!users.TryGetValue(Int(b, "recipient", -1), out User to)) throw new ApiError(IllegalParameter);
		if (u.sentAt.TryGetValue(to.id, out long sent) && now - sent < u.sendInterval) throw new ApiError(IllegalParameter);
		u.sentAt[to.id] = now;
		u.friendLevel = Int(b, "friend_level", u.friendLevel);
		u.friendExp = Int(b, "friend_exp", u.friendExp);
		to.mails.Add(new Mail { seq = to.nextMailSeq++, type = 0, value = 1, priority = 0, userName = u.name });
		return new JsonObject();
	}
}
