/// <summary>
/// Response to marking news as read, with no fields of its own.
/// </summary>
public class APIResUpdateUserNewsList : APIResponse
{
}
