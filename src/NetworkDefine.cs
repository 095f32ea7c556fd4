/// <summary>
/// 通信定義(Resources/NetworkDefine)
/// </summary>
public class NetworkDefine : FU2ScriptableObject<NetworkDefine>
{
	/// <summary>ゲームサーバーのURL</summary>
	public string serverUrl = string.Empty;
	/// <summary>アセットバンドルのURL</summary>
	public string resUrl = string.Empty;
	/// <summary>ダウンロードのタイムアウト(秒、0で無し)</summary>
	public float timeout = 0f;
	/// <summary>
	/// The Twitter consumer credentials are stored on this asset and stay empty until they are set
	/// there.
	/// </summary>
	public string twitterConsumerKey = string.Empty;
	public string twitterConsumerSecret = string.Empty;

	/// <summary>
	/// Data is an alias for Instance, so both names read the same asset.
	/// </summary>
	public static NetworkDefine Data { get { return Instance; } }
}
