/*
 * Shows one notice from ServerData.noticeList in a web view. If the checkbox is ticked on closing,
 * it reports that notice's id to the server.
 */
using UnityEngine;

public class WindowNotice : FU2Behaviour
{

	private int newsId = -1;

	/// <summary>
	/// 「次回表示のチェックボックス」。
	/// </summary>
	[DisallowNullOrEmpty]
	[SerializeField, DisplayName("次回表示のチェックボックス")]
	ToggleObject toggle;

	/// <summary>
	/// 「WebView」。
	/// </summary>
	[DisallowNullOrEmpty][SerializeField, DisplayName("WebView")]
	WebView webView;

	protected override void OnStart ()
	{
		// 1件ずつお知らせを表示する
		ServerData.NoticeInfo notice = ServerData.noticeList[0];
		// Removing the entry just read means each window consumes one notice; the list must hold
		// at least one entry when OnStart runs.
		ServerData.noticeList.RemoveAt(0);
		
		// ニュースIDを保持
		newsId = notice.id;
	
		webView.Url = notice.url;


		// The page stays hidden until OnOpen shows it.
		webView.Visible = false;
	}

	void OnOpen()
	{
		webView.Visible = true;
	}

	void OnClose()
	{
		webView.Visible = false;

		if (toggle.IsChecked)
		{
			DWConnection con = DWRequest.Create("event/updateUserNewsList", new APIReqUpdateUserNewsList(newsId));
			con.OnResponse += ResponseUpdateUserNewsList;
			con.Send(false);
		}
	}
	private static void ResponseUpdateUserNewsList(WWW response)
	{
		// レスポンス取得
		APIResUpdateUserNewsList resParam = DWResponse.GetResponse<APIResUpdateUserNewsList>(response);
		
		// レスポンスエラー
		if (resParam.IsError)
		{
			DialogManager.Open("Error3");
			return;
		}
	}
	
}
