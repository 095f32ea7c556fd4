/*
 * Fills an invite screen from the invitable-friend list, ten entries per page, and fills in a
 * reward label from its own text. OnResume resets to page zero, copies the first page into
 * noPlayUser and writes the reward text. It then either shows the no-friend panel or clears the
 * grid and builds one PrefabInvite row per entry. OnScrollFinish runs when InviteListScrollBar
 * reaches the end of its bar. It appends the next page to noPlayUser and the grid, then reports
 * through scrollFinishActionComplete whether the list has run out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// 招待型
/// </summary>
public class MenuInvite : FU2Behaviour
{
    /// <summary>
    /// シーン間のデータ渡しに使用
    /// </summary>
    public class NoPlayUserData
    {
        public string displayname;
        public string iconUrl;
        public string deviceId;
    };
	
	/// <summary>
    /// 報酬説明
    /// </summary>
    [SerializeField]
    [DisplayName("報酬説明")]
    private UILabel rewardLabel;
	
	/// <summary>
    /// 招待用プレバブ
    /// </summary>
    [SerializeField]
    [DisplayName("招待用プレバブ")]
    private GameObject prefabInvite;

    /// <summary>
    /// 招待用グリッド
    /// </summary>
    [SerializeField]
    [DisplayName("招待用グリッド")] 
    private UIGrid gridInvite;
	/// <summary>
    /// 友だちがいる場合
    /// </summary>
    [SerializeField]
    [BeginGroup("友だち表示切り替え")]
    [DisplayName("友だちがいる")] 
    private GameObject someFriends;

    /// <summary>
    /// 友だちがいない場合
    /// </summary>
    [SerializeField]
    [DisplayName("友だちがいない")] 
    private GameObject noFriend;
	
	/// <summary>
    /// フレンドの招待データ
    /// </summary>
	private List<NoPlayUserData> noPlayUser = new List<NoPlayUserData>();
	/// <summary>
	/// Zero-based page index; page p covers list positions p*10 to p*10+9.
	/// </summary>
	private int scrollPage = 0;
	/// <summary>
	/// Called at the end of OnScrollFinish, with true once no page remains; InviteListScrollBar
	/// subscribes in Start.
	/// </summary>
	public Action<bool> scrollFinishActionComplete;
	/// <summary>
    /// 画面に入った瞬間処理
    /// </summary>
    protected override void OnResume()
    {
        // Rebuilds from the first page, up to ten entries; a scroll adds the pages after it.
        scrollPage = 0;
        noPlayUser.Clear();
        for (int i = 0; i < 10; ++i)
        {
            // A null list leaves noPlayUser empty, which later shows the no-friend panel.
            if(FacebookMng.Instance.GetInvitableInfoList() == null){
				break;
			}
			if(scrollPage*10+i >= FacebookMng.Instance.GetInvitableInfoList().Count){
				break;
			}
            NoPlayUserData addNoPlayUser = new NoPlayUserData();
            addNoPlayUser.displayname = FacebookMng.Instance.GetInvitableInfoList()[scrollPage*10+i].userName_;
            addNoPlayUser.deviceId = FacebookMng.Instance.GetInvitableInfoList()[scrollPage*10+i].idToken_;
            addNoPlayUser.iconUrl = FacebookMng.Instance.GetInvitableInfoList()[scrollPage*10+i].photoUrl_;
            noPlayUser.Add(addNoPlayUser);
        }
		// 招待インセンティブ
		if(rewardLabel != null)
		{
			// Slot 0 holds the usual per-invite reward and slot 1 the milestone reward; each
			// slot's items are joined with 、 into one phrase.
			ClientDatabaseDefine.InviteRewards[] rewards = new ClientDatabaseDefine.InviteRewards[2];
			StringBuilder[] rewardsText = new StringBuilder[2];
			rewards[0] = ClientDatabaseDefine.Instance.rewardUsually;
			rewardsText[0] = new StringBuilder();
			// Next multiple of ten strictly above the current count, e.g. 7 invites gives 10, 10
			// gives 20, 0 gives 10. Its reward goes round the table as PrefabInvite's does.
			int inviteAchievementsUserCount = 10 * ((ServerData.inviteCount+10)/10);
			// With three reward10 entries, inviteCount 25 gives a target of 30 and an argument of
			// 20 % 30 + 10 = 30; inviteCount 35 gives 40 and an argument of 30 % 30 + 10 = 10.
			rewards[1] = ClientDatabaseDefine.Instance.GetInviteReward10((inviteAchievementsUserCount - 10) % (10 * ClientDatabaseDefine.Instance.reward10.Length) + 10);
			rewardsText[1] = new StringBuilder();
			for(int i=0 ; i<2 ; ++i)
			{
				for(int k=0, count=rewards[i].rewards.Length; k<count; ++k)
				{
					if( k != 0 ){ rewardsText[i].Append("、"); }
					switch(rewards[i].rewards[k].rewardType)
					{
						case RewardType.Seal: rewardsText[i].Append("良い子シール").Append(rewards[i].rewards[k].quantity).Append("枚");break;
						case RewardType.Coin: rewardsText[i].Append("コイン").Append(rewards[i].rewards[k].quantity).Append("枚");break;
						case RewardType.Heart: rewardsText[i].Append("ハート").Append(rewards[i].rewards[k].quantity).Append("個");break;
						case RewardType.Item: 
						{
							AccessoryAsset accessoryAsset = AssetBundleManager.GetObject<AccessoryAsset>(ServerData.accessoryAssets[rewards[i].rewards[k].itemId]);
							rewardsText[i].Append(accessoryAsset.displayName).Append(rewards[i].rewards[k].quantity).Append("個");
							break;
						}
					}
				}
			}
            // The label's current text is the template: %d1 becomes the next invite number
            // (inviteCount 7 gives 8), %s1 the usual reward, %d2 the milestone count and %s2 its
            // reward.
            string str = rewardLabel.text;
			str = str.Replace("%d1", (ServerData.inviteCount+1).ToString());
			str = str.Replace("%s1", rewardsText[0].ToString());
			str = str.Replace("%d2", inviteAchievementsUserCount.ToString());
			str = str.Replace("%s2", rewardsText[1].ToString());
            rewardLabel.text = str;
		}
		
		if (noPlayUser.Count == 0)
        {
			someFriends.SetActive(false);
            noFriend.SetActive(true);
        }
        else
        {
            // 既存の子供を破壊
            for (int i = 0; i < gridInvite.transform.childCount; i++)
            {
                gridInvite.transform.GetChild(i).gameObject.SetActive(false);
                ObjectManager.Destroy(gridInvite.transform.GetChild(i).gameObject);
            }
			someFriends.SetActive(true);
            noFriend.SetActive(false);
            // 招待情報を取得し、表示
            for (int i = 0; i < 10; ++i)
            {
				if(FacebookMng.Instance.GetInvitableInfoList() == null){
					break;
				}
				if(scrollPage*10+i >= FacebookMng.Instance.GetInvitableInfoList().Count){
					break;
				}
                // Each row takes the noPlayUser entry at its list position and is named by that
                // position.
                GameObject addPrefabInvite = ObjectManager.Instantiate(prefabInvite, gridInvite.transform, true);
                // 情報を登録
                addPrefabInvite.GetComponent<PrefabInvite>().Init(noPlayUser[scrollPage*10+i]);
                addPrefabInvite.name = (scrollPage*10+i).ToString();
            }
            // 余白を揃える
            gridInvite.repositionNow = true;
        }
    }
	public void OnScrollFinish(){
		Debug.Log("OnScrollFinish scrollPage : "+scrollPage);
		Boolean endFlg = false;
		// The page advances before the bounds checks, so each call asks for the page after the
		// last one added.
		scrollPage++;
		if(FacebookMng.Instance.GetInvitableInfoList() == null){
			return;
		}
		// With 20 entries, moving to page 1 adds ten rows and reports no end; the next call
		// reaches page 2, finds 20 >= 20, adds nothing and reports the end. With 23 entries, page
		// 2 adds three rows and stops at i = 3.
		if(scrollPage*10 >= FacebookMng.Instance.GetInvitableInfoList().Count){
			endFlg = true;
		}
		if(!endFlg) {
			for(int i=0;i<10;i++){
				if(FacebookMng.Instance.GetInvitableInfoList() == null){
					break;
				}
				if(scrollPage*10+i >= FacebookMng.Instance.GetInvitableInfoList().Count){
					endFlg = true;
					break;
				}
			
				NoPlayUserData addNoPlayUser = new NoPlayUserData();
				addNoPlayUser.displayname = FacebookMng.Instance.GetInvitableInfoList()[scrollPage*10+i].userName_;
				addNoPlayUser.deviceId = FacebookMng.Instance.GetInvitableInfoList()[scrollPage*10+i].idToken_;
				addNoPlayUser.iconUrl = FacebookMng.Instance.GetInvitableInfoList()[scrollPage*10+i].photoUrl_;
				noPlayUser.Add(addNoPlayUser);
				GameObject addPrefabInvite = ObjectManager.Instantiate(prefabInvite, gridInvite.transform, true);
                // 情報を登録
                addPrefabInvite.GetComponent<PrefabInvite>().Init(noPlayUser[scrollPage*10+i]);
                addPrefabInvite.name = (scrollPage*10+i).ToString();
			}
			// 余白を揃える
            gridInvite.repositionNow = true;
		}
		// True stops the scroll bar from asking for more pages; either value re-enables the bar.
		scrollFinishActionComplete(endFlg);
	}
}
