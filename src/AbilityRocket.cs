/*
 * Drives the bullet horizontally while the ability plays. On start it spawns an effect and a
 * sound, turns off bullet action, plays the "down" animation and fixes a horizontal Velocity. On
 * stop it destroys the effect and stops the sound.
 */
using UnityEngine;

public class AbilityRocket : AbilityBase< AbilityRocket >
{
	[SerializeField]
	[DisallowNullOrEmpty]
	[BeginGroup( "外部参照 (編集できません)" )]
	[DisplayName("エフェクト")]
	GameObject effect;

	[SerializeField]
	[DisplayName("サウンド")]
	[DisallowNullOrEmpty]
	AudioClip sound;

	// 移動速度
	[SerializeField]
	[BeginGroup( "パラメータ" )]
	[DisplayName("移動速度")]
	float moveSpeed = 30;

	GameObject createdEffect;
	SoundObject createdSound;

	Vector3 velocity = Vector3.zero;

	protected override void OnPlay()
	{
		// エフェクトとSE再生開始
		createdEffect = ObjectManager.Instantiate( effect , GameBullet.Instance.transform );
		createdSound = SoundPlayer.PlaySe( sound , true );

		GameBullet.Instance.IsAction = false;
		GameBullet.Instance.Play( "down" );


		// 座標移動の速度を計算
		// 弾が左に移動している場合は右移動を推奨しているので上からブチ抜く
		if( GameBullet.Instance.Velocity.x > moveSpeed )
		{
			// Keeps the bullet's x speed if it is already above moveSpeed, otherwise uses
			// moveSpeed; with the default of 30, an x speed of 40 stays 40 and an x speed of 10
			// becomes 30.
			velocity = new Vector3( GameBullet.Instance.Velocity.x , 0 , 0 );
		}
		else
		{
			velocity = new Vector3( moveSpeed , 0 , 0 );	
		}
	}

	public Vector3 Velocity
	{
		get { return velocity; }
	}

	protected override void OnStop()
	{
		// エフェクトとSE　再生停止
		ObjectManager.Destroy( createdEffect );
		
		if( createdSound != null )
		{
			createdSound.Stop();		
		}
	}
}
