/*
 * Opens the leaderboard view through GKManager. It opens the default view when leaderboardId is
 * empty, or a specific ID with the chosen time scope, and it always returns true.
 */
using UnityEngine;

/// <summary>
/// EventObjectによる「リーダーボードを開く」イベント
/// </summary>
[EventObjectSetting("リーダーボードウィンドウを開きます", 200)]
public class EventOpenLeaderboard : EventObject 
{	
	/// <summary>
	/// リーダーボードID
	/// </summary>
	[DisplayName("リーダーボードID")]
	[Tooltip("指定しない場合は先頭のリーダーボードが開かれます。")]
	public string leaderboardId = string.Empty;

	/// <summary>
	/// 時間カテゴリ種別
	/// </summary>
	[DisplayName("時間カテゴリ")]
	public UnityEngine.SocialPlatforms.TimeScope timeScope = UnityEngine.SocialPlatforms.TimeScope.AllTime;

	/// <summary>
	/// 実行
	/// </summary>
	public override bool Execute()
	{		
		// timeScope is used only when an ID is given.
		if( string.IsNullOrEmpty(leaderboardId) )
		{
			// リーダーボード画面を開く
			GKManager.ShowLeaderboard();
		}
		else
		{
			// IDを指定して、リーダーボード画面を開く
			GKManager.ShowLeaderboard( leaderboardId, timeScope );
		}
		return true;
	}
}
