/*
 * Shows the player's weekly rank beside the entry ranked just below it, and plays a confetti
 * effect. The static myRank must be set before the window resumes.
 */
using UnityEngine;

public class WindowRankingChange : FU2Behaviour<WindowRankingChange>
{
	[SerializeField, DisplayName("自分")]
	PrefabLastRanking myRanking;
	[SerializeField, DisplayName("追いぬかれた人")]
	PrefabLastRanking anotherRanking;
	
	[SerializeField, DisplayName("紙吹雪エフェクト")]
	GameObject kamifubuki;

	private GameObject effect;

	public static ServerData.RankingObject myRank = null;


	protected override void OnResume()
	{
		ServerData.RankingObject anotherRank = null;
		// Looks for rank myRank.rank + 1, so rank 5 pairs with rank 6. When none is found, null
		// goes to Init.
		foreach(ServerData.RankingObject ranking in ServerData.weeklyRanking)
		{
			if(ranking.rank == myRank.rank + 1)
			{
				anotherRank = ranking;
				break;
			}
		}
		myRanking.Init(myRank);
		anotherRanking.Init(anotherRank);
	}

	void StartEffect()
	{
		effect = ObjectManager.Instantiate(kamifubuki, this.gameObject.transform, true);
		effect.SetActive(true);
	}

	void CloseDialog()
	{
		// Needs StartEffect to have run first, since effect is assigned only there.
		effect.SetActive(false);
		ObjectManager.Destroy(effect);
	}
}
