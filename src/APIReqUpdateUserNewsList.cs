/// <summary>
/// Request body marking one news item as read: a single entry with the given news id and readed set
/// to 1.
/// </summary>
public class APIReqUpdateUserNewsList : APIRequest
{
    public Param[] news_list;

    public APIReqUpdateUserNewsList(int news_id)
    {
        news_list = new Param[1];
        news_list[0] = new Param();
        news_list[0].news_id = news_id;
        news_list[0].readed = 1;
    }

    public class Param
    {
        public int news_id;
        public int readed;
    }
}
