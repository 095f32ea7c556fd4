/// <summary>
/// Sets each ServerData.checkedTutorial slot to true only when param has a non-zero value at that
/// index; indexes beyond param become false.
/// </summary>
public class APIResGetTutorialFlagList : APIResponse
{
	public int[] param;

	public APIResGetTutorialFlagList()
	{
	}

	public override void SetServerData()
	{
		for (int i = 0; i < ServerData.checkedTutorial.Length; i++)
		{
			ServerData.checkedTutorial[i] = (i < this.param.Length && this.param[i] != 0);
		}
	}
}
