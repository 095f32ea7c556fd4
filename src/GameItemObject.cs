/*
 * One placed item: it notes when it enters the screen, is pulled toward the bullet inside the
 * absorption area, and on touching the bullet applies its score and effects, then destroys itself.
 * GameItemManager reads IsLooking to decide when to place the next item in the same band. While
 * absorbing, the item is registered with GameBullet, and CancelAbsorb removes it on suspend or
 * destroy.
 */
using UnityEngine;

/// <summary>
/// ゲーム中に置かれるアイテム.
/// </summary>
public class GameItemObject : FU2Behaviour
{
	//--------------------------------------------------
	// 非公開フィールド
	//--------------------------------------------------
	//

	/// <summary>
	/// アイテムの情報.
	/// </summary>
	private ItemAsset asset;

	/// <summary>
	/// しんちゃんが見つけているならtrue.
	/// </summary>
	private bool isLooking = false;

	/// <summary>
	/// 吸われる速度.
	/// </summary>
	private float velocity = 0f;

	/// <summary>
	/// 吸われているときにtrue.
	/// </summary>
	private bool absorb = false;




	//--------------------------------------------------
	// 公開プロパティ
	//--------------------------------------------------
	//

	/// <summary>
	/// アイテムがしんちゃんに見つかっているフラグ.
	/// しんちゃんが急に戻ったときに、出現したものと判定されないように.
	/// </summary>
	public bool IsLooking
	{
		get
		{
			return isLooking;
		}
	}



	//--------------------------------------------------
	// 初期化
	//--------------------------------------------------
	//

	/// <summary>
	/// 情報を設定する.
	/// </summary>
	/// <param name="asset">アセットから取得したアイテムの情報.</param>
	public void Initialize(ItemAsset asset)
	{
		this.asset = asset;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void OnResume()
	{
		// Clears per-run state; asset is set separately by Initialize, which GameItemManager calls
		// right after instantiating.
		isLooking = false;
		velocity = 0f;
		absorb = false;
	}

	/// <summary>
	/// 吸い込みをキャンセルする.
	/// </summary>
	public void CancelAbsorb()
	{
		// The item unregisters only if it is registered, so repeated calls, as from OnSuspend and
		// then OnDestroy, do nothing after the first.
		if (absorb)
		{
			absorb = false;
			GameBullet.Instance.RemoveAbsorbItem(this);
		}
	}

	/// <summary>
	/// ゲームが止まったとき.
	/// </summary>
	protected override void OnSuspend()
	{
		CancelAbsorb();
	}





	//--------------------------------------------------
	// 非公開メソッド
	//--------------------------------------------------
	//

	/// <summary>
	/// フレーム更新.
	/// </summary>
	private void Update()
	{
		// Items freeze during a cut-in.
		if (GameObstacleManager.Instance != null && GameObstacleManager.Instance.IsCutin)
		{
			return;
		}


		// アイテムの吸い寄せ.
		if (absorb)
		{
			Collider bulletCollider = GameBullet.Instance.collider;

			// 吸い寄せる。
			Vector3 direction = bulletCollider.bounds.center - this.transform.position;
			direction.z = 0f;
			// Speed grows each frame: AbsorbSpeed 20 and deltaTime 0.02 add 0.4, so the pull
			// accelerates.
			velocity += GameBullet.Instance.AbsorbSpeed * Time.deltaTime;

			transform.position += direction.normalized * velocity * Time.deltaTime;


			// ベクトルが反転したら中心座標に設定して処理終了.
			Vector3 vectol = bulletCollider.bounds.center - this.transform.position;
			// A negative dot product means the step passed the bullet's center, so x and y snap to
			// it while z is kept.
			if (Vector3.Dot(direction, vectol) < 0f)
			{
				Vector3 position = transform.position;
				position.x = bulletCollider.bounds.center.x;
				position.y = bulletCollider.bounds.center.y;

				transform.position = position;
			}
		}
	}

	/// <summary>
	/// 削除された時.
	/// </summary>
	private void OnDestroy()
	{
		OnSuspend();
	}



	/// <summary>
	/// 衝突した時.
	/// </summary>
	/// <param name="collider">衝突した相手.</param>
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Screen"))
		{ // 画面に入った.
			isLooking = true;
		}

		if (collider.CompareTag("Bullet"))
		{
			// スコアを減らすアイテムを緊急回避した場合はスコアを減らさない.
			bool isScore = true;
			// Only items without plusEffect are ignored while Giant, Rocket or boost is active.
			if ( !asset.plusEffect ) {
				// ジャイアンのような、しんちゃんが飛ばない場合.
				if (AbilityGiant.Instance.IsPlaying || AbilityRocket.Instance.IsPlaying || GameBullet.Instance.IsBoost)
				{
					isScore = false;
				}
			}

			// Positive scores are always added, while zero or negative ones are added only when
			// the item is not ignored; the score shows 0.5 above the item's top.
			if (isScore || asset.score > 0)
			{ // スコアを表示しないアイテムを回避した時は、表示しない.
				Vector3 position = this.collider.bounds.center;
				position.y = this.collider.bounds.max.y + 0.5f;
				GameScore.AddScore(asset.score, GameItemManager.Instance.IsComboScore, position);
			}

			if (isScore)
			{ // スコアを減らす, 増やすアイテムを緊急回避した時は、効果を出さない.
				GameBullet.Instance.SetAction(asset.actionRecovery / 100f);
				GameBullet.Instance.SetAction(asset.actionRecoveryFix);
				GameBullet.Instance.AddRun(asset.addRun);

				float getMoney = GameBullet.Instance.Costume.CorrectParamater(CostumeAsset.UseParameter.GainCoin, asset.addMoney);
				GameBullet.Instance.AddMoney(getMoney);
				
				if(!GameBullet.Instance.IsBoost){ // 連打中のブーストモードではアビリティは適用させない
					// Abilities need both a counted hit and no boost, and their time is adjusted
					// by the costume.
					float time = GameBullet.Instance.Costume.CorrectParamater(CostumeAsset.UseParameter.AbilityTime, asset.effectTime);
				
					switch (asset.effectType)
					{
						case ItemAsset.EffectType.Giant:
							AbilityGiant.Instance.Play(time);
							break;
						case ItemAsset.EffectType.Rocket:
							AbilityRocket.Instance.Play(time);
							break;
						case ItemAsset.EffectType.ActionInfinity:
							AbilityActionInfinite.Instance.Play(time);
							break;
						default:
							break;
					}
				}
			}


			// ミッションに加算させる.アイテムのミッションや総取得数を作る際には、アイテムを回避してもカウントすることに注意.
			MissionManager.Instance.AddHitCount(asset);

			// 回避判定なし.
			if (isScore)
			{
				GameItemManager.Instance.PlayEffect(asset.getEffectId, this.transform.position);
			}

			if (isScore)
			{
				GameItemManager.Instance.PlaySound(asset.getSoundId);
			}
			
			// The item is destroyed on any bullet hit, counted or not.
			ObjectManager.Destroy(gameObject);
		}
	}

	/// <summary>
	/// 重なっている間.
	/// </summary>
	private void OnTriggerStay(Collider collider)
	{
		// Only plusEffect items are pulled, and only once the bullet accepts them through
		// AddAbsorbItem.
		if (collider.CompareTag("Absorption") && !absorb && asset.plusEffect)
		{ // 呼び寄せる　ライフ増加のアイテムは呼び寄せない
			if (GameBullet.Instance.AddAbsorbItem(this))
			{ // しんちゃんから渡された合図が出た.
				absorb = true;
				velocity = 0f;
			}
		}
	}

	/// <summary>
	/// 当たっていない時.
	/// </summary>
	private void OnTriggerExit(Collider collider)
	{
		// Exits are ignored while time is stopped.
		if (Time.timeScale == 0f)
		{
			return;
		}

		if (collider.CompareTag("Screen"))
		{ // 画面から消えた.
			// The item is destroyed only when the screen center is to its right, meaning it passed
			// off the left side; an item passing out on the right stays.
			if (collider.bounds.center.x > this.collider.bounds.center.x)
			{ // しんちゃんが左側を走っている事もあるので，座標を見て破棄するか判断する.
				ObjectManager.Destroy(gameObject);
			}
		}
	}
}
