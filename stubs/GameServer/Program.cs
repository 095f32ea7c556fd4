// Stands in for the game's server: answers the game's API paths over HTTP on 127.0.0.1 from
// in-memory user state and data.json. Usage: GameServer [port]  (default 18080)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

class ApiError : Exception { public int Code; public ApiError(int code) { Code = code; } }

static partial class Program
{
	const int Update = 103, Maintenance = 105, NotTerminalId = 1000, NotUserId = 1001, IllegalParameter = 1002;
	const int HeartNotEnough = 2000, CoinNotEnough = 2001, SealNotEnough = 2002, AccessoryNotEnough = 2003;
	static JsonElement data;
	static readonly Dictionary<int, User> users = new();
	static readonly Dictionary<string, Func<User, JsonElement, long, JsonObject>> routes = new()
	{
		["application/getAssetBundleList"] = (u, b, now) => Param(new JsonArray(data.GetProperty("asset_bundles").EnumerateArray()
			.Select(e => (JsonNode)new JsonObject { ["url"] = e.GetProperty("url").GetString(),
				["version"] = e.GetProperty("version").GetInt32(), ["size"] = e.GetProperty("size").GetInt32() }).ToArray())),
		["user/getUserGameData"] = (u, b, now) => Param(new JsonObject
		{
			["name"] = u.name, ["user_code"] = u.id.ToString("D8"), ["invite"] = u.invite,
			["gmoney"] = u.gmoney, ["ap"] = u.ap, ["ap_max"] = u.apMax, ["ap_stock"] = u.apStock,
			["ap_last_update_sec"] = (int)u.apSince, ["ap_recover_sec"] = u.ApRecoverSec(now),
			["ap_recover_interval"] = u.apInterval, ["ap_send_interval"] = u.sendInterval,
			["friend_level"] = u.friendLevel, ["friend_exp"] = u.friendExp, ["action_level"] = u.actionLevel,
			["best_score"] = u.bestScore, ["best_distance"] = u.bestDistance, ["vmoney"] = u.vmoney,
			["read_ranking"] = u.readRanking, ["mail_num"] = u.mails.Count,
			["costume_inventory"] = List(u.costumes, c => new JsonObject
				{ ["costume_id"] = c.Key, ["costume_level"] = c.Value, ["selected"] = c.Key == u.costume ? 1 : 0 }),
		}),
		["user/getUserAchievementList"] = (u, b, now) => Param(List(u.achievements.Where(a => Int(b, "achievement_type", -1) is var t && (t < 0 || t == a.Key)),
			a => new JsonObject { ["achievement_type"] = a.Key, ["num"] = a.Value })),
		["user/getUserItemUseList"] = (u, b, now) => Param(List(u.itemUse, a => new JsonObject { ["item_id"] = a.Key, ["num"] = a.Value })),
		["user/getUserHurdleHitList"] = (u, b, now) => Param(List(u.hurdleHit, a => new JsonObject { ["hurdle_id"] = a.Key, ["num"] = a.Value })),
		["user/getUserItemCollectList"] = (u, b, now) => Param(List(u.itemCollect, a => new JsonObject { ["item_id"] = a.Key, ["num"] = a.Value })),
		["item/getUserItemList"] = (u, b, now) => Param(List(u.items.Select(i => (0, i.Key, i.Value)).Concat(u.obstacles.Select(o => (4, o, 1)))
			.Where(i => Int(b, "item_type", -1) is var t && (t < 0 || t == i.Item1)),
			i => new JsonObject { ["item_type"] = i.Item1, ["item_id"] = i.Item2, ["item_num"] = i.Item3 })),
		["mission/getTodayMission"] = (u, b, now) => Param(u.missionDate == null || u.missionDate[..10] != User.Jst(now).ToString("yyyy/MM/dd") ? null
			: new JsonObject { ["mission_id"] = u.missionId, ["clear"] = u.missionClear, ["modified"] = u.missionDate }),
		["mission/updateTodayMission"] = UpdateTodayMission,
		["mission/getAchievementMissionList"] = (u, b, now) => Param(List(u.achievedMissions, m => new JsonObject { ["mission_id"] = m })),
		["invite/getInviteList"] = (u, b, now) => Param(List(u.invites, s => new JsonObject { ["subject"] = s })),
		["event/getUserNewsList"] = (u, b, now) => Param(List(data.GetProperty("notices").EnumerateArray()
			.Where(n => !u.readNews.Contains(n.GetProperty("news_id").GetInt32())), n => JsonNode.Parse(n.GetRawText()))),
		["tutorial/getTutorialFlagList"] = (u, b, now) => Param(new JsonArray(u.tutorial.Select(f => (JsonNode)f).ToArray())),
		["ranking/getRanking"] = GetRanking,
		["user/getSendActionPointList"] = GetSendActionPointList,
		["application/startInGame"] = StartInGame,
		["message/sendActionPoint"] = SendActionPoint,
		["user/updateUserReadRanking"] = (u, b, now) => { u.readRanking = Int(b, "readed", 1); return new JsonObject(); },
		["tutorial/updateTutorialFlag"] = UpdateTutorialFlag,
		["init/resetUserActionLevel"] = ResetUserActionLevel,
		["init/resetUserFriendLevel"] = ResetUserFriendLevel,
		["init/resetUserFriendExp"] = ResetUserFriendExp,
		["init/resetUserNewScore"] = ResetUserNewScore,
		["init/resetUserBestScore"] = ResetUserBestScore,
		["init/resetUserWorstScore"] = ResetUserWorstScore,
		["init/resetUserAchievement"] = ResetUserAchievement,
		["init/resetUserHurdleHit"] = ResetUserHurdleHit,
		["init/resetUserItemUse"] = ResetUserItemUse,
		["init/resetUserItemCollect"] = ResetUserItemCollect,
		["init/resetUserMission"] = ResetUserMission,
		["init/deleteUserTodayMission"] = DeleteUserTodayMission,
		["init/resetUserCostumeInventory"] = ResetUserCostumeInventory,
		["init/deleteUserCostumeInventory"] = DeleteUserCostumeInventory,
		["init/deleteUserItemInventory"] = DeleteUserItemInventory,
		["user/updateUserCostume"] = UpdateUserCostume,
		["shop/upgradeUserCostume"] = UpgradeUserCostume,
		["shop/upgradeUserAction"] = UpgradeUserAction,
		["shop/getShopGoodsList"] = GetShopGoodsList,
		["shop/buyActionPoint"] = (u, b, now) => BuyWithSeals(u, b, 2),
		["shop/buyGameMoney"] = (u, b, now) => BuyWithSeals(u, b, 3),
		["shop/buyVirtualMoney"] = BuyVirtualMoney,
		["user/updateUserName"] = UpdateUserName,
		["message/getReceiveMailList"] = GetReceiveMailList,
		["message/openReceiveMailList"] = OpenReceiveMailList,
		["event/updateUserNewsList"] = UpdateUserNewsList,
		["invite/setInviteUser"] = SetInviteUser,
		["application/endInGame"] = EndInGame,
		["mission/updateAchievementMissionList"] = UpdateAchievementMissionList,
	};

	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
		data = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).RootElement;
		User.eventStart = JstTime(data.GetProperty("event").GetProperty("start").GetString());
		User.eventEnd = JstTime(data.GetProperty("event").GetProperty("end").GetString());
		var listener = new HttpListener();
		listener.Prefixes.Add($"http://127.0.0.1:{port}/");
		listener.Start();
		Console.WriteLine($"GameServer (stand-in) listening on http://127.0.0.1:{port}/");
		while (true)
		{
			var ctx = listener.GetContext();
			string path = ctx.Request.Url.AbsolutePath.Trim('/');
			string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
			int uid = -1;
			JsonObject res;
			try { res = Answer(path, body, ref uid); res = new JsonObject { ["ret_code"] = 0 }.Merge(res); }
			catch (ApiError e) { res = new JsonObject { ["ret_code"] = e.Code }; }
			catch (Exception e) { res = new JsonObject { ["ret_code"] = IllegalParameter }; Console.WriteLine(e.Message); }
			Console.WriteLine($"{path} user={uid} ret_code={res["ret_code"]}");
			byte[] bytes = Encoding.UTF8.GetBytes(res.ToJsonString());
			ctx.Response.StatusCode = 200;
			ctx.Response.ContentType = "application/json";
			ctx.Response.OutputStream.Write(bytes);
			ctx.Response.Close();
		}
	}

	static JsonObject Answer(string path, string body, ref int uid)
	{
		JsonElement b;
		try { b = JsonDocument.Parse(body).RootElement; } catch (JsonException) { throw new ApiError(IllegalParameter); }
		if (b.ValueKind != JsonValueKind.Object) throw new ApiError(IllegalParameter);
		uid = Int(b, "user_id", -1);
		long now = User.Now;
		if (path == "application/login")
		{
			// In maintenance no login is taken; an app older than the lowest version taken must update.
			JsonElement login = data.GetProperty("login");
			if (login.GetProperty("maintenance").GetBoolean()) throw new ApiError(Maintenance);
			if (Version.TryParse(Str(b, "app_version"), out Version app) && app < Version.Parse(login.GetProperty("min_app_version").GetString()))
				throw new ApiError(Update);
			string tid = Str(b, "terminal_id");
			if (string.IsNullOrEmpty(tid)) throw new ApiError(NotTerminalId);
			var found = users.Values.FirstOrDefault(x => x.terminalId == tid);
			if (found == null)
			{
				users.Add(users.Count + 1, found = new User(users.Count + 1, tid, data.GetProperty("new_user"), data.GetProperty("first_mail")));
				// A friend invited before the first start is marked invited, as SetInviteUser marks a known one.
				if (users.Values.Any(x => x.invites.Contains(tid))) found.invite = "invite";
			}
			uid = found.id;
			return new JsonObject { ["user_id"] = found.id };
		}
		if (!routes.TryGetValue(path, out var route)) throw new ApiError(IllegalParameter);
		if (!users.TryGetValue(uid, out var u)) throw new ApiError(NotUserId);
		u.Sync(now);
		return route(u, b, now);
	}

	static JsonObject UpdateTodayMission(User u, JsonElement b, long now)
	{
		string id = Str(b, "mission_id") ?? "";
		int status = Int(b, "status", 0);
		string today = User.Jst(now).ToString("yyyy/MM/dd");
		bool paid = u.missionClear == 1 && u.missionId == id && u.missionDate?[..10] == today;
		u.missionId = id;
		u.missionClear = status;
		u.missionDate = User.Jst(now).ToString("yyyy/MM/dd HH:mm:ss");
		// A clear report carries its reward; it is given once per mission and day.
		if (status == 1 && !paid) GiveAll(u, b);
		return new JsonObject();
	}

	static JsonObject GetRanking(User u, JsonElement b, long now)
	{
		int type = Int(b, "ranking_type", -1);
		if (type < 0 || type > 3) throw new ApiError(IllegalParameter);
		var ids = Strings(b, "friend_id_list");
		var ranked = users.Values.Where(x => ids.Contains(x.terminalId)).ToList();
		ranked.ForEach(x => x.Sync(now));
		// The current week lists every named user; an event and the last periods only those who played in them.
		ranked = ranked.Where(x => type == 0 || x.ranks[type].played)
			.OrderByDescending(x => x.ranks[type].score).ThenByDescending(x => x.ranks[type].distance).ThenBy(x => x.id).ToList();
		var rows = new JsonArray();
		int rank = 0;
		for (int i = 0; i < ranked.Count; i++)
		{
			var r = ranked[i].ranks[type];
			if (i == 0 || r.score != ranked[i - 1].ranks[type].score) rank = i + 1;
			rows.Add(new JsonObject { ["rank"] = rank, ["game_user_id"] = ranked[i].id, ["user_name"] = ranked[i].name,
				["score"] = r.score, ["distance"] = r.distance, ["costume_id"] = ranked[i].costume, ["terminal_id"] = ranked[i].terminalId });
		}
		return Param(new JsonObject { ["ranking_type"] = type, ["user_data"] = rows });
	}

	static JsonObject GetSendActionPointList(User u, JsonElement b, long now)
	{
		// The named users (by terminal id); with no list, every user this one has sent a heart to.
		var named = b.TryGetProperty("user_list", out var l) && l.ValueKind == JsonValueKind.Array
			? l.EnumerateArray().Select(e => Str(e, "terminal_id")).ToList() : null;
		var targets = named != null ? users.Values.Where(x => named.Contains(x.terminalId)) : u.sentAt.Keys.Select(k => users[k]);
		return Param(List(targets, x => new JsonObject { ["terminal_id"] = x.terminalId, ["game_user_id"] = x.id, ["costume_id"] = x.costume,
			["wait_sec"] = u.sentAt.TryGetValue(x.id, out long t) ? (int)Math.Max(0, u.sendInterval - (now - t)) : 0 }));
	}

	/// <summary>Gives every reward of the request's item_list.</summary>
	static void GiveAll(User u, JsonElement b)
	{
		if (b.TryGetProperty("item_list", out var list) && list.ValueKind == JsonValueKind.Array)
			foreach (var i in list.EnumerateArray()) u.Give(Int(i, "item_type", -1), Str(i, "item_id"), Int(i, "item_num", 0));
	}

	static long JstTime(string t) => new DateTimeOffset(DateTime.ParseExact(t, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), TimeSpan.FromHours(9)).ToUnixTimeSeconds();
	static JsonObject Param(JsonNode p) => new() { ["param"] = p };
	static JsonArray List<T>(IEnumerable<T> src, Func<T, JsonNode> f) => new(src.Select(f).ToArray());
	static JsonObject Merge(this JsonObject to, JsonObject from)
	{
		foreach (var kv in from.ToList()) { from.Remove(kv.Key); to[kv.Key] = kv.Value; }
		return to;
	}
	static string Str(JsonElement o, string k) => o.ValueKind == JsonValueKind.Object && o.TryGetProperty(k, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
	static int Int(JsonElement o, string k, int def) => o.ValueKind == JsonValueKind.Object && o.TryGetProperty(k, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : def;
	static HashSet<string> Strings(JsonElement o, string k) => o.TryGetProperty(k, out var v) && v.ValueKind == JsonValueKind.Array
		? v.EnumerateArray().Where(e => e.ValueKind == JsonValueKind.String).Select(e => e.GetString()).ToHashSet() : new HashSet<string>();
}
