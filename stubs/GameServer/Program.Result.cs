// Stands in for the game's server: the end of a run (application/endInGame) and the achievement
// missions' clears (mission/updateAchievementMissionList).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

static partial class Program
{
	/// <summary>
	/// Records a run: the coins it earned, its score in this week's ranking, in the event ranking
	/// during the event period and as the best score (each kept when higher), and the achievement
	/// totals it sends: types 1-9 by type, 50 items used, 51 obstacles hit and 52 items collected by
	/// id. The run's distance is its type 1 entry.
	/// </summary>
	static JsonObject EndInGame(User u, JsonElement b, long now)
	{
		int score = Int(b, "score", -1), coins = Int(b, "gmoney", -1), distance = 0;
		var entries = b.TryGetProperty("achievement_list", out var list) && list.ValueKind == JsonValueKind.Array
			? list.EnumerateArray().Select(a => (type: Int(a, "achievement_type", -1), num: Int(a, "num", 0), id: Str(a, "value"))).ToList() : new();
		if (score < 0 || coins < 0 || entries.Any(a => a.type < 1 || a.type > 9 && a.type < 50 || a.type > 52 || a.type >= 50 && string.IsNullOrEmpty(a.id)))
			throw new ApiError(IllegalParameter);
		foreach (var a in entries)
		{
			Dictionary<string, int> byId = a.type switch { 50 => u.itemUse, 51 => u.hurdleHit, 52 => u.itemCollect, _ => null };
			if (byId != null) byId[a.id] = byId.GetValueOrDefault(a.id) + a.num;
			else u.achievements[a.type] = u.achievements.GetValueOrDefault(a.type) + a.num;
			if (a.type == 1) distance = a.num;
		}
		u.gmoney += coins;
		foreach (Rec r in now >= User.eventStart && now < User.eventEnd ? new[] { u.ranks[0], u.ranks[2] } : new[] { u.ranks[0] })
		{
			r.played = true;
			if (score > r.score) { r.score = score; r.distance = distance; }
		}
		u.bestScore = Math.Max(u.bestScore, score);
		u.bestDistance = Math.Max(u.bestDistance, distance);
		return new JsonObject();
	}

	/// <summary>Each mission (or "g"+group) reported cleared is stored; its reward is given the first time only.</summary>
	static JsonObject UpdateAchievementMissionList(User u, JsonElement b, long now)
	{
		if (!b.TryGetProperty("mission_list", out var list) || list.ValueKind != JsonValueKind.Array) throw new ApiError(IllegalParameter);
		foreach (var m in list.EnumerateArray())
		{
			string id = Str(m, "mission_id");
			if (string.IsNullOrEmpty(id)) throw new ApiError(IllegalParameter);
			if (u.achievedMissions.Contains(id)) continue;
			u.achievedMissions.Add(id);
			GiveAll(u, m);
		}
		return new JsonObject();
	}
}
