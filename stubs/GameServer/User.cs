// Stands in for the game's server: one user's state, kept in memory only (lost on exit).
using System;
using System.Collections.Generic;
using System.Text.Json;

/// <summary>A score record in one ranking period (index = RankingType: Weekly, LastWeekly, Event, LastEvent).</summary>
class Rec { public int score, distance; public bool played; }

class Mail { public int seq, type, value, priority, itemType = 2; public string userName, itemId = ""; }	// the reward: value x item (default a heart)

class User
{
	public int id;
	public string terminalId, name = "", invite = "";
	public int gmoney, vmoney, ap, apMax, apStock, apInterval, sendInterval;
	public long apSince;	// unix time the next heart counts from
	public int friendLevel, friendExp, actionLevel, bestScore, bestDistance, readRanking;
	public Dictionary<string, int> costumes = new();	// costume id -> level
	public string costume;	// the selected one
	public Dictionary<string, int> items = new();	// accessory id -> count
	public List<string> obstacles = new();	// unlocked obstacle ids
	public Dictionary<int, int> achievements = new();	// AchievementType -> total
	public Dictionary<string, int> itemUse = new(), hurdleHit = new(), itemCollect = new();
	public List<string> achievedMissions = new(), invites = new();
	public HashSet<int> readNews = new();
	public int[] tutorial = new int[4];	// one flag per ServerData.TutorialID
	public string missionId = "", missionDate;	// today's mission and when it was set ("yyyy/MM/dd HH:mm:ss", JST)
	public int missionClear;
	public Rec[] ranks = { new(), new(), new(), new() };
	public long week;	// the JST week that ranks[Weekly] belongs to
	public static long eventStart, eventEnd;	// the event period (unix time) from data.json
	public bool eventClosed;	// ranks[Event] has become ranks[LastEvent]
	public Dictionary<int, long> sentAt = new();	// recipient user id -> unix time a heart was last sent
	public List<Mail> mails = new();
	public int nextMailSeq = 1;

	public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	public static DateTime Jst(long t) => DateTimeOffset.FromUnixTimeSeconds(t).UtcDateTime.AddHours(9);
	// Weeks start on Monday 00:00 JST; day 0 (1970-01-01) was a Thursday.
	public static long WeekOf(long t) => ((t + 9 * 3600) / 86400 + 3) / 7;

	public User(int id, string terminalId, JsonElement start, JsonElement firstMail)
	{
		int I(string k) => start.GetProperty(k).GetInt32();
		this.id = id; this.terminalId = terminalId;
		ap = I("ap"); apMax = I("ap_max"); apInterval = I("ap_recover_interval"); sendInterval = I("ap_send_interval");
		gmoney = I("gmoney"); vmoney = I("vmoney"); friendLevel = I("friend_level"); actionLevel = I("action_level");
		costume = start.GetProperty("costume_id").GetString();
		costumes[costume] = I("costume_level");
		apSince = Now; week = WeekOf(Now);
		mails.Add(new Mail { seq = nextMailSeq++, type = firstMail.GetProperty("mail_type").GetInt32(),
			value = firstMail.GetProperty("mail_value").GetInt32(), priority = firstMail.GetProperty("priority").GetInt32(),
			userName = firstMail.GetProperty("user_name").GetString(), itemType = firstMail.GetProperty("item_type").GetInt32() });
	}

	/// <summary>Brings time-driven state up to now: hearts recovered, weekly ranking rolled over, event ranking closed.</summary>
	public void Sync(long now)
	{
		if (ap >= apMax) apSince = now;
		else
		{
			long n = (now - apSince) / apInterval;
			ap = (int)Math.Min(apMax, ap + n);
			apSince = ap >= apMax ? now : apSince + n * apInterval;
		}
		long w = WeekOf(now);
		if (w != week)
		{
			ranks[1] = w == week + 1 ? ranks[0] : new Rec();
			ranks[0] = new Rec();
			week = w;
			readRanking = 0;
		}
		if (now >= eventEnd && !eventClosed)
		{
			ranks[3] = ranks[2];
			ranks[2] = new Rec();
			eventClosed = true;
		}
	}

	/// <summary>Seconds until the next heart comes back; 0 when full.</summary>
	public int ApRecoverSec(long now) => ap < apMax ? (int)(apInterval - (now - apSince)) : 0;

	/// <summary>Gives one reward; types as the game sends them: 0 item, 1 seal, 2 heart, 3 coin, 4 obstacle.</summary>
	public void Give(int type, string itemId, int num)
	{
		switch (type)
		{
			case 0: items[itemId] = items.GetValueOrDefault(itemId) + num; break;
			case 1: vmoney += num; break;
			case 2: apStock += num; break;
			case 3: gmoney += num; break;
			case 4: if (!obstacles.Contains(itemId)) obstacles.Add(itemId); break;
		}
	}
}
