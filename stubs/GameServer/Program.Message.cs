// Stands in for the game's server: the mailbox, notices read and the name change.
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

static partial class Program
{
	const int NgWord = 11010;

	static JsonObject GetReceiveMailList(User u, JsonElement b, long now)
	{
		int type = Int(b, "mail_type", -1);
		return Param(List(u.mails.Where(m => type < 0 || m.type == type), m => new JsonObject { ["mail_seq"] = m.seq,
			["mail_type"] = m.type, ["mail_value"] = m.value, ["user_name"] = m.userName, ["priority"] = m.priority }));
	}

	/// <summary>Each named mail gives its reward and leaves the list; one no longer there is skipped.</summary>
	static JsonObject OpenReceiveMailList(User u, JsonElement b, long now)
	{
		if (!b.TryGetProperty("mail_list", out var list) || list.ValueKind != JsonValueKind.Array) throw new ApiError(IllegalParameter);
		var got = new JsonArray();
		foreach (var e in list.EnumerateArray())
		{
			var m = u.mails.FirstOrDefault(x => x.seq == Int(e, "mail_seq", -1));
			if (m == null) continue;
			u.mails.Remove(m);
			u.Give(m.itemType, m.itemId, m.value);
			got.Add(new JsonObject { ["item_type"] = m.itemType, ["item_id"] = m.itemId, ["item_num"] = m.value });
		}
		return Param(got);
	}

	static JsonObject UpdateUserNewsList(User u, JsonElement b, long now)
	{
		if (!b.TryGetProperty("news_list", out var list) || list.ValueKind != JsonValueKind.Array) throw new ApiError(IllegalParameter);
		foreach (var e in list.EnumerateArray())
		{
			int id = Int(e, "news_id", -1);
			if (!data.GetProperty("notices").EnumerateArray().Any(n => n.GetProperty("news_id").GetInt32() == id)) throw new ApiError(IllegalParameter);
			if (Int(e, "readed", 0) == 1) u.readNews.Add(id);
		}
		return new JsonObject();
	}

	static JsonObject UpdateUserName(User u, JsonElement b, long now)
	{
		string name = Str(b, "user_name") ?? throw new ApiError(IllegalParameter);
		if (data.GetProperty("ng_words").EnumerateArray().Any(w => name.Contains(w.GetString(), System.StringComparison.OrdinalIgnoreCase)))
			throw new ApiError(NgWord);
		u.name = name;
		return new JsonObject();
	}
}
