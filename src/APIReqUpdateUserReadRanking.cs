/// <summary>
/// Request sending a ranking read value, which is 1 unless another value is given.
/// </summary>
public class APIReqUpdateUserReadRanking : APIRequest
{
	public int readed;

	public APIReqUpdateUserReadRanking(int _read = 1)
	{
		this.readed = _read;
	}
}
