/*
 * Builds last week's ranking list and scrolls it to the player's row. It also tells the server
 * that the player has read that ranking. OnResume spawns one row per entry of
 * ServerData.lastWeekRanking. UpdateLastRankingFlag sends the read request, and a successful reply
 * sets ServerData.isDisplayLastWeeklyRanking.
 */
using UnityEngine;

public class WindowLastRanking : FU2Behaviour {

	[SerializeField, DisplayName( "先週のランキング用プレバブ" )]
	GameObject prefabLastRanking;
	[SerializeField, DisplayName( "先週のランキング用グリッド" )]
	UIGrid gridLastRanking;
	[SerializeField, DisplayName( "ランキング用パネル" )]
	UIDraggablePanel lastRankingPanel;

	protected override void OnResume()
	{
		// Stays 0 when the player's uid is not in the list, which leaves the panel unscrolled.
		int myrank = 0;

		for(int i=0, ii=ServerData.lastWeekRanking.Count; i<ii; ++i)
		{
			GameObject obj = ObjectManager.Instantiate(prefabLastRanking, gridLastRanking.transform, true);
			obj.GetComponent<PrefabLastRanking>().Init(ServerData.lastWeekRanking[i]);
			obj.name = ServerData.lastWeekRanking[i].rank.ToString();
			if( ServerData.lastWeekRanking[i].uid == ServerData.userId )
			{
				myrank = ServerData.lastWeekRanking[i].rank;
			}
		}

		gridLastRanking.repositionNow = true;

		// Places the player's row four rows below the top. Rank 10 moves 6 cell heights, while
		// ranks 1 to 4 (and 0) stay at the top.
		if( myrank < 4 ) myrank = 0;
		else myrank -= 4;
		lastRankingPanel.MoveRelative(new Vector3(0,myrank*gridLastRanking.cellHeight,0));
	}

	void UpdateLastRankingFlag()
	{
		RequestUpdateUserReadRanking();
	}

	/// <summary>
	/// The string parameter is not read; the method is handed to the error dialog as its retry
	/// action.
	/// </summary>
	void RequestUpdateUserReadRanking(string rk = null)
	{
		APIReqUpdateUserReadRanking param = new APIReqUpdateUserReadRanking(
			1 // 先週
		);
		DWConnection conection = DWRequest.Create("user/updateUserReadRanking", param);
		conection.OnResponse += OnUpdateUserReadRanking;
		conection.Send();
	}
	
	void OnUpdateUserReadRanking(WWW response)
	{
		APIResUpdateUserReadRanking resRanking = DWResponse.GetResponse<APIResUpdateUserReadRanking>(response);
		if (resRanking.IsError)
		{
			// リクエスト処理エラーダイアログを開く
			ErrorDialogManager.OpneErrorDialog(resRanking, RequestUpdateUserReadRanking);
			return;
		}

		ServerData.isDisplayLastWeeklyRanking = true;
	}
}
