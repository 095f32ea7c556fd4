/// <summary>
/// Response whose SetServerData replaces achievedMissionIds with the returned mission ids in order,
/// then asks Mission to pick the active group from them.
/// </summary>
public class APIResGetAchievementMissionList : APIResponse
{
	public Param[] param;
	
	public class Param
	{
		public string mission_id;
	}
	
	public override void SetServerData()
	{
		ServerData.achievedMissionIds.Clear ();

		foreach ( Param info in param )
		{
			ServerData.achievedMissionIds.Add ( info.mission_id );
		}

		//	達成課題決定
		Mission.Instance.UpdateActiveGroupId();
	}
}
