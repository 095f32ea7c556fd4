/*
 * Obstacle behaviour that reacts once to the bullet and reports itself to the off-screen marker.
 * GameObstacleManager passes in its ObstacleAsset through Initialize. OnResume resets the flags
 * and starts the "normal" bone animation. On the first bullet contact, it decides from the active
 * abilities and the asset whether the bullet is affected, then adds score, changes the bullet's
 * motion, plays a sound and animation, may hand a cut-in prefab to the manager and counts the hit
 * for missions. Trigger callbacks also mark when the obstacle enters the screen and destroy it
 * once it leaves to the left.
 */
using UnityEngine;


public class GameObstacleObject : FU2Behaviour, IGameMakerObject
{
	#region FIELD

	//-- contents --

	/// <summary>
	/// アセットの障害物情報
	/// </summary>
	private ObstacleAsset asset = null;

	/// <summary>
	/// ボーンアニメーション
	/// </summary>
	private SmoothMoves.BoneAnimation boneAnimation = null;

	/// <summary>
	/// 可視判定
	/// </summary>
	private bool isLooking = false;

	/// <summary>
	/// 接触済みか
	/// </summary>
	private bool isHit = false;

	#endregion

	#region INITIALIZE

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="asset"></param>
	public void Initialize(ObstacleAsset asset)
	{
		this.asset = asset;
	}

	#endregion

	#region PROPERTY

	/// <summary>
	/// 可視判定チェック
	/// </summary>
	public bool IsLooking
	{
		get { return this.isLooking; }
	}

	/// <summary>
	/// プラス効果かどうか
	/// </summary>
	public bool IsPositive
	{
		// Every type except Minus counts as positive, including Friend and Rare.
		get { return this.asset.effectType != ObstacleAsset.EffectType.Minus; }
	}

	#endregion

	#region MAIN

	/// <summary>
	/// 開始
	/// </summary>
	protected override void OnResume()
	{
		// 開始
		this.boneAnimation = null;

		this.isLooking = false;
		this.isHit = false;
		// The child BoneAnimation is fetched on each resume and restarted at "normal".
		this.boneAnimation = this.GetComponentInChildren<SmoothMoves.BoneAnimation>();
		this.boneAnimation.Stop();
		this.boneAnimation.Play("normal");
	}

	/// <summary>
	/// 弾きの処理
	/// </summary>
	/// <param name="collider"></param>
	private void OnTriggerEnter(Collider collider)
	{
		// Only the first qualifying bullet contact is handled; isHit is set at the end of that
		// handling.
		if (this.isHit == true)
		{
			return;
		}

		// 接触判定
		if (collider.CompareTag("Bullet") == true
			&& GameBullet.Instance.ProductionState == false)
		{
			// 障害物を避ける条件付き
			bool useConditionContact = true;

			// 特殊能力
			if (AbilityGiant.Instance.IsPlaying == true
				&& this.IsPositive == false
				&& this.asset.actionType != ObstacleAsset.ActionType.Stop)
			{
				// Giant passes through negative obstacles unless they are of the Stop type.
				useConditionContact = false;
			}
			if (AbilityRocket.Instance.IsPlaying == true
				&& this.asset.effectType != ObstacleAsset.EffectType.Rare)
			{
				// Rocket, like boost below, passes through everything except Rare obstacles.
				useConditionContact = false;
			}
			// ブースト中
			if (GameBullet.Instance.IsBoost == true
				&& this.asset.effectType != ObstacleAsset.EffectType.Rare)
			{
				useConditionContact = false;
			}

			//-- 判定関係 --

			// ※APPENDER 停止回避
			bool isStopCancel = false;
			if (useConditionContact == true && this.asset.actionType == ObstacleAsset.ActionType.Stop)
			{
				// Only asked for Stop obstacles that would otherwise make contact.
				isStopCancel = GameBullet.Instance.IsStopCancel();
			}

			// 障害物が避けれるかの判定
			useConditionContact = GameBullet.Instance.OnHitObstacle(
				this, useConditionContact, this.IsPositive || isStopCancel, this.asset.useZoom
			);

			// 障害物が避けれても特定の障害物はスコアを加算
			if (useConditionContact == true || this.asset.score > 0)
			{
				// The score popup appears one unit to the right of the collider, at its centre
				// height.
				Vector3 position = this.collider.bounds.center;
				position.x = this.collider.bounds.max.x + 1.0f;
				GameScore.AddScore(this.asset.score, true, position);
			}

			//-- 挙動関係 --

			string animationName = "hit";

			// 避けられない障害物はリアクション
			if (useConditionContact == true)
			{
				// 停止効果完全キャンセルは障害物を避ける
				if (isStopCancel == true)
				{
					// A cancelled stop still scores above, but from here it counts as avoided, so
					// no cut-in is set below.
					useConditionContact = false;
				}

				// ボーナスヒット
				if (this.asset.actionType == ObstacleAsset.ActionType.Bonus
					|| GameBullet.Instance.IsBonusable == true)
				{
					// Before the bonus starts, the rocket is stopped, boost is cleared and the
					// bullet is halted; BeginBonus learns whether the obstacle itself is a bonus
					// type.
					AbilityRocket.Instance.Stop();
					GameBullet.Instance.IsBoost = false;
					GameBullet.Instance.Move(Vector3.zero);
					GameBullet.Instance.BeginBonus(this.asset.actionType == ObstacleAsset.ActionType.Bonus);

					// ヒットのサウンドを再生
					GameObstacleManager.Instance.PlaySound(this.asset.hitSoundId, true);
				}
				else
				{
					AbilityRocket.Instance.Stop();
					GameBullet.Instance.IsBoost = false;

					// パラメータを取得
					ObstacleAsset.Paramater paramater = this.asset.GetParamater();

					// 停止して弾きが終了
					if (this.asset.actionType == ObstacleAsset.ActionType.Stop)
					{
						// 撃ち出す
						if (isStopCancel == true)
						{
							// ダッシュ
							if (AbilityGiant.Instance.IsPlaying == true)
							{
								animationName = "crush";
							}
							else
							{
								animationName = "avoid";
							}

							// 角度、速度
							float speed = GameBullet.Instance.Costume.CorrectParamater(CostumeAsset.UseParameter.ObstacleSpeed, paramater.speed);
							// Rotating up by -angle about z measures the angle clockwise from up:
							// an angle of 90 launches along +x.
							GameBullet.Instance.Move(Quaternion.Euler(0.0f, 0.0f, -paramater.angle) * Vector3.up * speed);
						}
						// 停止
						else
						{
							GameBullet.Instance.Stop();
						}
					}
					// 停止してからまっすぐ射出
					else if (this.asset.actionType == ObstacleAsset.ActionType.StraightShoot)
					{
						float speed = GameBullet.Instance.Costume.CorrectParamater(CostumeAsset.UseParameter.ObstacleSpeed, paramater.speed);
						GameBullet.Instance.MoveSpeed(speed);
					}
					// 停止してから角度付きで射出
					else if (this.asset.actionType == ObstacleAsset.ActionType.RotateShoot)
					{
						float speed = GameBullet.Instance.Costume.CorrectParamater(CostumeAsset.UseParameter.ObstacleSpeed, paramater.speed);
						GameBullet.Instance.Move(Quaternion.Euler(0.0f, 0.0f, -paramater.angle) * Vector3.up * speed);
					}
					// 停止してから直進で徐々に加速
					else if (this.asset.actionType == ObstacleAsset.ActionType.StraightAccel)
					{
						// 加速度
						GameBullet.Instance.MoveRate(paramater.rate);
					}
					// 停止してから角度付きで徐々に加速
					else if (this.asset.actionType == ObstacleAsset.ActionType.RotateAccel)
					{
						// 角度、速度
						GameBullet.Instance.MoveRotate(-paramater.angle, paramater.rate);
					}
					// ブースト
					else if (this.asset.actionType == ObstacleAsset.ActionType.BoostShoot)
					{
						// The second argument is distance / speed; for example, 300 / 60 = 5.
						GameBullet.Instance.MoveBoost(Quaternion.Euler(0.0f, 0.0f, -paramater.angle) * Vector3.up * paramater.speed, paramater.distance / paramater.speed);
					}
					// コイン
					else if (this.asset.actionType == ObstacleAsset.ActionType.CoinShoot)
					{
						// The cost is a percentage of GetMoney, rounded up: 250 with a coinCost of
						// 10 costs 25. With a coinRate of 2, the speed is then multiplied by 25 ×
						// 2 × 0.01 + 1 = 1.5.
						int coin = Mathf.CeilToInt(FreeValue.Get<int>("GetMoney") * paramater.coinCost * 0.01f);

						// 所持金の減算
						GameBullet.Instance.AddMoney(-coin);	// 減算のためマイナス付き

						// コイン速度
						float speed = paramater.speed * ((coin * paramater.coinRate * 0.01f) + 1.0f);
						GameBullet.Instance.Move(Quaternion.Euler(0.0f, 0.0f, -paramater.angle) * Vector3.up * speed);
					}

					// ヒットのサウンドを再生
					GameObstacleManager.Instance.PlaySound(this.asset.hitSoundId, false);
				}
			}

			// 挙動の再生
			if (string.IsNullOrEmpty(animationName) == false)
			{
				// animationName starts as "hit" and is only replaced by other non-empty names, so
				// an animation always plays here.
				this.boneAnimation.Stop();
				this.boneAnimation.Play(animationName);
			}

			//-- カットイン --

			if (useConditionContact == true
				&& this.asset.cutinPrefab != null)
			{
				// The prefab is only handed over for real contact; the manager instantiates it
				// when Cutin is called.
				GameObstacleManager.Instance.CutinObject = this.asset.cutinPrefab;
			}

			//-- 課題 --

			this.isHit = true;
			// Hits are counted for missions on every bullet contact, including contacts the bullet
			// passed through.
			MissionManager.Instance.AddHitCount(this.asset);
		}
	}

	/// <summary>
	/// エンターと違い、一つだけに鳴るので執拗に当たり判定を行う
	/// </summary>
	/// <param name="collider"></param>
	private void OnTriggerStay(Collider collider)
	{
		// The contact check is repeated on every stay frame, while isHit keeps the reaction to a
		// single time.
		this.OnTriggerEnter(collider);

		// 可視判定
		if (this.isLooking == false && collider.CompareTag("Screen") == true)
		{
			// The obstacle counts as seen once the screen collider's right edge passes its centre,
			// which releases the manager to spawn the next one.
			if (collider.bounds.max.x > this.collider.bounds.center.x)
			{
				this.isLooking = true;
			}
		}
	}

	/// <summary>
	/// スクリーンから画面外に移動したときに削除
	/// </summary>
	/// <param name="collider"></param>
	private void OnTriggerExit(Collider collider)
	{
		// While paused, exits are ignored so that nothing is destroyed.
		if (Time.timeScale == 0.0f)
		{
			return;
		}

		// スクリーンから外に消えたら削除
		if (collider.CompareTag("Screen"))
		{
			// Destroyed only when leaving on the left, where the screen's centre is to the right
			// of the obstacle.
			if (collider.bounds.center.x > this.collider.bounds.center.x)
			{
				ObjectManager.Destroy(this.gameObject);
			}
		}
	}

	#endregion

	#region INTERFACE

	/// <summary>
	/// ワールド座標
	/// </summary>
	public Vector3 WorldPosition
	{
		get { return this.collider.bounds.center; }
	}

	/// <summary>
	/// マーカーアイコン
	/// </summary>
	public virtual Texture2D MarkerIcon
	{
		get { return this.asset.iconNavi; }
	}

	/// <summary>
	/// マーカータイプ
	/// </summary>
	public int MarkerShowId
	{
		get
		{
			// Index into GameMarker's showObjects: Minus uses 1, Rare uses 2, and every other type
			// uses 0.
			switch (this.asset.effectType)
			{
				case ObstacleAsset.EffectType.Plus:		return 0;
				case ObstacleAsset.EffectType.Minus:	return 1;
				case ObstacleAsset.EffectType.Friend:	return 0;
				case ObstacleAsset.EffectType.Rare:		return 2;
				default:								return 0;
			}
		}
	}
	#endregion

}
