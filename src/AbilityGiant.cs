/*
 * Enlarges the bullet while the ability plays, spawning the effect at start and at end. During the
 * last blinkStartTime seconds it blinks the model, and on stop it restores the saved scale and
 * shows the model.
 */
using UnityEngine;

public class AbilityGiant : AbilityBase< AbilityGiant >
{
	// 弾の拡大率
	[SerializeField]
	[BeginGroup( "パラメータ" )]
	[DisplayName("弾の拡大率")]
	float bulletScale = 3;

	// 地面に衝突時の速度減衰率 (弾のパラメータと完全に置き換えされます)
	[SerializeField]
	[Tooltip("弾のパラメータと完全に置き換えされます。")]
	[DisplayName("地面に衝突時の速度減衰率")]
	float groundDeceleration = 1;

	// 点滅を開始する残り時間
	[SerializeField]
	[DisplayName("点滅を開始する残り時間")]
	float blinkStartTime = 1;

	// 点滅の間隔
	[SerializeField]
	[DisplayName("点滅の間隔")]
	float blinkInterval = 5;

	// 点滅の速度	
	[SerializeField]
	[DisplayName("点滅の速度")]
	float blinkSpeed = 20;

	// エフェクト
	[SerializeField]
	[DisallowNullOrEmpty]
	[BeginGroup( "外部参照 (編集できません)" )]
	[DisplayName("エフェクト")]
	GameObject effect;

	/// <summary>
	/// Set in OnPlay and restored in OnStop.
	/// </summary>
	Vector3 originScale = Vector3.one;

	float blinkTime;

	protected override void OnPlay()
	{
		// 変化させる前の拡大率を保存
		originScale = GameBullet.Instance.transform.localScale;
		// Reset so each play starts the blink counter from zero.
		blinkTime = 0;
		// 巨大化
		GameBullet.Instance.transform.localScale = originScale * bulletScale;
		GameBullet.Instance.VisibleModel( true );
		ObjectManager.Instantiate( effect , GameBullet.Instance.transform );
	}

	protected override void OnStop()
	{
		// 拡大率を戻す
		GameBullet.Instance.transform.localScale = originScale;

		// 必ずモデルを表示　点滅で表示状態のまま終了する場合があるため
		GameBullet.Instance.VisibleModel( true );
		ObjectManager.Instantiate( effect , GameBullet.Instance.transform );
	}

	protected override void OnUpdate()
	{
		// 効果の残り時間が点滅を開始する残り時間より短い場合、
		if( time <= blinkStartTime )
		{
			// 時間を動かす
			blinkTime += Time.deltaTime;

			// 残り時間に応じて、「ちらつき間隔」に幅を持たせておく
			float modulus = 1.5f + blinkInterval  - ( blinkInterval * ( ( blinkStartTime - time ) / blinkStartTime ) );
			
			// modulus shrinks from blinkInterval + 1.5 toward 1.5 as time runs out, so blinks come
			// faster. For example, with blinkInterval 5, blinkStartTime 1 and time 0.5, modulus is
			// 1.5 + 5 - 2.5 = 4, so the model hides whenever the rounded blinkTime * blinkSpeed is
			// a multiple of 4.
			int interval = Mathf.RoundToInt( blinkTime * blinkSpeed ) % Mathf.RoundToInt( modulus );
			
			// 間隔が0なら非表示
			GameBullet.Instance.VisibleModel( interval != 0  );
		}
	}

	// 地面に衝突時の減衰速度
	public float GroundDeceleration
	{
		get { return groundDeceleration; }
	}
}
