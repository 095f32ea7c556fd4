/*
 * Sends a costume tutorial flag update when that tutorial is unchecked and tells the main menu on
 * success; on error the dialog is handed RequestUpdateTutorial to call again.
 */
using UnityEngine;

public class WindowTutorialCostume : FU2Behaviour
{
	protected override void OnResume()
	{
	}

	// コスチュームのチュートリアル確認 イベント
	void UpdateTutorial()
	{
		// コスチュームのチュートリアルまだプレイしてない
		if( !ServerData.checkedTutorial[(int)ServerData.TutorialID.Costume] )
		{
			// Unlike the game tutorial, there is no invited-friend check here.
			RequestUpdateTutorial();
		}
	}	
	
	// チュートリアルフラグ更新 API通信
	void RequestUpdateTutorial(string rk = null)
	{
		// パラメーター
		APIReqUpdateTutorialFlag reqParam = new APIReqUpdateTutorialFlag( ServerData.TutorialID.Costume, null );
		// API通信
		DWConnection conn = DWRequest.Create( "tutorial/updateTutorialFlag", reqParam );
		conn.OnResponse += OnUpdateTutorialFinish;
		// Sent with false, unlike the game tutorial window's true.
		conn.Send(false);
	}
	
	// チュートリアルフラグ更新 API通信 終了
	void OnUpdateTutorialFinish( WWW response )
	{
		// レスポンス
		var result = DWResponse.GetResponse<APIResUpdateTutorialFlag>( response );
		if( result.IsError )
		{
			ErrorDialogManager.OpneErrorDialog( result, RequestUpdateTutorial );
			return;
		}
		// チュートリアル完了したことを通知する
		MenuMain.Instance.CheckedCostumeTutorial();
	}
}
