/*
 * Fills one mission row of the UI from Mission data and ServerData: number, title, body, reward
 * icon and text, background and clear mark. SetMission first hides every icon and background, then
 * shows only those that match the mission, so one panel can be reused for different missions.
 * Secret missions not yet in achievedMissionIds show a row of question marks instead of title and
 * body. Label texts that hold tokens are read once, on first use, and kept as templates, so the
 * tokens are filled again on each call.
 */
using UnityEngine;

public class MissionPanel : FU2Behaviour
{

	// 課題Noラベル
	[SerializeField]
	[DisplayName( "課題Noラベル" )]
	private UILabel noLabel;
	
	// タイトル用ラベル
	[SerializeField]
	[DisplayName( "タイトル用ラベル" )]
	private UILabel titleLabel;
	
	// 内容用ラベル
	[SerializeField]
	[DisplayName( "内容用ラベル" )]
	private UILabel bodyLabel;

	// 報酬用ラベル
	[SerializeField]
	[DisplayName( "報酬用ラベル" )]
	private UILabel rewardLabel;
	
	// 数量用ラベル
	[SerializeField]
	[DisplayName( "数量用ラベル" )]
	private UILabel quantityLabel;

	// 報酬と数量用ラベル
	[SerializeField]
	[DisplayName( "報酬と数量用ラベル" )]
	private UILabel rewardAndQuantityLabel;

	// アイテムアイコン
	[SerializeField]
	[DisplayName( "アイテムアイコン" )]
	private UITexture itemIcon;
	
	// コインアイコン
	[SerializeField]
	[DisplayName( "コインアイコン" )]
	private GameObject coinIcon;
	
	// シールアイコン
	[SerializeField]
	[DisplayName( "シールアイコン" )]
	private GameObject sealIcon;
	
	// クリアアイコン
	[SerializeField]
	[DisplayName( "クリアアイコン" )]
	private GameObject clearIcon;

	// 通常課題背景
	[SerializeField]
	[DisplayName( "通常課題背景" )]
	private GameObject normalBackground;
	
	// 本日課題背景
	[SerializeField]
	[DisplayName( "本日課題背景" )]
	private GameObject todayBackground;

	// 秘密課題背景
	[SerializeField]
	[DisplayName( "秘密課題背景" )]
	private GameObject secretBackground;
	
	// 秘密課題未達成背景
	[SerializeField]
	[DisplayName( "秘密課題未達成背景" )]
	private GameObject secretBackgroundYet;
	
	// 未達成の秘密課題に表示する文章
	private const string questionText = "？？？？？？？？";

	// The labels' first texts, kept so that each call fills their tokens anew
	private string noText;
	/// <summary>
	/// Template for quantityLabel, whose "[%s]" token becomes the reward quantity. It is read from
	/// the label the first time an Item, Coin or Seal reward is shown.
	/// </summary>
	private string quantityText;
	/// <summary>
	/// Template for rewardAndQuantityLabel, where "%s" becomes the reward name and "%d" the
	/// quantity. For example, a Coin reward of 3 turns "%d" into 3.
	/// </summary>
	private string rewardAndQuantityText;

	/// <summary>
	/// Today shows the today background only when the mission is today's mission; Normal shows the
	/// normal background for it.
	/// </summary>
	public enum DisplyaMissionType
	{
		Normal = 0,
		Today = 1,
	}

	/// <summary>
	/// Takes the clear state from whether achievedMissionIds holds the id.
	/// </summary>
	public void SetMission( string missionId, DisplyaMissionType type = DisplyaMissionType.Normal )
	{
		SetMission ( missionId, ServerData.achievedMissionIds.Contains ( missionId ), type );
	}

	/// <summary>
	/// The clear argument only drives the clear icon. Whether a secret mission's text and
	/// background stay hidden goes by achievedMissionIds, so the two can differ when a caller
	/// passes its own value.
	/// </summary>
	public void SetMission( string missionId, bool clear, DisplyaMissionType type = DisplyaMissionType.Normal )
	{
		if ( itemIcon != null )
		{
			itemIcon.gameObject.SetActive ( false );
		}
		
		if ( coinIcon != null )
		{
			coinIcon.SetActive ( false );
		}
		
		if ( sealIcon != null )
		{
			sealIcon.SetActive ( false );
		}
		
		if ( clearIcon != null )
		{
			clearIcon.SetActive ( false );
		}

		if ( normalBackground != null )
		{
			normalBackground.SetActive ( false );
		}

		if ( todayBackground != null )
		{
			todayBackground.SetActive ( false );
		}

		if ( secretBackground != null )
		{
			secretBackground.SetActive ( false );
		}

		if ( secretBackgroundYet != null )
		{
			secretBackgroundYet.SetActive ( false );
		}

		// Mission data is looked up by id, and its number, title, body and reward drive the rest
		// of the panel.
		bool secret = Mission.Instance.IsSecretMission ( missionId );

		Mission.ContentData data = Mission.Instance.GetMission ( missionId );
		
		{
			if ( noLabel != null )
			{
				// The "00000" token is replaced in the label's first text, so a reused panel shows
				// each mission's number.
				noLabel.text = ( noText ?? ( noText = noLabel.text ) ).Replace ( "00000", Mission.Instance.GetNumber ( data.id ).ToString () );
			}
		}

		if ( titleLabel != null )
		{
			// A secret mission not yet achieved shows the question-mark text in both title and
			// body. Once its id is in achievedMissionIds, the real title and body appear.
			if ( secret && !ServerData.achievedMissionIds.Contains ( missionId ) )
			{
				titleLabel.text = questionText;
			}
			else
			{
				titleLabel.text = data.title;
			}
		}

		if ( bodyLabel != null )
		{
			if ( secret && !ServerData.achievedMissionIds.Contains ( missionId ) )
			{
				bodyLabel.text = questionText;
			}
			else
			{
				bodyLabel.text = data.body;
			}
		}

		// Only Item, Coin and Seal rewards are shown. For any other type no reward icon is turned
		// on, and the reward, quantity and combined labels keep their earlier text.
		switch ( data.reward.type )
		{
			case RewardType.Item:
				if ( itemIcon != null )
				{
					itemIcon.gameObject.SetActive ( true );
					// The item's asset is found through accessoryAssets by the reward's item id
					// and gives both the icon texture and the display name.
					AccessoryAsset accessoryAsset = AssetBundleManager.GetObject<AccessoryAsset> ( ServerData.accessoryAssets [ data.reward.itemId ] );
					itemIcon.mainTexture = accessoryAsset.image;
				}

				if ( rewardLabel != null )
				{
					AccessoryAsset accessoryAsset = AssetBundleManager.GetObject<AccessoryAsset> ( ServerData.accessoryAssets [ data.reward.itemId ] );
					rewardLabel.text = accessoryAsset.displayName;
				}

				if ( quantityLabel != null )
				{
					// Label templates are kept from their first text, so like the number token they
					// are filled on every call.
					quantityLabel.text = ( quantityText ?? ( quantityText = quantityLabel.text ) ).Replace ( "[%s]", data.reward.quantity.ToString () );
				}

				if ( rewardAndQuantityLabel != null )
				{
					AccessoryAsset accessoryAsset = AssetBundleManager.GetObject<AccessoryAsset> ( ServerData.accessoryAssets [ data.reward.itemId ] );
					string text = rewardAndQuantityText ?? ( rewardAndQuantityText = rewardAndQuantityLabel.text );
					
					text = text.Replace ( "%s", accessoryAsset.displayName );
					text = text.Replace ( "%d", data.reward.quantity.ToString () );
					rewardAndQuantityLabel.text = text;
				}

				break;
			case RewardType.Coin:
				if ( coinIcon != null )
				{
					coinIcon.SetActive ( true );
				}

				if ( quantityLabel != null )
				{
					quantityLabel.text = ( quantityText ?? ( quantityText = quantityLabel.text ) ).Replace ( "[%s]", data.reward.quantity.ToString () );
				}

				if ( rewardLabel != null )
				{
					// Coin and Seal use fixed names. The reward label's text ends with a space,
					// while the name put into the combined label does not.
					rewardLabel.text = "コイン ";
				}
				
				if ( rewardAndQuantityLabel != null )
				{
					string text = rewardAndQuantityText ?? ( rewardAndQuantityText = rewardAndQuantityLabel.text );
					
					text = text.Replace ( "%s", "コイン" );
					text = text.Replace ( "%d", data.reward.quantity.ToString () );
					rewardAndQuantityLabel.text = text;
				}

				break;
			case RewardType.Seal:
				if ( sealIcon != null )
				{
					sealIcon.SetActive ( true );
				}
				
				if ( quantityLabel != null )
				{
					quantityLabel.text = ( quantityText ?? ( quantityText = quantityLabel.text ) ).Replace ( "[%s]", data.reward.quantity.ToString () );
				}
				
				if ( rewardLabel != null )
				{
					rewardLabel.text = "良い子シール ";
				}
				
				if ( rewardAndQuantityLabel != null )
				{
					string text = rewardAndQuantityText ?? ( rewardAndQuantityText = rewardAndQuantityLabel.text );
					
					text = text.Replace ( "%s", "良い子シール" );
					text = text.Replace ( "%d", data.reward.quantity.ToString () );
					rewardAndQuantityLabel.text = text;
				}

				break;
		}

		// Today's mission gets the today background only in Today mode, and the normal one
		// otherwise. Any other secret mission gets the not-yet background until it is achieved,
		// then the secret one. Any remaining mission gets the normal background.
		if ( missionId == ServerData.todayMissionId )
		{
			if ( type == DisplyaMissionType.Today )
			{
				if ( todayBackground != null )
				{
					todayBackground.SetActive ( true );
				}
			}
			else
			{
				if ( normalBackground != null )
				{
					normalBackground.SetActive ( true );
				}
			}
		}
		else
		{
			if ( secret )
			{
				if ( !ServerData.achievedMissionIds.Contains ( missionId ) )
				{
					if ( secretBackgroundYet != null )
					{
						secretBackgroundYet.SetActive ( true );
					}
				}
				else
				{
					if ( secretBackground != null )
					{
						secretBackground.SetActive ( true );
					}
				}
			}
			else
			{
				if ( normalBackground != null )
				{
					normalBackground.SetActive ( true );
				}
			}
		}

		// The clear mark follows the clear argument; it was hidden at the start of the call and is
		// shown here only when clear is true.
		if ( clearIcon != null )
		{
			clearIcon.SetActive ( clear );
		}
	}
}
