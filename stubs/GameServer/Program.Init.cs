// Stands in for the game's server: the debug reset paths init/<kind> (DebugMenu), each putting one
// part of the user's state back as a new user has it; the id the path names is the request's
// parameter (achievement_type, hurdle_id, item_id, mission_id or costume_id).
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

static partial class Program
{
	static int NewUser(string key) => data.GetProperty("new_user").GetProperty(key).GetInt32();
	static string Id(JsonElement b, string key) => Str(b, key) ?? throw new ApiError(IllegalParameter);
	static JsonObject Done() => new JsonObject();

	static JsonObject ResetUserActionLevel(User u, JsonElement b, long now) { u.actionLevel = NewUser("action_level"); return Done(); }
	static JsonObject ResetUserFriendLevel(User u, JsonElement b, long now) { u.friendLevel = NewUser("friend_level"); return Done(); }
	static JsonObject ResetUserFriendExp(User u, JsonElement b, long now) { u.friendExp = 0; return Done(); }
	/// <summary>The newest scores: this week's ranking record.</summary>
	static JsonObject ResetUserNewScore(User u, JsonElement b, long now) { u.ranks[0] = new Rec(); return Done(); }
	static JsonObject ResetUserBestScore(User u, JsonElement b, long now) { u.bestScore = u.bestDistance = 0; return Done(); }
	/// <summary>The stand-in keeps no lowest score, so there is nothing to put back.</summary>
	static JsonObject ResetUserWorstScore(User u, JsonElement b, long now) => Done();
	static JsonObject ResetUserAchievement(User u, JsonElement b, long now)
	{
		int type = Int(b, "achievement_type", -1);
		if (type < 0) throw new ApiError(IllegalParameter);
		u.achievements.Remove(type);
		return Done();
	}
	static JsonObject ResetUserHurdleHit(User u, JsonElement b, long now) { u.hurdleHit.Remove(Id(b, "hurdle_id")); return Done(); }
	static JsonObject ResetUserItemUse(User u, JsonElement b, long now) { u.itemUse.Remove(Id(b, "item_id")); return Done(); }
	static JsonObject ResetUserItemCollect(User u, JsonElement b, long now) { u.itemCollect.Remove(Id(b, "item_id")); return Done(); }
	/// <summary>The mission is no longer achieved; if it is today's, it is no longer cleared.</summary>
	static JsonObject ResetUserMission(User u, JsonElement b, long now)
	{
		string id = Id(b, "mission_id");
		u.achievedMissions.Remove(id);
		if (u.missionId == id) u.missionClear = 0;
		return Done();
	}
	static JsonObject DeleteUserTodayMission(User u, JsonElement b, long now)
	{
		u.missionId = "";
		u.missionDate = null;
		u.missionClear = 0;
		return Done();
	}
	/// <summary>An owned costume goes back to its first level.</summary>
	static JsonObject ResetUserCostumeInventory(User u, JsonElement b, long now)
	{
		string id = Id(b, "costume_id");
		if (u.costumes.ContainsKey(id)) u.costumes[id] = NewUser("costume_level");
		return Done();
	}
	/// <summary>The costume is no longer owned; if it was worn, another owned one is.</summary>
	static JsonObject DeleteUserCostumeInventory(User u, JsonElement b, long now)
	{
		string id = Id(b, "costume_id");
		u.costumes.Remove(id);
		if (u.costume == id) u.costume = u.costumes.Keys.FirstOrDefault();
		return Done();
	}
	static JsonObject DeleteUserItemInventory(User u, JsonElement b, long now) { u.items.Remove(Id(b, "item_id")); return Done(); }
}
