/*
 * Marks the game tutorial as done on the server when it is still unchecked and no invited friend
 * has played. After success it notifies the main menu, and failures open an error dialog that can
 * resend.
 */
using UnityEngine;

public class WindowTutorial : FU2Behaviour
{
	protected override void OnResume()
	{
	}

	// ゲームのチュートリアル確認 イベント
	void UpdateTutorialGame()
	{
		// ゲームのチュートリアルまだプレイしてない
		if( !ServerData.checkedTutorial[(int)ServerData.TutorialID.Game] && !ServerData.playedInvitedFriend )
		{
			RequestUpdateTutorialGame();
		}
	}	
	
	// ゲームのチュートリアルフラグ更新 API通信
	void RequestUpdateTutorialGame(string rk = null)
	{
		// パラメーター
		APIReqUpdateTutorialFlag reqParam = new APIReqUpdateTutorialFlag( ServerData.TutorialID.Game , null);
		// API通信
		DWConnection conn = DWRequest.Create( "tutorial/updateTutorialFlag", reqParam );
		conn.OnResponse += OnUpdateTutorialGameFinish;
		// Sent with true, while the costume, level-up and mission windows pass false.
		conn.Send(true);
	}
	
	// ゲームのチュートリアルフラグ更新 API通信 終了
	void OnUpdateTutorialGameFinish( WWW response )
	{
		// レスポンス
		var result = DWResponse.GetResponse<APIResUpdateTutorialFlag>( response );
		if( result.IsError )
		{
			ErrorDialogManager.OpneErrorDialog( result, RequestUpdateTutorialGame );
			return;
		}
		// チュートリアル完了したことを通知する
		MenuMain.Instance.CheckedGameTutorial();
	}
}
