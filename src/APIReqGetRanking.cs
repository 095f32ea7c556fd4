/// <summary>
/// Request body sending the ranking type as its integer value, plus an optional array of friend
/// ids.
/// </summary>
public class APIReqGetRanking : APIRequest
{
    public int ranking_type;
    public string[] friend_id_list;

    public APIReqGetRanking(RankingType ranking_type, string[] friend_id_list = null)
    {
        this.ranking_type = (int)ranking_type;
        this.friend_id_list = friend_id_list;
    }
}
