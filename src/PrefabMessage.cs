/*
 * Shows one inbox message row and lets the player claim it. Init picks the text for the message
 * type from the client database. For Friend messages it puts the sender's name in place of "**"
 * and looks up the sender's icon among the cached users by SNS id; other types get the shared
 * message icon. ReceiveMessage posts the stored messageId to the server. On success the reward
 * goes to MenuMessage, the row is hidden and destroyed, and MenuMessage is told the reward type.
 * On error, a dialog can retry the same request.
 */
using UnityEngine;

public class PrefabMessage : FU2Behaviour {
	#region SerializeField
	[DisplayName("メッセージ")]
	[SerializeField]
	private UILabel message = null;

	[DisplayName("アイコン")]
	[SerializeField]
	private UITexture icon = null;
	#endregion
	#region Public
	/// <summary>
	/// Stays -1 until Init runs, and ReceiveMessage sends whatever value it holds.
	/// </summary>
	public int messageId = -1;

	/// <summary>
	/// Fills one inbox row; index is not used here. Hearts from a friend get the sender's name and icon,
	/// every other type shows the shared message icon.
	/// </summary>
	public void Init(int index, ServerData.MessageObject messageObj) {
		this.messageId = messageObj.messageId;
		this.message.text = FU2ScriptableObject<ClientDatabaseDefine>.Instance.GetMessageText(messageObj.messageType);

		if (messageObj.messageType == ServerData.MessageTypes.Friend) {
			this.message.text = this.message.text.Replace("**", messageObj.displayName);

			if (this.icon != null) {
				// Linear scan for the first user whose snsId matches; if none matches, the icon
				// keeps its current texture.
				foreach (var userId in ServerData.userDatas.Keys) {
					if (ServerData.userDatas[userId].snsId == messageObj.snsid) {
						this.icon.mainTexture = ServerData.userDatas[userId].iconImage;
						break;
					}
				}
			}
		} else {
			if (this.icon != null) {
				this.icon.mainTexture = FU2ScriptableObject<ClientDatabaseDefine>.Instance.messageIcon;
			}
		}
	}

	public void ReceiveMessage() {
		this.ReqestReceiveMessage();
	}
	#endregion
	#region Private
	/// <summary>
	/// The optional string parameter is ignored; it lets this method be passed to the error dialog
	/// as its retry callback.
	/// </summary>
	private void ReqestReceiveMessage(string rk = null) {
		var req = new APIReqOpenReceiveMailList(this.messageId);
		var conn = DWRequest.Create("message/openReceiveMailList", req);
		conn.OnResponse += OnReceiveMessageFinish;
		conn.Send(true);
	}

	private void OnReceiveMessageFinish(WWW response) {
		var res = DWResponse.GetResponse<APIResOpenReceiveMailList>(response);

		// On error the row is neither hidden nor destroyed, so a retry still has the same
		// messageId.
		if (res.IsError) {
			ErrorDialogManager.OpneErrorDialog(res, this.ReqestReceiveMessage);
			return;
		}

		// The reward is registered before the row goes away, and the returned type is passed on
		// once the row is gone.
		var type = MenuMessage.Instance.AddMessageReward(res);

		this.gameObject.SetActive(false);

		ObjectManager.Destroy(this.gameObject);

		MenuMessage.Instance.ReceiveMessage(type);
	}
	#endregion
}
