/*
 * Fills one row of a past ranking from a server entry. Rank and score are put in front of the
 * labels' existing text. Name and icon come from cached user data, and the self marker shows only
 * for the current user.
 */
using UnityEngine;

/// <summary>
/// 先週・前回イベントのランキングの1行
/// </summary>
public class PrefabLastRanking : FU2Behaviour
{
	[DisplayName("順位")]
	[SerializeField]
	private UILabel rank = null;

	[DisplayName("名前")]
	[SerializeField]
	private UILabel nickname = null;

	[DisplayName("スコア")]
	[SerializeField]
	private UILabel score = null;

	[DisplayName("アイコン")]
	[SerializeField]
	private UITexture icon = null;

	[DisplayName("自分自身の表示")]
	[SerializeField]
	private GameObject myself = null;

	public void Init(ServerData.RankingObject entry)
	{
		// The number goes in front of the label's existing text; for example, rank 3 with label
		// text "位" becomes "3位".
		this.rank.text = entry.rank.ToString() + this.rank.text;
		this.score.text = entry.score.ToString() + this.score.text;
		// If the uid is not in userDatas, the name and icon keep whatever the prefab shows.
		if (ServerData.userDatas.ContainsKey(entry.uid))
		{
			this.nickname.text = ServerData.userDatas[entry.uid].name;
			this.icon.mainTexture = ServerData.userDatas[entry.uid].iconImage;
		}
		this.myself.SetActive(entry.uid == ServerData.userId);
	}
}
