/*
 * Drives the launch sequence as a state machine advanced in Update. In Power, the shot speed
 * sweeps back and forth between the minimum and the level's maximum and is mirrored on a slider. A
 * press moves the character to moveTransform. When the kancho animation ends, the gauge percent
 * picks an effect, awards score and starts a camera zoom, whose callback OnShoot launches the
 * bullet. OnResume rebuilds the model and resets the gauge, and OnShoot disables the component
 * after the launch.
 */
using UnityEngine;

public class GameShooter : FU2Behaviour<GameShooter> {

	[System.Serializable]
	public class Paramater
	{
		[DisplayName("発射する最高速度")]
		public float shootMaxSpeed = 30f;

		[FloatClamp( 0.0f, 180.0f, true )]
		[DisplayName("発射する角度")]
		public float shootAngle = 50f;
	}

	/// <summary>
	/// Power, then Move, then Kancho, then Shoot, in that order. Only OnPress leaves Power and only
	/// OnShoot acts in Shoot.
	/// </summary>
	public enum State
	{
		Power,
		Move,
		Kancho,
		Shoot
	}

	[System.Serializable]
	public class Effect {

		[DisplayName("パワー割合の最低値")]
		public float percent = 0;

		[DisplayName("エフェクト")]
		[DisallowNullOrEmpty]
		public GameObject prefab = null;

		[DisplayName("サウンド")]
		public AudioClip sound = null;
	}

	[SerializeField]
	[BeginGroup( "発射パラメータ" )]
	[DisplayName("発射する最低速度")]
	float shootMinSpeed = 5f;

	[SerializeField]
	[DisplayName("スコアの基礎ポイント")]
	int score = 10;

	[SerializeField]
	[DisplayName("パワーゲージの速度")]
	float guageSpeed = 30f;

	[SerializeField]
	[DisplayName("パワーゲージの拡大率")]
	float guageScale = 15f;

	[SerializeField]
	[DisplayName("レベル毎の情報")]
	[DisplayNameElement( "Lv.%d", true )]
	Paramater[] paramater = new Paramater[0];

	[SerializeField]
	[DisplayName("移動先の座標")]
	[DisallowNullOrEmpty]
	Transform moveTransform = null;

	[SerializeField]
	[BeginGroup( "発射演出" )]
	[DisplayName("移動速度")]
	float moveSpeed = 1f;

	[SerializeField]
	[DisplayName("ズームの待機時間")]
	float zoomWaitTime = 1f;

	[SerializeField]
	[DisplayName("演出の種類")]
	[Tooltip("低い確率から順番に並べてください。")]
	Effect[] startEffect = new Effect[1];

	[SerializeField]
	[BeginGroup( "外部参照 (編集できません)" )]
	[DisplayName("アニメーションのプレハブ")]
	[DisallowNullOrEmpty]
	GameObject prefab = null;

	[SerializeField]
	[DisallowNullOrEmpty]
	[DisplayName("パワーゲージ")]
	GameObject powerGauge = null;

	[SerializeField]
	[DisallowNullOrEmpty]
	[DisplayName("パワーゲージのスライダー")]
	UISlider powerGaugeSlider = null;

	[SerializeField]
	[DisallowNullOrEmpty]
	[DisplayName("発射のサウンド")]
	AudioClip shootSound = null;

	[DisallowNullOrEmpty]
	[DisplayName("発射したイベント")]
	[SerializeField]
	EventManager eventShoot = null;

	/// <summary>
	/// Reset by OnResume.
	/// </summary>
	State state = State.Power;
	/// <summary>
	/// Sign of the gauge sweep: +1 rises and -1 falls.
	/// </summary>
	float guageDir = 1.0f;
	float shootSpeed = 0.0f;
	SmoothMoves.BoneAnimation boneAnimation = null;

	/// <summary>
	/// Each resume creates a new model from the prefab under this transform and restarts the gauge
	/// at the minimum speed, rising.
	/// </summary>
	protected override void OnResume()
	{
		var model = ObjectManager.Instantiate( prefab, transform, syncLocalPosition : true );
		boneAnimation = model.GetComponentInChildren<SmoothMoves.BoneAnimation>();

		this.state = State.Power;
		this.shootSpeed = this.shootMinSpeed;
		this.guageDir	= 1.0f;

		// paramater is indexed by level minus one, so ServerData.everyoneLevel must run from 1 to
		// paramater.Length. Level 1 uses element 0.
		var shootMaxSpeed = this.paramater[ServerData.everyoneLevel - 1].shootMaxSpeed;

		// With the default limits of 5 to 30 and a scale of 15, the slider size is 25 × 15 = 375
		// before the costume adjusts it.
		var gaugeSize = ( shootMaxSpeed - shootMinSpeed ) * this.guageScale;
		gaugeSize = GameBullet.Instance.Costume.CorrectParamater( CostumeAsset.UseParameter.MaxPower, gaugeSize );
		Utility.ChangeSliderSize( this.powerGaugeSlider, gaugeSize );

		this.powerGaugeSlider.sliderValue = ( this.shootSpeed - this.shootMinSpeed ) / ( shootMaxSpeed - shootMinSpeed );
	}

	/// <summary>
	/// Nothing advances while a scene is loading, which also freezes the gauge.
	/// </summary>
	void Update()
	{
		if ( SceneManager.IsLoading ) {
			return;
		}

		switch ( this.state )
		{
			case State.Power : {
				// At guageSpeed 30, the speed climbs 30 units per second. With the default range
				// of 5 to 30, it covers the range in about 0.83 seconds, clamps at the top and
				// then falls back.
				shootSpeed += guageSpeed * Time.deltaTime * guageDir;

				var shootMaxSpeed = this.paramater[ServerData.everyoneLevel - 1].shootMaxSpeed;
				if ( this.shootSpeed >= shootMaxSpeed ) {
					this.shootSpeed = shootMaxSpeed;
					this.guageDir	= -1.0f;

				} else if ( this.shootSpeed <= this.shootMinSpeed ) {
					this.shootSpeed = this.shootMinSpeed;
					this.guageDir	= 1.0f;
				}
				// Normalizes the speed to 0–1 across the range. For example, 17.5 in 5–30 gives
				// 0.5.
				this.powerGaugeSlider.sliderValue = ( this.shootSpeed - this.shootMinSpeed ) / ( shootMaxSpeed - shootMinSpeed );
			}
			break;

			case State.Move : {
				var to = moveTransform.position;
				// MoveTowards returns the target exactly once it is within one step, so the
				// equality check below does end the move.
				var pos = Vector3.MoveTowards( this.boneAnimation.transform.position, to, moveSpeed * Time.deltaTime );
				this.boneAnimation.transform.position = pos;
				if ( pos == to ) {
					this.boneAnimation.Stop();
					this.boneAnimation.Play( "kancho" );
					this.state = State.Kancho;
				}
			}
			break;

			case State.Kancho : {
				// Waits for the kancho clip to finish before scoring and zooming. This branch runs
				// once because the state changes to Shoot at its end.
				if ( this.boneAnimation.isPlaying == false ) {
					this.boneAnimation.Stop();
					this.boneAnimation.Play( "shitari" );

					GameBullet.Instance.Play( "kancho" );
					// OnShoot is passed as the zoom callback, and the launch happens only after
					// the zoom wait.
					GameCamera.Instance.ZoomEffect( GameBullet.Instance.transform, this.zoomWaitTime, OnShoot );
					this.powerGauge.SetActive( false );

					// Slider 0.5 gives a percent of 50. The loop picks the highest-index effect
					// whose threshold is at most 50. If none qualifies, no effect or sound plays.
					var percent = this.powerGaugeSlider.sliderValue * 100;
					for ( var i = this.startEffect.Length - 1; i >= 0; i-- ) {
						if ( percent >= this.startEffect[i].percent ) {
							if ( i == this.startEffect.Length - 1 ) {
								MissionManager.Instance.isKanchoMax = true;
							}
							ObjectManager.Instantiate( this.startEffect[i].prefab, GameBullet.Instance.transform, syncLocalPosition : true );
							SoundPlayer.PlayOneShot( this.startEffect[i].sound );
							break;
						}
					}

					var pos = GameBullet.Instance.collider.bounds.center;
					pos.y += 2.5f;
					// The percent is not divided by 100, so a base of 10 at 50 percent awards
					// FloorToInt(10 × 50) = 500. The popup appears 2.5 units above the bullet's
					// collider center.
					GameScore.AddScore( Mathf.FloorToInt( this.score * percent ), false, pos );
					this.state = State.Shoot;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Pressing freezes shootSpeed at its current gauge value, because Update stops changing it
	/// outside Power. Only the first press starts the shot sequence.
	/// </summary>
	void OnPress()
	{
		if ( this.state != State.Power ) {
			return;
		}
		this.boneAnimation.Stop();
		this.boneAnimation.Play( "haihai" );

		this.state = State.Move;
	}

	/// <summary>
	/// The state check ignores the callback unless the kancho step has finished.
	/// </summary>
	void OnShoot()
	{
		if ( this.state != State.Shoot ) {
			return;
		}
		GameBullet.Instance.Play( "kancho_after" );

		var angle = paramater[ServerData.everyoneLevel - 1].shootAngle;
		// Rotating up by minus the angle around z gives (sin a, cos a). At 50 degrees that is
		// about (0.766, 0.643), tilted toward +x.
		var v = Quaternion.Euler( 0, 0, -angle ) * Vector3.up;
		v = v.normalized * GameBullet.Instance.Costume.CorrectParamater( CostumeAsset.UseParameter.ShootSpeed, shootSpeed );

		GameBullet.Instance.VisibleCollider( true );
		GameBullet.Instance.Move( v, true );
		GameObstacleManager.Instance.Begin();

		SoundPlayer.PlayOneShot( this.shootSound );

		if ( this.eventShoot != null ) {
			this.eventShoot.EventExecute();
		}

		// Stops Update so this component does nothing more until it is re-enabled.
		enabled = false;
	}
}
