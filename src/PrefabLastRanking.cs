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

	public void Init(ServerData.RankingObject obj)
	{
		this.rank.text = obj.rank.ToString() + this.rank.text;
		this.score.text = obj.score.ToString() + this.score.text;
		if (ServerData.userDatas.ContainsKey(obj.uid))
		{
			this.nickname.text = ServerData.userDatas[obj.uid].name;
			this.icon.mainTexture = ServerData.userDatas[obj.uid].iconImage;
		}
		this.myself.SetActive(obj.uid == ServerData.userId);
	}
}
