/// <summary>
/// Response whose SetServerData stores today's mission id, clear flag and modified text, or clears
/// all three when param is null.
/// </summary>
public class APIResGetTodayMission : APIResponse
{
    public Param param;

    public override void SetServerData()
    {
		if(param == null)
		{
			ServerData.todayMissionId = null;
			ServerData.isClearTodayMission = false;
			ServerData.todayMissionDate = null;
		}
		else if( string.IsNullOrEmpty ( ServerData.todayMissionDate )
			||	!string.IsNullOrEmpty ( ServerData.todayMissionDate ) 
				&&	param.modified.Substring ( 0, 10 ) != ServerData.todayMissionDate.Substring ( 0, 10 ) )
		{
	        // The stored values change only when no date is stored or the first ten characters of
	        // modified differ from the stored ones. A response sharing those ten characters leaves
	        // the id and clear flag as they were, even if it sends others. A clear of 0 gives
	        // false; any other value gives true.
	        ServerData.todayMissionDate = param.modified;
	        ServerData.todayMissionId = param.mission_id;
	        ServerData.isClearTodayMission = param.clear == 0 ? false : true;
		}
    }

    public class Param
    {
        public string mission_id;
		public int clear;
        public string modified;
    }
}
