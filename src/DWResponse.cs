using UnityEngine;
using LitJson;

/// <summary>
/// サーバーのレスポンス(ret_codeが0なら成功)
/// </summary>
public class DWResponse
{
	/// <summary>通信できなかった</summary>
	public const int NetworkError = -1;
	/// <summary>レスポンスが読めなかった</summary>
	public const int BadResponse = -2;

	public int ret_code = BadResponse;

	public bool IsError
	{
		get { return ret_code != 0; }
	}

	/// <summary>レスポンスをTとして読む。読めない場合はret_codeがエラーのTを返す</summary>
	public static T GetResponse<T>(WWW www) where T : DWResponse, new()
	{
		if (www.error != null)
		{
			Debug.LogWarning("network error: " + www.error);
			return new T { ret_code = NetworkError };
		}
		try
		{
			return JsonMapper.ToObject<T>(www.text) ?? new T();
		}
		catch (System.Exception e)
		{
			Debug.LogWarning("bad response: " + e.Message);
			return new T { ret_code = BadResponse };
		}
	}
}
