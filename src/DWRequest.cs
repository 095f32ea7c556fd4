using LitJson;

/// <summary>
/// サーバーへのリクエストを作る
/// </summary>
public static class DWRequest
{
	/// <summary>NetworkDefineのサーバーのapiPathへ、paramをJSONにしてPOSTする接続を作る</summary>
	public static DWConnection Create(string apiPath, object param)
	{
		return new DWConnection(NetworkDefine.Data.serverUrl + "/" + apiPath, JsonMapper.ToJson(param));
	}
}
