/*
 * Fills the mission window: a paged list of mission groups, the missions of the selected group,
 * today's mission and the secret missions. OnResume builds all of these, then selects the active
 * group through SetMissionList. SetMissionList rebuilds the mission grid and passes the change to
 * every group panel. selectedGroupId holds the current choice and makes a repeat call with the
 * same id return early.
 */
using UnityEngine;

public class WindowMission : FU2Behaviour<WindowMission>
{
	[SerializeField, BeginGroup( "課題グループ" ), DisplayName( "ミッショングループ用プレバブ" )]
	GameObject prefabGroup;
	[SerializeField, DisplayName( "ミッショングループ用グリッド" )]
	UIGrid gridGroup;
	[SerializeField, DisplayName( "スクロール管理" )]
	ScrollChanger scrollChangerGroup;

	[SerializeField, BeginGroup( "課題内容" ), DisplayName( "ミッション用プレバブ" )]
	GameObject prefabMission;
	[SerializeField, DisplayName( "ミッション用グリッド" )]
	UIGrid gridMission;

	[SerializeField, BeginGroup( "本日の課題" ), DisplayName( "本日の課題パネル" )]
	GameObject panelToday;

	[SerializeField, BeginGroup( "秘密の課題" ), DisplayName( "秘密の課題用プレバブ" )]
	GameObject prefabSecret;
	[SerializeField, DisplayName( "秘密の課題用グリッド" )]
	UIGrid gridSecret;

	[SerializeField, BeginGroup( "初回起動" ), DisplayName( "表示する" )]
	GameObject firstShowObject;
	[SerializeField, DisplayName( "表示しない" )]
	GameObject firstHideObject;


	/// <summary>
	/// One-shot flag set outside this class. The first resume after it is set shows the
	/// first-launch objects and clears it.
	/// </summary>
	public static bool firstOpen = false;


	string selectedGroupId;


	protected override void OnResume()
	{
		if( firstOpen )
		{
			firstOpen = false;
			firstShowObject.SetActive(true);
			firstHideObject.SetActive(false);
		}
		else
		{
			firstShowObject.SetActive(false);
			firstHideObject.SetActive(true);
		}

		Transform parent = gridGroup.transform;
		for(int i=0, ii=Mission.Instance.groups.Length; i<ii; ++i)
		{
			// Each group panel is initialised with its array index.
			GameObject obj = ObjectManager.Instantiate(prefabGroup, parent, true );
			obj.GetComponent<PrefabMissionGroup>().Init( i );
			obj.name = i.ToString() + " Mission Group";
		}
		gridGroup.repositionNow = true;
		
		SetMissionList( Mission.Instance.GetActiveGroupId4WindowMission().ToString() );
				
		// selectedGroupId holds the id just passed to SetMissionList: it starts null, so the first
		// call never returns early.
		int groupNumber = int.Parse(selectedGroupId);
		// Example: with 3 groups and index 2 active, the scroll opens on page 1.
		if( groupNumber == Mission.Instance.groups.Length-1 )
		{
			// 課題がコンプリートしていれば、2/2ページであってほしいから課題Cのデータをもってきて課題Bのページに出す。
			groupNumber -= 1;
		}
		scrollChangerGroup.CurrentPage = groupNumber;
		
		panelToday.GetComponent<MissionPanel>().SetMission( ServerData.todayMissionId, ServerData.isClearTodayMission, MissionPanel.DisplyaMissionType.Normal );
			
		Transform parentSecret = gridSecret.transform;
		for(int i=0, ii=Mission.Instance.secretMissionIds.Length; i<ii; ++i)
		{
			GameObject obj = ObjectManager.Instantiate( prefabSecret, parentSecret, true );
			obj.GetComponent<MissionPanel>().SetMission( Mission.Instance.secretMissionIds[i], MissionPanel.DisplyaMissionType.Normal );
			obj.name = Mission.Instance.secretMissionIds[i];
		}
		gridSecret.repositionNow = true;
	}

	/// <summary>
	/// ミッションの一覧を設定する
	/// </summary>
	/// <param name="groupId">グループID</param>
	public void SetMissionList( string groupId )
	{
		// 選択された課題グループIDが同じであれば中断
		if( selectedGroupId == groupId )
			return;
		
		Transform parent = gridMission.transform;
		for( int i = 0, ii = parent.childCount; i < ii; ++i )
		{
			// 非表示にして消す
			gridMission.transform.GetChild(i).gameObject.SetActive( false );
			// Removes the previous group's mission panels before the new ones are added.
			ObjectManager.Destroy( parent.GetChild(i).gameObject );
		}
		
		// groupId must parse as an int, or int.Parse throws.
		Mission.GroupData missionGroup = Mission.Instance.GetGroupData( int.Parse( groupId ) );
		for( int i = 0, ii = missionGroup.missionIds.Length; i < ii; ++i )
		{
			GameObject obj = ObjectManager.Instantiate( prefabMission, gridMission.transform, true );
			obj.GetComponent<MissionPanel>().SetMission( missionGroup.missionIds[i], MissionPanel.DisplyaMissionType.Normal );
			obj.name = Mission.Instance.GetNumber( missionGroup.missionIds[i] ).ToString();
		}
		gridMission.repositionNow = true;
		
		parent = gridGroup.transform;
		for( int i = 0, ii = parent.childCount; i < ii; ++i )
		{
			// Each group panel receives the old and the new id. selectedGroupId is overwritten
			// only after this loop, so the old value is still passed here.
			parent.GetChild(i).GetComponent<PrefabMissionGroup>().ReleaseSelect( selectedGroupId, groupId );
		}
		selectedGroupId = groupId;
	}
}
