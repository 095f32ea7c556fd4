/*
 * Holds client-side fixed tables edited in the inspector: per-level costs and friend experience,
 * message texts keyed by type, and invite rewards. The two lookups build a dictionary from their
 * arrays on first call and reuse it afterwards, so array changes made after that first call are
 * not seen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[DefineSetting("クライアントで定義するDB", "クライアント側での固定パラメータを定義します。\n一部のパラメータは他のDefineで定義されています。", 0)]
public class ClientDatabaseDefine : FU2ScriptableObject<ClientDatabaseDefine>
{
	[Serializable]
	public class ParameterEveryone
	{
		[DisplayName("購入/強化費用")]
		public int cost = 0;
	}

	[Serializable]
	public class ParameterFriend
	{
		[DisplayName("経験値")]
		public int exp = 0;
	}

	[DisplayNameElement("Lv.%d", true)]
	[BeginGroup("みんなのレベル")]
	[DisplayName("レベル毎の情報")]
	public ParameterEveryone[] paramaterEveryone = new ParameterEveryone[] {};

	[DisplayName("貰える経験値")]
	public int getFriendExp = 0;

	[BeginGroup("仲良し度")]
	[DisplayNameElement("Lv.%d", true)]
	[DisplayName("レベル毎の情報")]
	public ParameterFriend[] parameterFriend = new ParameterFriend[] {};

	[Serializable]
	public class MessageText
	{
		[DrawSeparator(false)]
		[DisplayName("メッセージタイプ")]
		public ServerData.MessageTypes type;
		[DisplayName("メッセージ")]
		public string message;
	}

	[DisplayName("運営アイコン")]
	[BeginGroup("メッセージの定義")]
	public Texture2D messageIcon = null;

	public Dictionary<ServerData.MessageTypes, string> messageText = null;

	[DisplayName("メッセージリスト")]
	public MessageText[] messageTextDefine = new MessageText[] {};

	/// <summary>
	/// On first use, fills messageText from messageTextDefine; two entries with the same type make
	/// Dictionary.Add throw, and a type with no entry makes the indexer throw KeyNotFoundException.
	/// </summary>
	public string GetMessageText(ServerData.MessageTypes _type)
	{
		if (messageText == null)
		{
			messageText = new Dictionary<ServerData.MessageTypes, string>();
			for (int i = 0; i < messageTextDefine.Length; i++)
			{
				messageText.Add(messageTextDefine[i].type, messageTextDefine[i].message);
			}
		}
		return messageText[_type];
	}

	[Serializable]
	public class InviteReward
	{
		[DisplayName("個数")]
		public int quantity = 0;
		[DisplayName("報酬種類")]
		public RewardType rewardType = RewardType.Coin;
		[DisplayName("アイテムID")]
		public string itemId = string.Empty;
	}

	[Serializable]
	public class InviteRewards
	{
		[DisplayName("報酬リスト")]
		public InviteReward[] rewards = new InviteReward[] {};
	}

	[DisplayName("毎回の報酬")]
	[BeginGroup("招待した特典")]
	public InviteRewards rewardUsually = new InviteRewards();

	[DisplayName("10回毎の報酬")]
	[DisplayNameElement("%d×10回目", true)]
	public InviteRewards[] reward10 = new InviteRewards[] {};

	public Dictionary<int, InviteRewards> reward10TimesPer = null;

	/// <summary>
	/// Element i is stored under key (i + 1) * 10, so reward10[0] serves times 10 and reward10[2]
	/// serves times 30; any times that is not a multiple of 10, or lies past the last element,
	/// throws KeyNotFoundException.
	/// </summary>
	public InviteRewards GetInviteReward10(int times)
	{
		if (reward10TimesPer == null)
		{
			reward10TimesPer = new Dictionary<int, InviteRewards>();
			for (int i = 0; i < reward10.Length; i++)
			{
				reward10TimesPer.Add((i + 1) * 10, reward10[i]);
			}
		}
		return reward10TimesPer[times];
	}

	[DisplayName("招待された報酬")]
	[BeginGroup("招待された特典")]
	public InviteReward[] invitedReward = new InviteReward[] {};
}
