/// <summary>
/// Request marking one tutorial as done: flag is always 1, and the item list is optional.
/// </summary>
public class APIReqUpdateTutorialFlag : APIRequest
{
	public int tutorial_no;

	public int flag;

	public ItemParam[] item_list;

	public APIReqUpdateTutorialFlag(ServerData.TutorialID _tutorial_no, ItemParam[] _item_list = null)
	{
		this.tutorial_no = (int)_tutorial_no;
		this.flag = 1;
		this.item_list = _item_list;
	}
}
