/*
 * Debug panel that sends a server reset request chosen from a popup list. OnInitSelect and
 * OnInitParam record the choice and the parameter text. OnInitSend builds the request body and
 * disables the button, and ResponseInitAPI enables it again once a reply arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugMenu : FU2Behaviour
{
	/// <summary>
	/// Member order must match initList's item order, since OnInitSelect casts the item index; each
	/// member's name also forms the request path after init/.
	/// </summary>
	public enum InitType
	{
		resetUserActionLevel,
		resetUserFriendLevel,
		resetUserFriendExp,
		resetUserNewScore,
		resetUserBestScore,
		resetUserWorstScore,
		resetUserAchievement,
		resetUserHurdleHit,
		resetUserItemUse,
		resetUserItemCollect,
		resetUserMission,
		deleteUserTodayMission,
		resetUserCostumeInventory,
		deleteUserCostumeInventory,
		deleteUserItemInventory,
	}

	[SerializeField]
	[DisplayName("init_APIのボタン")]
	private GameObject initButton = null;

	[SerializeField]
	[DisplayName("init_APIのリスト")]
	private UIPopupList initList = null;

	[SerializeField]
	[DisplayName("init_APIのパラメータ")]
	private UIInput initParam = null;

	InitType selectedInitType;
	string selectedInitParam = "0";

	protected override void OnResume()
	{
		initButton.collider.enabled = true;
		initParam.text = "0";
	}

	private void OnInitSelect(string text)
	{
		// An item not in the list gives -1, which casts to a value with no member.
		int index = initList.items.IndexOf(text);
		selectedInitType = (InitType)index;
	}

	private void OnInitParam(string text)
	{
		selectedInitParam = text;
	}

	private void OnInitSend()
	{
		Dictionary<string, object> buff = new Dictionary<string, object>();
		buff.Add("terminal_id", ApplicationCommon.DeviceId);
		buff.Add("terminal_os", SystemInfo.operatingSystem);
		buff.Add("user_id", ServerData.userId);
		// Adds the one extra field each type needs; types with no case send only the three base
		// fields.
		switch (selectedInitType)
		{
			case InitType.resetUserAchievement:
				// int.Parse throws FormatException if the text is not a whole number.
				buff.Add("achievement_type", int.Parse(selectedInitParam));
				break;
			case InitType.resetUserHurdleHit:
				buff.Add("hurdle_id", selectedInitParam);
				break;
			case InitType.resetUserItemUse:
				buff.Add("item_id", selectedInitParam);
				break;
			case InitType.resetUserItemCollect:
				buff.Add("item_id", selectedInitParam);
				break;
			case InitType.resetUserMission:
				buff.Add("mission_id", selectedInitParam);
				break;
			case InitType.resetUserCostumeInventory:
				buff.Add("costume_id", selectedInitParam);
				break;
			case InitType.deleteUserCostumeInventory:
				buff.Add("costume_id", selectedInitParam);
				break;
			case InitType.deleteUserItemInventory:
				buff.Add("item_id", selectedInitParam);
				break;
		}

		// Disabling the collider blocks a second send until ResponseInitAPI enables it again.
		initButton.collider.enabled = false;
		DWConnection api = DWRequest.Create("init/" + selectedInitType.ToString(), buff);
		api.OnResponse += ResponseInitAPI;
		api.Send(false);
	}

	private void ResponseInitAPI(WWW response)
	{
		DWResponse.GetResponse<DWResponse>(response);
		initButton.collider.enabled = true;
	}
}
