/// <summary>
/// Response whose SetServerData rebuilds noticeList from the returned news, each notice taking the
/// news id and the body as its url.
/// </summary>
public class APIResGetUserNewsList : APIResponse
{
	public Param[] param;

	public class Param
	{
		public int news_id;
		public string title;
        public string body;
	}

	public override void SetServerData()
	{
        ServerData.noticeList.Clear();
        foreach (var item in param)
		{
            ServerData.NoticeInfo info = new ServerData.NoticeInfo();
			info.id = item.news_id;
			info.url = item.body;
            ServerData.noticeList.Add ( info );
		}
	}
}
