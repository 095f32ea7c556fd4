/*
 * Shows one mission group button as open or locked, marks open groups that are cleared, and
 * highlights the selected one. Init reads the group's state from Mission and keeps its id as a
 * string. SelectGroup asks WindowMission to list that group's missions, but only for an open
 * group. ReleaseSelect receives the previously and newly selected ids, so every button can switch
 * its own highlight off or on.
 */
using UnityEngine;

public class PrefabMissionGroup : FU2Behaviour {
	#region SerializeField
	[BeginGroup("開放")]
	[DisplayName("開放済み")]
	[SerializeField]
	private GameObject open = null;

	[DisplayName("名前")]
	[SerializeField]
	private UILabel openGroupName = null;

	[DisplayName("クリア表示")]
	[SerializeField]
	private GameObject clear = null;

	[DisplayName("選択中表示")]
	[SerializeField]
	private GameObject selectDisplay = null;

	[BeginGroup("未開放")]
	[DisplayName("未開放")]
	[SerializeField]
	private GameObject close = null;
	#endregion
	#region Private
	/// <summary>
	/// Kept as a string to match the ids compared in ReleaseSelect and passed to SetMissionList;
	/// while null, before Init, int.Parse in SelectGroup throws.
	/// </summary>
	private string groupId = null;
	#endregion
	#region Public
	public void Init(int groupId) {
		// Read for every group but used only for the title of an open group.
		var data = Mission.Instance.GetGroupData(groupId);

		if (Mission.Instance.IsGroupOpend(groupId) == true) {
			this.close.SetActive(false);
			this.open.SetActive(true);
			this.openGroupName.text = data.title;
			this.selectDisplay.SetActive(false);

			if (Mission.Instance.IsGroupCleared(groupId) == true) {
				this.clear.SetActive(true);
			} else {
				this.clear.SetActive(false);
			}
		} else {
			// The locked branch leaves the clear and highlight objects as they were.
			this.open.SetActive(false);
			this.close.SetActive(true);
		}

		this.groupId = groupId.ToString();
	}
	/// <summary>
	/// Groups the select.
	/// </summary>
	public void SelectGroup() {
		// Clicks on a locked group do nothing.
		if (Mission.Instance.IsGroupOpend(int.Parse(this.groupId))) {
			WindowMission.Instance.SetMissionList(this.groupId);
			this.selectDisplay.SetActive(true);
		}
	}

	/// <summary>
	/// Releases the select.
	/// </summary>
	/// <param name="oldSelectGroupId">Old select group identifier.</param>
	/// <param name="newSelectGroupId">New select group identifier.</param>
	public void ReleaseSelect(string oldSelectGroupId, string newSelectGroupId) {
		// Both checks run, so if the old and new ids are both this group, the highlight ends up
		// on.
		if (oldSelectGroupId == this.groupId) {
			this.selectDisplay.SetActive(false);
		}

		if (newSelectGroupId == this.groupId) {
			this.selectDisplay.SetActive(true);
		}
	}
	#endregion
}
