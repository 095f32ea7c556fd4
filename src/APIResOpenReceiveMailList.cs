/// <summary>
/// Response carrying the item entries returned when mail is opened.
/// </summary>
public class APIResOpenReceiveMailList : APIResponse
{
    public ItemParam[] param;

    public override void SetServerData()
    {
		if( param == null ) return;
		if( param.Length == 0 )	return;
    }

}
