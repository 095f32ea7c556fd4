/*
 * Updates the level-up tutorial flag on the server when it is unchecked and informs the main menu
 * on success; errors hand RequestUpdateTutorial to the error dialog.
 */
using UnityEngine;

public class WindowTutorialLevelup : FU2Behaviour
{
	protected override void OnResume()
	{
	}
	
	// レベルアップのチュートリアル確認 イベント
	void UpdateTutorial()
	{
		// レベルアップのチュートリアルまだプレイしてない
		if( !ServerData.checkedTutorial[(int)ServerData.TutorialID.Levelup] )
		{
			RequestUpdateTutorial();
		}
	}	
	
	// チュートリアルフラグ更新 API通信
	void RequestUpdateTutorial(string rk = null)
	{
		// パラメーター
		APIReqUpdateTutorialFlag reqParam = new APIReqUpdateTutorialFlag( ServerData.TutorialID.Levelup , null);
		// API通信
		DWConnection conn = DWRequest.Create( "tutorial/updateTutorialFlag", reqParam );
		conn.OnResponse += OnUpdateTutorialFinish;
		// Sent with false, as in the costume and mission windows.
		conn.Send(false);
	}
	
	// フラグ更新 API通信 終了
	void OnUpdateTutorialFinish( WWW response )
	{
		// レスポンス
		var result = DWResponse.GetResponse<APIResUpdateTutorialFlag>( response );
		if( result.IsError )
		{
			// The dialog repeats this window's request.
			ErrorDialogManager.OpneErrorDialog( result, RequestUpdateTutorial );
			return;
		}
		// チュートリアル完了したことを通知する
		MenuMain.Instance.CheckedLevelupTutorial();
	}
}
