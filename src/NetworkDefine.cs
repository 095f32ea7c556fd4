/// <summary>
/// 通信定義(Resources/NetworkDefine)
/// </summary>
public class NetworkDefine : FU2ScriptableObject<NetworkDefine>
{
	public string twitterConsumerKey = string.Empty;
	public string twitterConsumerSecret = string.Empty;

	public static NetworkDefine Data { get { return Instance; } }
}
