using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// サーバーとの接続
/// </summary>
public class DWConnection
{
	/// <summary>通信を待つコルーチンを動かすオブジェクト</summary>
	class Runner : MonoBehaviour
	{
	}

	static List<DWConnection> connecting = new List<DWConnection>();
	static Runner runner;

	public event System.Action<WWW> OnResponse;

	string url;
	string body;
	bool canceled = false;

	public DWConnection(string url, string body)
	{
		this.url = url;
		this.body = body;
	}

	/// <summary>通信中のリクエストがある(最後のレスポンスの処理中はfalse)</summary>
	public static bool IsConnecting
	{
		get { return connecting.Count > 0; }
	}

	/// <summary>通信中のリクエストをすべて取り消す(レスポンスは通知しない)</summary>
	public static void CancelAll()
	{
		foreach (DWConnection connection in connecting)
		{
			connection.canceled = true;
		}
		connecting.Clear();
		SceneLoading.HideMask();
	}

	public void Send()
	{
		Send(false);
	}

	/// <summary>送信する。maskがtrueならレスポンスまで操作をふさぐ</summary>
	public void Send(bool mask)
	{
		if (runner == null)
		{
			runner = new GameObject("DWConnection").AddComponent<Runner>();
			Object.DontDestroyOnLoad(runner.gameObject);
		}
		connecting.Add(this);
		if (mask)
		{
			SceneLoading.ShowMask();
		}
		Debug.Log("request: " + url + " " + body);
		runner.StartCoroutine(Wait(new WWW(url, System.Text.Encoding.UTF8.GetBytes(body)), mask));
	}

	IEnumerator Wait(WWW www, bool mask)
	{
		yield return www;

		if (canceled)
		{
			yield break;
		}
		connecting.Remove(this);
		if (mask)
		{
			SceneLoading.HideMask();
		}
		Debug.Log("response: " + url + " " + (www.error ?? www.text));
		if (OnResponse != null)
		{
			OnResponse(www);
		}
	}
}
