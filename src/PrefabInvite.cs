using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row in the friend invite list. Init shows the friend's name and marks the row invited when
/// ServerData.inviteFriendList has the same device id with flagInvited set. It then starts loading
/// the photo. SendInviteMessage gathers the rewards and asks Facebook to send the invite.
/// FBInviteCallback turns away ids already listed and otherwise calls invite/setInviteUser, and on
/// success OnSetInviteUser grants the rewards, raises the count and records the friend. The rewards
/// list and snsId are shared fields, so each step relies on what the one before stored.
/// </summary>
public class PrefabInvite : FU2Behaviour
{
	[SerializeField, DisplayName("名前")]
	private UILabel friendName;

	[SerializeField, DisplayName("アイコン")]
	private GameObject icon;

	[SerializeField, DisplayName("招待ボタン")]
	private GameObject inviteYet;

	[SerializeField, DisplayName("招待済み表示")]
	private GameObject invited;

	[SerializeField, DisplayName("特典獲得ダイアログ")]
	private EventManager rewardGetDialog;

	private string snsId;

	private List<ClientDatabaseDefine.InviteReward> rewards = new List<ClientDatabaseDefine.InviteReward>();

	public void Init(MenuInvite.NoPlayUserData friend)
	{
		this.snsId = friend.deviceId;
		this.friendName.text = friend.displayname;
		bool flagInvited = false;
		int i = 0;
		int count = ServerData.inviteFriendList.Count;
		while (i < count)
		{
			if (ServerData.inviteFriendList[i].deviceId == friend.deviceId)
			{
				flagInvited = ServerData.inviteFriendList[i].flagInvited;
				break;
			}
			i++;
		}
		if (flagInvited)
		{
			this.invited.SetActive(true);
			this.inviteYet.SetActive(false);
		}
		else
		{
			this.invited.SetActive(false);
			this.inviteYet.SetActive(true);
		}
		base.StartCoroutine("DownloadInvitableFriendPhoto", friend.iconUrl);
	}

	public void SendInviteMessage()
	{
		// Counts the invite about to be sent; inviteCount itself is raised only after the server
		// accepts it.
		int inviteNumber = ServerData.inviteCount + 1;
		if (!string.IsNullOrEmpty(this.snsId))
		{
			this.rewards.Clear();
			this.SetRewards(FU2ScriptableObject<ClientDatabaseDefine>.Instance.rewardUsually);
			// Every tenth invite adds a milestone reward that cycles through reward10. With 3
			// entries, invites 10 and 20 pass 10 and 20, invite 30 gives 0 and passes 30 instead,
			// and invite 40 starts again at 10.
			if (inviteNumber % 10 == 0)
			{
				int cycle = inviteNumber % (10 * FU2ScriptableObject<ClientDatabaseDefine>.Instance.reward10.Length);
				if (cycle == 0)
				{
					this.SetRewards(FU2ScriptableObject<ClientDatabaseDefine>.Instance.GetInviteReward10(10 * FU2ScriptableObject<ClientDatabaseDefine>.Instance.reward10.Length));
				}
				else
				{
					this.SetRewards(FU2ScriptableObject<ClientDatabaseDefine>.Instance.GetInviteReward10(cycle));
				}
			}
			// Clearing the callback first means only this row gets the result, not handlers that
			// earlier rows added.
			FacebookMng.Instance.requestInviteCallback_ = null;
			FacebookMng.Instance.requestInviteCallback_ += new Action<string>(this.FBInviteCallback);
			FacebookMng.Instance.InviteFirend(this.snsId);
		}
	}

	private void SetRewards(ClientDatabaseDefine.InviteRewards rw)
	{
		int i = 0;
		int count = rw.rewards.Length;
		while (i < count)
		{
			this.rewards.Add(rw.rewards[i]);
			i++;
		}
	}

	/// <summary>
	/// The string parameter matches Action&lt;string&gt;, so the error dialog can call this again
	/// to retry with the same rewards.
	/// </summary>
	private void ReqestSetInviteUser(string rk = null)
	{
		APIReqSetInviteUser request = new APIReqSetInviteUser(this.snsId, this.rewards);
		DWConnection connection = DWRequest.Create("invite/setInviteUser", request);
		connection.OnResponse += new Action<WWW>(this.OnSetInviteUser);
		connection.Send(true);
	}

	private void OnSetInviteUser(WWW response)
	{
		APIResSetInviteUser result = DWResponse.GetResponse<APIResSetInviteUser>(response);
		// On error nothing is granted or recorded before the retry is offered.
		if (result.IsError)
		{
			ErrorDialogManager.OpneErrorDialog(result, new Action<string>(this.ReqestSetInviteUser));
			return;
		}
		foreach (ClientDatabaseDefine.InviteReward current in this.rewards)
		{
			switch (current.rewardType)
			{
			case RewardType.Coin:
				ServerData.coin += current.quantity;
				break;
			case RewardType.Heart:
				ServerData.AddHeart(current.quantity);
				break;
			case RewardType.Seal:
				ServerData.seal += current.quantity;
				break;
			case RewardType.Item:
				ServerData.AddItem(current.itemId, current.quantity);
				break;
			case RewardType.Obstacle:
				ServerData.unlockObstacleIds.Add(current.itemId);
				break;
			}
		}
		WindowRewardGet.SettingData(this.rewards);
		this.rewardGetDialog.EventExecute();
		// Raised only after the server confirms, so a failed call does not move the milestone
		// cycle on.
		ServerData.inviteCount++;
		this.invited.SetActive(true);
		this.inviteYet.SetActive(false);
		ServerData.InviteFriend inviteFriend = new ServerData.InviteFriend();
		inviteFriend.deviceId = this.snsId;
		inviteFriend.flagInvited = true;
		ServerData.inviteFriendList.Add(inviteFriend);
	}

	public void CheckMission()
	{
		// Both missions are checked before the test, so each is evaluated even when the first
		// succeeds, and the dialog opens once.
		bool firstInvite = FU2Behaviour<MissionManager>.Instance.AchieveMission(MissionType.FirstInvite, new string[0]);
		bool inviteFriendNum = FU2Behaviour<MissionManager>.Instance.AchieveMission(MissionType.InviteFriendNum, new string[0]);
		if (firstInvite || inviteFriendNum)
		{
			FU2Behaviour<MissionManager>.Instance.OpenMissionClearDialog();
		}
	}

	public void FBInviteCallback(string facebookId)
	{
		Debug.Log("FBInviteCallback : " + facebookId);
		// The id from Facebook replaces the one set in Init, and the server request and the
		// recorded entry both use it.
		this.snsId = facebookId;
		bool alreadyInvited = false;
		int i = 0;
		int count = ServerData.inviteFriendList.Count;
		while (i < count)
		{
			if (this.snsId == ServerData.inviteFriendList[i].deviceId)
			{
				alreadyInvited = true;
				break;
			}
			i++;
		}
		// An id already listed shows the repeat-invite dialog and marks the row invited, with no
		// rewards granted again.
		if (alreadyInvited)
		{
			DialogManager.Open("RepetitionInvite", null, null, false);
			this.invited.SetActive(true);
			this.inviteYet.SetActive(false);
			return;
		}
		this.ReqestSetInviteUser(null);
	}

	private IEnumerator DownloadInvitableFriendPhoto(string url)
	{
		WWW www = new WWW(url);
		// Checks once per frame until the download is done; an error ends the loop and leaves the
		// icon unchanged.
		while (www.error == null)
		{
			if (www.isDone)
			{
				this.icon.GetComponent<UITexture>().mainTexture = www.texture;
				break;
			}
			yield return 0;
		}
		yield return 0;
	}
}
