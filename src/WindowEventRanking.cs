/*
 * Fills a grid with last week's event ranking rows when the window resumes, then scrolls so the
 * player's row sits near the top.
 */
using UnityEngine;

public class WindowEventRanking : FU2Behaviour {
	[DisplayName("先週のランキング用プレバブ")]
	[SerializeField]
	private GameObject prefabLastRanking;
	[DisplayName("先週のランキング用グリッド")]
	[SerializeField]
	private UIGrid gridLastRanking;
	[DisplayName("ランキング用パネル")]
	[SerializeField]
	private UIDraggablePanel lastRankingPanel;
	
	protected override void OnResume() {
		int	myRank = 0;
		for( int i = 0,icnt = ServerData.lastEventRanking.Count;i < icnt;i++ ) {
			GameObject go = ObjectManager.Instantiate(prefabLastRanking,gridLastRanking.transform,true);
			PrefabLastRanking p = go.GetComponent<PrefabLastRanking>();
			p.Init(ServerData.lastEventRanking[i]);
			go.name	= ServerData.lastEventRanking[i].rank.ToString();
			if( ServerData.lastEventRanking[i].uid == ServerData.userId ) {
				myRank	= ServerData.lastEventRanking[i].rank;
			}
		}
		gridLastRanking.repositionNow = true;
		// If the player isn't listed, myRank stays 0. Rank 10 scrolls down by 6 cell heights, and
		// ranks below 4 don't scroll.
		if( myRank < 4 ) {
				myRank	= 0;
		} else {
			myRank		-= 4;
		}
		lastRankingPanel.MoveRelative(new Vector3(0.0f,myRank * gridLastRanking.cellHeight,0.0f));
	}
}
