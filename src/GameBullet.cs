/*
 * Runs the player's projectile for one play session as a state machine over the State values, from
 * launch through bonus transitions and run mode to Finish. OnResume builds the model, places the
 * bullet on the ground and resets counters, accessory effects and the action gauge. Update then,
 * every frame, applies drag, gravity, action thrust and speed limits, moves the bullet, bounces it
 * off the ground and decides when it stops or leaves the bonus area. An obstacle hit goes from
 * OnHitObstacle, through an optional camera zoom, to OnHitObstacleCallback, an optional cut-in,
 * and OnCutinCallback, with productionState blocking overlapping hits. Distance, run books, money,
 * combo count and the action gauge are shared with other code through FreeValue keys.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム開始時のプレイヤーの弾。
/// 弾の移動、アクション等を行う
/// </summary>
public class GameBullet : FU2Behaviour<GameBullet>, IGameMakerObject
{
	#region Constants.

	/// <summary>
	/// プレイヤーの状態列挙
	/// </summary>
	public enum State
	{
		/// <summary>
		/// Set by OnResume before launch and by Update after landing with almost no motion; Update
		/// returns before any physics while in this state.
		/// </summary>
		Stop,			// 停止中
		Normal,			// 通常（発射要素なども含む）飛行中
		Bonus,			// ボーナス飛行中
		/// <summary>
		/// Update returns at once in this state, so the bullet stays frozen; OnCutinCallback moves
		/// it on to ChangeEffect, and OnBonusFinished returns it to Normal.
		/// </summary>
		ChangeWait,		// ボーナス移行演出のためのウェイト
		/// <summary>
		/// In this state Update only pins the bullet's Y to the camera's Y and skips all physics.
		/// </summary>
		ChangeEffect,	// ボーナス移行演出
		/// <summary>
		/// RunStart and RunMove share one branch in Update; OnRunCancel treats them differently,
		/// teleporting to moveTo only from RunMove.
		/// </summary>
		RunStart,		// しゅっしゅぽっぽ準備中
		RunMove,		// しゅっしゅぽっぽ移動中
		Finish,			// ゲーム終了
	}

	#endregion

	#region Variables.

	#region Inspector.

	/// <summary>
	/// World Y ceiling; after each move Update clamps the position down to this height.
	/// </summary>
	[BeginGroup("座標系"), SerializeField, DisplayName("空の限界高度")]	private float		skyPosition						= 100f;				// 空の高さ
	/// <summary>
	/// World Y of the ground surface; the landing test compares the bottom of the collider
	/// (position.y minus colliderRadius) with this value.
	/// </summary>
	[SerializeField, DisplayName("地面の座標")]							private float		groundPosition					= -3f;				// 地面の高さ

	/// <summary>
	/// SetDistance stores at most this value under "Distance".
	/// </summary>
	[BeginGroup("限界値"), SerializeField, DisplayName("飛距離の最大値")]				private int			maxDistance						= 999999;			// 飛距離最大値
	/// <summary>
	/// AddRun clamps "GetRun" to the range 0 to this value.
	/// </summary>
	[SerializeField, DisplayName("水着写真集の最大値")]					private int			maxRun							= 999;				// 撮影写真数最大値
	/// <summary>
	/// AddMoney clamps the float money total to the range 0 to this value.
	/// </summary>
	[SerializeField, DisplayName("ゲーム内マネーの最大値")]				private int			maxMoney						= 999;				// 獲得マネー最大値
	
	[BeginGroup("基本ステータス"), SerializeField, DisplayName("最大速度")]				private float		maxSpeed						= 20f;				// 弾の最大移動速度
	[SerializeField, DisplayName("重力加速度")]							private float		gravity							= 1f;				// 重力加速度
	[SerializeField, DisplayName("空気抵抗")]							private float		airDrag							= 1f;				// 空気抵抗
	/// <summary>
	/// Multiplies the whole velocity vector at each bounce, not just Y: with the default 0.5, a
	/// landing velocity of (8, -6) becomes (4, 3).
	/// </summary>
	[SerializeField, DisplayName("地面に衝突時の速度減衰率")]			private float		groundDeceleration				= 0.5f;				// 地面衝突時の速度減衰率
	/// <summary>
	/// Scales the model's spin by the squared speed: at speed 10 with the default, the model turns
	/// 100 × 0.01 = 1 degree per second.
	/// </summary>
	[SerializeField, DisplayName("速度による回転速度")]					private float		speedRotate						= 0.01f;			// 回転速度
	/// <summary>
	/// Compared through squared magnitudes: with the default 13 the high-speed effect appears once
	/// sqrMagnitude reaches 169.
	/// </summary>
	[SerializeField, DisplayName("高速とみなす速度")]					private float		hispeed							= 13f;				// 高速とみなす速度値

	/// <summary>
	/// Together with actionBottomLimit, IsActionable allows an action in Normal state only while
	/// the local Y lies between the two limits, both ends included.
	/// </summary>
	[BeginGroup("アクション関係"), SerializeField, DisplayName("アクション可能なY最大座標")]			private float		actionTopLimit					= 6f;				// アクション発動可能なY最大
	[SerializeField, DisplayName("アクション可能なY最小座標")]			private float		actionBottomLimit				= 0f;				// アクション発動可能なY最小
	[SerializeField, DisplayName("アクションゲージの最大値")]			private int			maxAction						= 100;				// アクションゲージの最大値
	[SerializeField, DisplayName("アクションゲージの回復速度")]			private float		actionRecovery					= 10f;				// アクションゲージの回復速度
	/// <summary>
	/// Multiplies the maximum gauge value to size the slider on screen; the gauge value itself is
	/// unaffected.
	/// </summary>
	[SerializeField, DisplayName("アクションゲージの拡大率")]			private float		actionScale						= 1f;				// アクションゲージの見た目の拡大率
	/// <summary>
	/// A per-second drain while the action is held, multiplied by deltaTime: 20 per second empties
	/// the default 100-point gauge in 5 seconds.
	/// </summary>
	[SerializeField, DisplayName("加速アクションの消費量")]				private int			turboCost						= 20;				// 加速アクションの消費量
	/// <summary>
	/// During an action Update never lets the X speed drop below this value.
	/// </summary>
	[SerializeField, DisplayName("加速アクションの最低速度")]			private float		turboMinSpeed					= 0f;				// 加速アクションの最低速度
	[DisplayName("加速アクションの加速度")]								[SerializeField]	private float		turboAcceleration				= 3f;				// 加速アクションの加速度
	/// <summary>
	/// During an action a lower Y speed is raised straight to this value, and a higher one is eased
	/// down toward it at turboFloatingSpeed per second.
	/// </summary>
	[DisplayName("加速アクションの浮き速度")]							[SerializeField]	private float		turboFloating					= 3f;				// 加速アクション時の浮き速度の初期値
	[SerializeField, DisplayName("加速アクションの浮き減速")]			private float		turboFloatingSpeed				= 1f;				// 加速アクションの浮き減速値
	/// <summary>
	/// Set on every action end; IsActionable refuses a new action until Update has counted this
	/// down to exactly zero.
	/// </summary>
	[SerializeField, DisplayName("アクションのクールタイム")]			private float		turboCoolTime					= 0.5f;				// アクション終了からまた開始できるまでのクールタイム

	[SerializeField, DisplayName("アクション開始の効果音"), DisallowNullOrEmpty]			private AudioClip	actionStartSound				= null;				// アクション開始の効果音
	[SerializeField, DisplayName("アクション中の効果音"), DisallowNullOrEmpty]				private AudioClip	actionLoopSound					= null;				// アクション中の効果音
	[SerializeField, DisplayName("アクション終了の効果音"), DisallowNullOrEmpty]			private AudioClip	actionEndSound					= null;				// アクション終了の効果音
	[SerializeField, DisplayName("地面衝突の効果音"), DisallowNullOrEmpty]				private AudioClip	groundSound						= null;				// 地面衝突の効果音

	/// <summary>
	/// From this combo count on, Move scales velocity by 1 + feverSpeed × (ComboCount − feverCount
	/// + 1), with the multiplier capped at feverUpLimit; combo 5 with the defaults gives 3 and a
	/// factor of 1.15.
	/// </summary>
	[BeginGroup("フィーバー関係"), SerializeField, DisplayName("フィーバーするコンボ数")]		private int			feverCount						= 3;				// フィーバー演出が発生するコンボ数
	[SerializeField, DisplayName("フィーバー中の加速倍率")]				private float		feverSpeed						= 0.05f;			// フィーバー中の加速倍率
	[SerializeField, DisplayName("フィーバー加速の最大数")]				private int			feverUpLimit					= 10;				// フィーバー加速の最大数

	/// <summary>
	/// Combos at an exact multiple of this value show the fever view and make IsBonusable true;
	/// BeginBonus divides the combo by it, so combo 20 gives 2 bonus items.
	/// </summary>
	[BeginGroup("ボーナス関係"), SerializeField, DisplayName("ボーナスが発生するコンボ数")]	private int			bonusCount						= 10;				// ボーナス演出が発生するコンボ数
	[SerializeField, DisplayName("ボーナスエリアのBGM"), DisallowNullOrEmpty, DrawStringList(typeof(SoundDefine),"BgmNameList")]				private string		bonusBGM						= string.Empty;		// ボーナスエリアで使用するBGM
	/// <summary>
	/// X is added to the camera X in OnBonusSetup, Y is both the bonus start height and the exit
	/// threshold checked in Update, and Z is applied in OnCutinCallback.
	/// </summary>
	[SerializeField, DisplayName("ボーナス時に変更する座標")]			private Vector3		bonusPosition					= new Vector3(5, -5, -20);	// ボーナス演出の時に変更する座標
	[SerializeField, DisplayName("ボーナス開始の発射速度")]				private float		bonusShootSpeed					= 20;				// ボーナス開始の発射時の速度
	/// <summary>
	/// Rotated by the negated angle about Z, so it turns clockwise from straight up: 30 degrees at
	/// speed 20 launches at about (10, 17.3).
	/// </summary>
	[FloatClamp(0, 360, true), SerializeField, DisplayName("ボーナス開始の発射角度")]	private float		bonusShootAngle					= 30f;				// ボーナス開始の発射時の角度
	[SerializeField, DisplayName("ボーナス開始のイベント")]				private EventManager	eventBonusIn					= null;				// ボーナス開始時のイベント
	/// <summary>
	/// The absolute Y the bullet is placed at in OnBonusFinished before it is launched again.
	/// </summary>
	[SerializeField, DisplayName("ボーナス終了の戻り高度")]				private float		bonusFinishHeight				= 30;				// ボーナス終了の戻り高度
	[SerializeField, DisplayName("ボーナス終了の発射速度")]				public float		bonusFinishSpeed				= 10;				// ボーナス終了の発射時の速度
	/// <summary>
	/// Used like bonusShootAngle: the default 90 turns straight up into (1, 0), a horizontal launch
	/// at bonusFinishSpeed.
	/// </summary>
	[FloatClamp(0, 180, true), DisplayName("ボーナス終了の発射角度")]	public float		bonusFinishAngle				= 90;				// ボーナス終了の発射時の角度
	[SerializeField, DisplayName("ボーナス終了のイベント")]				private EventManager	eventBonusOut					= null;				// ボーナス終了時のイベント
	/// <summary>
	/// When true, OnBonusSetup refills "NowAction" to "MaxAction".
	/// </summary>
	[DisplayName("突入時にアクション全回復")]							public bool			bonusInActionMax				= true;				// ボーナス突入時にアクションゲージを回復するか
	[DisplayName("戻り時にアクション全回復")]							public bool			bonusOutActionMax				= true;				// ボーナス終了時にアクションゲージを回復するか

	/// <summary>
	/// Distance per collected book: the run target lies books × this value ahead on X, after the
	/// costume's CorrectParamater is applied.
	/// </summary>
	[BeginGroup("しゅっしゅぽっぽモード関係"), SerializeField, DisplayName("写真集の移動距離")]		private float		runDistance					= 5;				// しゅっしゅぽっぽ一冊あたりの距離
	/// <summary>
	/// runSpeed is reset to this value whenever OnRunStart begins running.
	/// </summary>
	[SerializeField, DisplayName("移動初速度")]							private float		runInitSpeed					= 5;
	[SerializeField, DisplayName("移動加速度")]							private float		runAccel						= 1;				// しゅっしゅぽっぽの移動加速度
	/// <summary>
	/// Cap for runSpeed; with the defaults, speed rises from 5 by 1 per second and would reach 300
	/// only after 295 seconds.
	/// </summary>
	[SerializeField, DisplayName("移動最大速度")]						private float		runMaxSpeed						= 300;				// しゅっしゅぽっぽの最大速度

	[BeginGroup("外部参照 (編集できません)"), SerializeField, DisplayName("カメラ"), DisallowNullOrEmpty]				private GameCamera		gameCamera						= null;				// プレイ中のカメラ
	[SerializeField, DisplayName("地面接触エフェクト"), DisallowNullOrEmpty]			private GameObject	groundEffect					= null;				// 地面衝突時のエフェクト
	[SerializeField, DisplayName("障害物接触エフェクト"), DisallowNullOrEmpty]			private GameObject	obstacleEffect					= null;				// 障害物衝突時のエフェクト
	[SerializeField, DisplayName("高速エフェクト"), DisallowNullOrEmpty]					private GameObject	hispeedEffect					= null;				// 高速エフェクト
	[SerializeField, DisplayName("アクションエフェクト"), DisallowNullOrEmpty]			private GameObject	actionEffect					= null;				// アクションエフェクト
	[SerializeField, DisplayName("アクションエフェクト改"), DisallowNullOrEmpty, Tooltip("アクションゲージ無限時に発生するアクションエフェクトです。")] private GameObject	actionInfinityEffect			= null;				// アクションゲージ無限時のエフェクト
	/// <summary>
	/// Created in OnResume only while avoidCount is positive, and destroyed when IsStopCancel
	/// spends the last avoid or the bullet stops.
	/// </summary>
	[SerializeField, DisplayName("強制停止回避エフェクト"), DisallowNullOrEmpty]			private GameObject	avoidEffect						= null;				// 強制停止回避エフェクト
	[SerializeField, DisplayName("アイテム吸引エフェクト"), DisallowNullOrEmpty]			private GameObject	absorbEffect					= null;				// アイテム吸引エフェクト
	[SerializeField, DisplayName("ブーストエフェクト"), DisallowNullOrEmpty]				private GameObject	boostEffect						= null;				// ブーストエフェクト
	[SerializeField, DisplayName("走るエフェクト"), DisallowNullOrEmpty]					private GameObject	runEffect						= null;				// 走るエフェクト
	[SerializeField, DisplayName("本を落とすエフェクト"), DisallowNullOrEmpty]			private GameObject	bookEffect						= null;				// 本を落とすエフェクト
	[SerializeField, DisplayName("障害物から発射された台詞"), DisallowNullOrEmpty]		private GameObject	jumpEffect						= null;				// コスチュームお気に入りで発生
	[SerializeField, DisplayName("コンボ表示"), DisallowNullOrEmpty]					private GameObject	comboView						= null;				// コンボ表示
	[SerializeField, DisplayName("フィーバー表示"), DisallowNullOrEmpty]				private GameObject	feverView						= null;				// フィーバー文字表示
	[SerializeField, DisplayName("停止のイベント")]										private EventManager	eventStop						= null;				// 停止時のイベント
	[SerializeField, DisplayName("ゲーム終了のイベント"), DisallowNullOrEmpty]			private EventManager	eventFinish						= null;				// ゲーム終了のイベント
	[SerializeField, DisplayName("アクションゲージ"), DisallowNullOrEmpty]				private UISlider		actionGauge						= null;				// アクションゲージ
	[SerializeField, DisplayName("アクションゲージ (有効)"), DisallowNullOrEmpty]		private Transform		actionGaugeEnable				= null;				// アクションゲージの有効バー
	[SerializeField, DisplayName("アクションゲージ (無効)"), DisallowNullOrEmpty]		private Transform		actionGaugeDisable				= null;				// アクションゲージの無効バー
	/// <summary>
	/// OnStart reads its starting radius as the base size; OnResume rescales it for costume and
	/// accessories.
	/// </summary>
	[SerializeField, DisplayName("アイテム吸引範囲"), DisallowNullOrEmpty]				private SphereCollider	absorbCollider					= null;				// アイテム吸引範囲
	/// <summary>
	/// Invoked with its own targets when the application returns from a pause while the button is
	/// active.
	/// </summary>
	[SerializeField, DisplayName("ポーズボタン"), DisallowNullOrEmpty]					private ButtonEventInvoker	eventPause					= null;				// ポーズボタン
	
	[BeginGroup("サウンド"), SerializeField, DisplayName("通常時のBGM"), DisallowNullOrEmpty, DrawStringList(typeof(SoundDefine),"BgmNameList")]			private string		defaultBGM						= string.Empty;		// 通常時のBGM
	[SerializeField, DisplayName("終了時のBGM"), DisallowNullOrEmpty, DrawStringList(typeof(SoundDefine),"BgmNameList")]				private string		finishBGM						= string.Empty;		// 終了時のBGM
	[SerializeField, DisplayName("しゅっしゅぽっぽのBGM"), DisallowNullOrEmpty, DrawStringList(typeof(SoundDefine),"BgmNameList")]		private string		runBGM							= string.Empty;		// しゅっしゅぽっぽのBGM
	[SerializeField, DisplayName("走る効果音"), DisallowNullOrEmpty]					private AudioClip	runSound						= null;				// 走る効果音
	[SerializeField, DisplayName("ボーナス突入の効果音"), DisallowNullOrEmpty]			private AudioClip	bonusSound						= null;				// ボーナス突入時の効果音
	[SerializeField, DisplayName("吸引の効果音"), DisallowNullOrEmpty]					private AudioClip	absorbSound						= null;				// 吸引アクセサリー機能で発生する効果音
	#endregion

	private State				state							= State.Stop;	// 現在の状態
	/// <summary>
	/// Set to true only by Stop and cleared by OnResume; while true, landing zeroes Y instead of
	/// bouncing and IsActionable stays false.
	/// </summary>
	private bool				isStopped						= false;		// 地面に着陸して停止したか
	/// <summary>
	/// Taken from the costume model that OnResume instantiates; Play and the IsAction setter need
	/// it to be set.
	/// </summary>
	private SmoothMoves.BoneAnimation boneAnimation				= null;			// ボーンアニメーションを扱うもの
	/// <summary>
	/// Backing field of IsAction; the setter pairs effects, sounds and animations with every
	/// change, so changes should go through IsAction.
	/// </summary>
	private bool				action							= false;		// アクション中か
	private GameObject			createdActionEffect				= null;			// 作成されたアクションエフェクト
	private SoundObject			createdActionSound				= null;			// 鳴らされているアクション中のサウンドオブジェクト
	private GameObject			createdRunEffect				= null;			// 作成された走るエフェクト
	private CostumeAsset		asset							= null;			// 現在のコスチュームのアセットデータ
	/// <summary>
	/// Captured once in OnStart, so each OnResume scales from the base radius rather than from the
	/// last scaled one.
	/// </summary>
	private float				originAbsorbSize				= 0;			// 通常時の吸引距離
	/// <summary>
	/// Summed from the equipped accessories in OnResume; IsStopCancel spends one per avoided stop.
	/// </summary>
	private int					avoidCount						= 0;			// 強制停止回避使用回数
	private GameObject			createdAvoidEffect				= null;			// 作成された強制停止回避エフェクト
	private GameObject			createdAbsorbEffect				= null;			// 作成された吸引エフェクト
	private SoundObject			createdAbsorbSound				= null;			// 鳴らされている吸引サウンドオブジェクト
	private Vector3				velocity						= Vector3.zero;	// 移動力
	/// <summary>
	/// Seconds of boost left; Update counts it down and ends the boost at zero.
	/// </summary>
	private float				boostTime						= 0;			// ブースト時間
	/// <summary>
	/// IsBoost reports whether this object exists, so this reference is the only boost flag.
	/// </summary>
	private GameObject			createdBoostEffect				= null;			// 作成されたブーストエフェクト
	/// <summary>
	/// Target position of run mode, set by OnRunStart.
	/// </summary>
	private Vector3				moveTo							= Vector3.zero;	// プレイヤーの移動先座標
	private float				runSpeed						= 0;			// しゅっしゅぽっぽ時のプレイヤーの現在速度
	private SoundObject			createdRunSound					= null;			// しゅっしゅぽっぽ時に鳴らされている走る音のサウンドオブジェクト
	/// <summary>
	/// Divisor Update uses to turn the distance still ahead into the count of books remaining.
	/// </summary>
	private float				runOneBookDistance				= 0;			// 写真集一冊分の距離
	/// <summary>
	/// Seconds until another action may start; zero means ready.
	/// </summary>
	private float				actionCoolTime					= 0;			// アクション発動待ち時間
	/// <summary>
	/// Float total, so fractional gains add up: three gains of 0.4 make 1.2, and "GetMoney" shows
	/// its floor, 1.
	/// </summary>
	private float				money							= 0;			// マネーの高精度保有量
	private float				absorbSpeed						= 0;			// アイテム吸引スピード値
	/// <summary>
	/// Number of items that can be drawn in at once, summed from accessories and the costume; zero
	/// makes AddAbsorbItem refuse every item.
	/// </summary>
	private int					absorbMax						= 0;			// 同時に吸引できる数
	private int					absorbCount						= 0;			// 現在吸引している数
	private List<GameItemObject> absorbItems					= null;			// 現在吸引しているアイテム
	/// <summary>
	/// Remembered by OnHitObstacle so that OnCutinCallback can shift that obstacle when the bullet
	/// has stopped.
	/// </summary>
	private GameObstacleObject	lastHitObstacle					= null;			// 最後に衝突した障害物
	private GameObject			createdHispeedEffect			= null;			// 高速エフェクト
	/// <summary>
	/// True from the first counted hit until OnCutinCallback; while true, the bullet cannot stop,
	/// actions are refused, and further hits return false.
	/// </summary>
	private bool				productionState					= false;		// 演出中状態
	/// <summary>
	/// Half the collider's height, refreshed only while the collider is enabled, so the landing
	/// test keeps the last measured value while it is disabled.
	/// </summary>
	private float				colliderRadius					= 16;			// コライダー半径
	private GameObject			createdJumpEffect				= null;			// コスチュームお気に入りで発生するセリフ
	/// <summary>
	/// The last name passed to Play, including queued ones; rotation, the jump line and landing
	/// choices test it.
	/// </summary>
	private string				lastAnimationName				= null;			// 最後に再生されたアニメーションの名称


	/// <summary>
	/// アプリケーションの中断状態が変更された際のコールバック
	/// </summary>
	/// <param name='pause'>中断中ならtrue</param>
	void OnApplicationPause( bool pause )
	{
		// Acts only when the application resumes (pause is false) and the pause button is active
		// in the hierarchy, firing that button's event on its targets.
		if( pause == false && eventPause.gameObject.activeInHierarchy )
		{
			eventPause.EventInvoke( eventPause.targets );
		}
	}
	
	#endregion

	#region Mono.

	/// <summary>
	/// 起動
	/// </summary>
	protected override void OnAwake()
	{
		// Looks up the worn costume's asset name; many members read asset, so this must run before
		// them.
		string assetName = ServerData.costumeAssets[ServerData.wearCostume];
		asset = AssetBundleManager.GetObject<CostumeAsset>( assetName );
	}

	/// <summary>
	/// 開始
	/// </summary>
	protected override void OnStart()
	{
		originAbsorbSize = absorbCollider.radius;
	}
	
	/// <summary>
	/// 復活
	/// </summary>
	protected override void OnResume()
	{
		// 必要なオブジェクトを複製する
		GameObject bullet = ObjectManager.Instantiate( asset.gameBulletObject, transform, true );
		// The BoneAnimation is searched for among the instantiated model's children.
		boneAnimation = bullet.GetComponentInChildren<SmoothMoves.BoneAnimation>();
		// The jump line is created once per resume and kept hidden; Play restarts or hides it.
		createdJumpEffect = ObjectManager.Instantiate( jumpEffect, transform, true );
		createdJumpEffect.SetActive( false );
		// Play uses both boneAnimation and createdJumpEffect, so both must be set before this
		// call.
		Play( "stand" );

		// プレイヤーの座標を地面の少し上に移動
		var pos = Vector3.zero;
		// Puts the center half the collider height above the ground so the bottom rests on it:
		// ground −3 and height 2 give Y −2; X and Z become zero.
		pos.y = groundPosition + collider.bounds.size.y / 2;
		transform.position = pos;

		// 各値を初期化
		state = State.Stop;
		// All per-run state returns to its start values, so the same object can be replayed by
		// another resume.
		isStopped = false;
		velocity = Vector3.zero;
		boostTime = 0f;
		createdBoostEffect = null;
		actionCoolTime = 0f;
		absorbSpeed = 0;
		absorbMax = 0;
		absorbCount = 0;
		// A new empty list on each resume, so no item from an earlier run stays listed.
		absorbItems = new List<GameItemObject>();
		avoidCount = 0;
		productionState = false;

		// フリー変数を初期化
		FreeValue.Set( "Distance", 0 );
		// These keys restart at zero for the new run; money is reset together with "GetMoney" so
		// the float total and the shown value agree.
		FreeValue.Set( "GetRun", 0 );
		FreeValue.Set( "GetMoney", 0 );
		this.money = 0;
		FreeValue.Set( "ComboCount", 0 );
		comboView.SetActive( false );
		feverView.SetActive( false );
		
		// アクセサリー効果を適用する
		float actionGaugeValue = 1;
		// Accessory effects combine differently: gauge factors add their amounts above 1 (1.2 and
		// 1.3 give 1.5) while absorb scales multiply (1.5 and 2 give 3).
		float absorbScale = 1;
		// "UseItem" holds comma-separated accessory keys; RemoveEmptyEntries drops blanks left by
		// doubled or trailing commas.
		string[] useItems = FreeValue.Get<string>( "UseItem" ).Split( new string[]{ "," }, System.StringSplitOptions.RemoveEmptyEntries );
		foreach ( string useItem in useItems )
		{
			string assetName = ServerData.accessoryAssets[useItem];
			var accessoryAsset = AssetBundleManager.GetObject<AccessoryAsset>( assetName );
			avoidCount += accessoryAsset.avoidCount;
			actionGaugeValue += accessoryAsset.actionGauge - 1;
			absorbScale *= accessoryAsset.absorbScale;
			absorbSpeed += accessoryAsset.absorbSpeed;
			absorbMax += accessoryAsset.absorbCount;
		}

		// アクションゲージを調整する
		action = false;
		// The costume-corrected maximum times the accessory factor becomes both the maximum and
		// the current gauge, so each run starts with a full gauge.
		float maxActionValue = asset.CorrectParamater( CostumeAsset.UseParameter.MaxAction, maxAction ) * actionGaugeValue;
		FreeValue.Set( "NowAction", maxActionValue );
		FreeValue.Set( "MaxAction", maxActionValue );
		// The slider's length follows the maximum times actionScale.
		Utility.ChangeSliderSize( actionGauge, maxActionValue * actionScale );

		// 吸引距離を設定する
		absorbCollider.radius = asset.CorrectParamater( CostumeAsset.UseParameter.AbsorbSize, originAbsorbSize ) * absorbScale;
		// The costume's own absorb speed and count are added only when the costume uses the
		// AbsorbSize parameter.
		if ( asset.IsUse( CostumeAsset.UseParameter.AbsorbSize ) )
		{
			absorbSpeed += asset.CurrentParamater().absorbSpeed;
			absorbMax += asset.CurrentParamater().absorbCount;
		}

		// 強制停止回避効果を表示
		if ( avoidCount > 0 )
		{
			// The avoid effect is shown only when at least one avoid is available.
			createdAvoidEffect = ObjectManager.Instantiate( avoidEffect, transform, true );
		}

		// 吸収エフェクトを再生
		if ( absorbScale != 1 )
		{
			// Shown only when accessories changed the absorb scale; costume scaling alone does not
			// create it.
			createdAbsorbEffect = ObjectManager.Instantiate( absorbEffect, absorbCollider.transform, true );
			// Sized to the collider's world bounds, so it matches the scaled radius.
			createdAbsorbEffect.transform.localScale = absorbCollider.bounds.size;
			createdAbsorbSound = SoundPlayer.PlaySe( absorbSound, true );
		}
		// コライダーを可視化
		GameDebug.Instance.CreateColliderPrimitive( gameObject, GameDebug.ColliderVisible.Bullet );
		// Debug shapes are created for both colliders, then both colliders are switched off;
		// collision resumes only when VisibleCollider(true) runs, as in OnBonusStarted and
		// OnCutinCallback.
		GameDebug.Instance.CreateColliderPrimitive( absorbCollider.gameObject, GameDebug.ColliderVisible.Absorb );
		VisibleCollider( false );
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		// プレイヤーの位置を毎回取得しているのは高速化の為
		Transform transformCached = transform;

		// アクションゲージの表示制御
		if ( IsActionable || action || ( GameShooter.Instance != null && GameShooter.Instance.enabled ) )
		{
			// The gauge bar is swapped only when the wanted foreground differs from the current
			// one, so Show, Hide and SetForeground run once per change instead of every frame.
			if ( actionGauge.foreground != actionGaugeEnable )
			{
				VisibleManager.Show( actionGaugeEnable.gameObject );
				VisibleManager.Hide( actionGaugeDisable.gameObject );
				actionGauge.SetForeground( actionGaugeEnable );
			}
		}
		else if ( actionGauge.foreground != actionGaugeDisable )
		{
			VisibleManager.Hide( actionGaugeEnable.gameObject );
			VisibleManager.Show( actionGaugeDisable.gameObject );
			actionGauge.SetForeground( actionGaugeDisable );
		}

		// 状態による場合分け、情報が無いかターゲットがまだ飛んでいる時
		if ( state == State.Stop ) return;
		if ( state == State.Finish ) return;
		if ( state == State.ChangeWait ) return;
		if ( GameObstacleManager.Instance != null && GameObstacleManager.Instance.IsCutin ) return;

		// プレイヤーがボーナスに移動しきるまでの場合
		if ( state == State.ChangeEffect )
		{
			// 恒久的に画面位置から離れないように調整する
			Utility.Operation.SetPositionY( transformCached, GameCamera.Instance.transform.position.y );
			// No physics or gauge change happens during ChangeEffect.
			return ;
		}
		// 現在プレイヤーが「しゅっしゅぽっぽ」発動中の場合
		if ( state == State.RunStart || state == State.RunMove )
		{
			// 移動速度を設定
			runSpeed += runAccel * Time.deltaTime;
			// runSpeed grows by runAccel per second from runInitSpeed and never passes
			// runMaxSpeed.
			if ( runSpeed > runMaxSpeed )
			{
				runSpeed = runMaxSpeed;
			}

			// 目的座標まで移動する
			transformCached.position = Vector3.MoveTowards( transformCached.position, moveTo, runSpeed * Time.deltaTime );

			// 一冊取得毎にエフェクトを再生する
			float localPositionX = transformCached.localPosition.x;
			// The count of books still ahead: with a target 15 units away and 5 units per book it
			// starts at 3 and becomes 2 once less than 15 remains.
			int runResult = Mathf.FloorToInt( ( moveTo.x - localPositionX ) / runOneBookDistance );
			// Each time that count drops, the shared value is updated and one book effect is
			// spawned at the bullet.
			if ( FreeValue.Get<int>( "GetRunFinish" ) != runResult )
			{
				FreeValue.Set( "GetRunFinish", runResult );
				ObjectManager.Instantiate( bookEffect, transformCached.position, null, true );
			}

			// 移動距離に応じて飛距離などを設定する
			SetDistance( Mathf.FloorToInt( Mathf.Abs( localPositionX ) ) );
			
			// 観察点まで移動したら演出を開始する
			if ( transformCached.position == moveTo )
			{
				// MoveTowards returns the target exactly once it is within one step, so this
				// equality test does become true.
				FreeValue.Set( "GetRunFinish", 0 );

				// 終了演出を発動
				Play( "kime" );
				eventFinish.EventExecute();
				ObjectManager.Destroy( createdRunEffect );
				if ( createdRunSound != null )
				{
					createdRunSound.Stop();
				}
				SoundPlayer.StopBgm( 0 );
				SoundPlayer.PlayBgm( finishBGM );
				// The same finish steps as OnRunCancel and the zero-book case of OnRunStart: final
				// pose, finish event, effects stopped, finish BGM and the total score updated.
				GameScore.UpdateTotalScore();

				state = State.Finish;
			}

			// Run mode skips all flight physics below.
			return ;
		}

		// ゲームプレイ中な場合
		
		// アクション開始するまでの間経過時間を減らしていく
		if ( actionCoolTime != 0 )
		{
			// Clamped to exactly zero because IsActionable tests the value against zero with !=.
			actionCoolTime -= Time.deltaTime;
			if ( actionCoolTime <= 0 )
			{
				actionCoolTime = 0;
			}
		}

		// ブーストが終了した場合は、ブースト速度を終了
		if ( IsBoost )
		{
			boostTime -= Time.deltaTime;
			if ( boostTime <= 0 )
			{
				boostTime = 0;
				// Setting IsBoost false destroys the boost effect, which is what ends the boost.
				IsBoost = false;
			}
		}

		// 空気抵抗を適用する
		if ( FU2Behaviour<AbilityRocket>.Instance.IsPlaying == false && IsBoost == false )
		{
			// Drag subtracts a fixed amount per second, not a share of the speed: airDrag 1 takes
			// X speed 10 to 9 after a second; rocket and boost skip it.
			velocity.x -= asset.CorrectParamater( CostumeAsset.UseParameter.AirDrag, airDrag ) * Time.deltaTime;
		}
		// 重力を適用する
		if ( FU2Behaviour<AbilityRocket>.Instance.IsPlaying == false && IsBoost == false )
		{
			// Gravity lowers Y speed by a fixed rate per second; it is also skipped during the
			// rocket ability or a boost.
			velocity.y -= asset.CorrectParamater( CostumeAsset.UseParameter.Gravity, gravity ) * Time.deltaTime;
		}
		
		// アクション演出中状態の場合
		if ( action )
		{
			// プレイヤーの加速度を加える
			velocity.x += asset.CorrectParamater( CostumeAsset.UseParameter.ActionSpeed, turboAcceleration ) * Time.deltaTime;
			// Thrust adds to X speed every second of the action, and the X speed is kept at least
			// turboMinSpeed.
			velocity.x = Mathf.Max( velocity.x, turboMinSpeed );
			
			// Y速度が一定未満だったら、アクション時の浮き速度まで引き上げる
			// 浮き速度より小さい場合、直線移動になるのはので判別で入れている
			float turboFloatingValue = asset.CorrectParamater( CostumeAsset.UseParameter.ActionFloating, turboFloating );
			// With a floating value of 3, a Y speed of −5 jumps to 3, while a Y speed of 6 eases
			// down to 5 after one second at the default rate.
			if ( velocity.y < turboFloatingValue )
			{
				velocity.y = turboFloatingValue;
			}
			else
			{
				// アクション上昇時の浮き速度を減算する
				velocity.y = Mathf.MoveTowards( velocity.y, turboFloatingValue, turboFloatingSpeed * Time.deltaTime );
			}

			// アクションサウンドが停止していたら、再生する
			if ( createdActionSound == null )
			{
				// The start sound is also kept in createdActionSound, so the looping sound starts
				// only once that field is null.
				createdActionSound = SoundPlayer.PlaySe( actionLoopSound, true );
			}
			
			// アクション演出中の消費ゲージの減算をする
			float actionValue = FreeValue.Get<float>( "NowAction" );
			// While the infinite-action ability plays, the gauge is not drained.
			if ( FU2Behaviour<AbilityActionInfinite>.Instance.IsPlaying == false )
			{
				actionValue -= asset.CorrectParamater( CostumeAsset.UseParameter.ActionCost, turboCost ) * Time.deltaTime;
			}

			// 0以下になったら、アクションを中断する
			if ( actionValue <= 0f )
			{
				actionValue = 0f;
				// Going through IsAction ends the action fully: cooldown, effect removal, sounds
				// and the reverse animation.
				IsAction = false;
			}
			
			// アクションゲージを反映する
			FreeValue.Set( "NowAction", actionValue );
		}
		else
		{
			// アクション演出中じゃない場合は、ゲージを増加させていく
			float actionValue = FreeValue.Get<float>( "NowAction" );
			// Recovery is per second and capped at "MaxAction": 10 per second refills an empty
			// 100-point gauge in 10 seconds.
			actionValue += asset.CorrectParamater( CostumeAsset.UseParameter.ActionRecovery, actionRecovery ) * Time.deltaTime;
			float maxActionValue = FreeValue.Get<float>( "MaxAction" );
			// 最大値を超えるようだったら調整する
			if ( actionValue > maxActionValue ) 
			{
				actionValue = maxActionValue;
			}
			// アクションゲージを反映する
			FreeValue.Set( "NowAction", actionValue );
		}
		
		// ブースト中の場合は速度の最大値を無視する
		if ( IsBoost == false )
		{
			// Outside a boost, X speed is held between 0 and the costume-corrected maximum, so
			// drag cannot reverse the bullet and thrust cannot exceed the cap.
			float maxSpeedValue = asset.CorrectParamater( CostumeAsset.UseParameter.MaxSpeed, maxSpeed );
			velocity.x = Mathf.Clamp( velocity.x, 0, maxSpeedValue );
		}
		
		// ロケット発動中の場合は、ロケットから座標を受け取る
		if ( FU2Behaviour<AbilityRocket>.Instance.IsPlaying )
		{
			// The rocket replaces the whole velocity after the clamp, so its speed is not limited
			// by maxSpeed.
			velocity = FU2Behaviour<AbilityRocket>.Instance.Velocity;
		}

		// 移動する
		transformCached.localPosition += velocity * Time.deltaTime;
		
		// 一定の高さより上に行けないようにする
		if ( transformCached.position.y > skyPosition )
		{
			// Only Y is corrected here; velocity is left unchanged.
			Utility.Operation.SetPositionY( transformCached, skyPosition );
		}

		// 移動距離に応じて飛距離などを振り分ける
		SetDistance( Mathf.FloorToInt( Mathf.Abs( transformCached.localPosition.x ) ) );
		
		// 高速状態なら回転を大きくする
		if ( lastAnimationName == "down" && boneAnimation.IsPlaying( "to_turbo" ) == false )
		{
			// Spin applies only once "down" is the last animation and to_turbo has finished; the
			// model's Z angle drops by sqrMagnitude × speedRotate per second.
			Vector3 ea = boneAnimation.transform.localEulerAngles;
			ea.z -= velocity.sqrMagnitude * speedRotate * Time.deltaTime;
			boneAnimation.transform.localEulerAngles = ea;
			
		}
		// 高速状態だったら高速エフェクトを出す
		if ( velocity.sqrMagnitude >= ( hispeed * hispeed ) )
		{
			// Only one high-speed effect exists at a time.
			if ( createdHispeedEffect == null )
			{
				createdHispeedEffect = ObjectManager.Instantiate( hispeedEffect, transformCached, true ) ;
			}
		}
		else if ( createdHispeedEffect != null )
		{
			// When the speed falls, the effect's EventInvoker is enabled and the effect is
			// detached so it stays in the world; clearing the field lets the next burst of speed
			// create a new one.
			createdHispeedEffect.GetComponent<EventInvoker>().enabled = true;
			createdHispeedEffect.transform.parent = null;
			createdHispeedEffect = null;
		}

		// コライダーの半径を取得
		if ( collider.enabled )
		{
			// Half the bounds height is taken only while the collider is enabled.
			colliderRadius = collider.bounds.size.y * 0.5f;
		}
		// Landing and stopping are checked only in Normal state; Bonus has its own exit test
		// below.
		if ( state == State.Normal )
		{
			// 地面より移動ベクトルの方が現在値より下だったら地面に着陸している
			if ( transformCached.position.y - colliderRadius < groundPosition && velocity.y <= 0 )
			{
				// Landing requires both that the collider's bottom is below ground and that the
				// bullet is not rising; the bottom is then snapped onto the ground.
				Utility.Operation.SetPositionY( transformCached, groundPosition + colliderRadius );

				// コンボをリセットする(ボーナスに突入した場合このメソッドは通らない)
				FreeValue.Set( "ComboCount", 0 );
				// Every ground contact resets the combo, so combos chain only between landings.
				comboView.SetActive( false );
				feverView.SetActive( false );

				// 離れ台だった場合
				if ( lastAnimationName == "kancho_after" )
				{
					// "kancho_after" is switched to "down" on landing.
					Play( "down" );
				}
				
				// 地面に落下した際のビジュアル演出と少しの落下速度があった場合はSEを再生する
				if ( Mathf.Abs( velocity.y ) >= 1 )
				{
					// Effect and sound play only when the vertical speed is at least 1, so
					// near-resting contacts stay silent.
					Vector3 entryPosition = transformCached.position;
					entryPosition.y = groundPosition;
					ObjectManager.Instantiate( groundEffect, entryPosition, null, true );
					SoundPlayer.PlayOneShot( groundSound, 1 );
				}

				// 速度を跳ね返す
				if ( isStopped )
				{
					// A bullet stopped by Stop does not bounce.
					velocity.y = 0;
				}
				else
				{
					// Bounce: Y is inverted and then the whole vector is scaled, using the Giant
					// ability's factor while it plays.
					velocity.y *= -1;
					if ( FU2Behaviour<AbilityGiant>.Instance.IsPlaying )
					{
						velocity *= FU2Behaviour<AbilityGiant>.Instance.GroundDeceleration;
					}
					else
					{
						velocity *= groundDeceleration;
					}
				}
				
				// 地面に差し掛かった際に前方向の速度が存在していなかった場合は停止する
				if ( Mathf.Abs( velocity.x ) < 0.001f && Mathf.Abs( velocity.y ) < 0.8f && productionState == false )
				{
					// 停止処理
					state = State.Stop;
					// Reached when X speed is nearly zero and the bounced Y speed is under 0.8
					// outside a hit sequence: a landing at −1.5 with the default factor bounces at
					// 0.75 and stops here, which removes avoid and absorb visuals.
					ObjectManager.Destroy( createdAvoidEffect );
					ObjectManager.Destroy( createdAbsorbEffect );
					if ( createdAbsorbSound != null )
					{
						createdAbsorbSound.Stop();
					}
					SoundPlayer.StopBgm( 2 );
					
					// 立つアニメーションを設定
					if (isStopped == false)
					{
						// A bullet stopped through Stop keeps its current animation instead of
						// standing.
						Play( "stand" );
					}

					// The number of collected books is copied to "GetRunFinish" before eventStop
					// runs.
					FreeValue.Set( "GetRunFinish", FreeValue.Get<int>( "GetRun" ) );

					// イベントを発生させる
					eventStop.EventExecute();
				}
			}
		}
		// ボーナス状態の場合は規定の座標に戻ったらボーナスを終了させる
		else if ( state == State.Bonus )
		{
			// ボーナス終了に達する高度になったらボーナスを終了させる
			if ( transformCached.position.y < bonusPosition.y )
			{
				// The bonus ends once the bullet falls below the bonus start height; in
				// ChangeWait, Update then freezes it.
				state = State.ChangeWait;
				
				SoundPlayer.StopBgm( 1 );
				
				// ボーナス終了のイベント
				eventBonusOut.EventExecute();
			}
		}
	}
	
	#endregion

	#region Event.

	/// <summary>
	/// 障害物に衝突した
	/// </summary>
	/// <returns>hitEffectの値を返す</returns>
	/// <param name="obstacle">障害物オブジェクトクラス</param>
	/// <param name='hitEffect'>true ならヒットエフェクトを発生させる</param>
	/// <param name='comboContinue'>true ならコンボを継続する</param>
	/// <param name='zoom'>true ならズームイン演出を発生させる</param>
	public bool OnHitObstacle( GameObstacleObject obstacle, bool hitEffect, bool comboContinue, bool zoom )
	{
		// The offset points toward the obstacle with the length of the sphere's radius, placing
		// the impact effect on the bullet's surface; the cast requires a SphereCollider.
		Vector3 diff = obstacle.transform.position - transform.position;
		diff = diff.normalized * (( (SphereCollider) collider).radius ) ;
		
		// プレイヤーと障害物の位置からピッタリ端に位置するように計算して衝突エフェクトを発生させる
		ObjectManager.Instantiate
		( 
			obstacleEffect, transform.position + diff, null, true 
		);

		// 直進時のみヒットエフェクト効果、アクション時はエフェクトを考慮しない
		if ( hitEffect == false )
		{
			// With hitEffect false only the impact effect plays; combo, action and animation are
			// unchanged and false is returned.
			return hitEffect;
		}
		
		// Recorded before any state change so OnCutinCallback can use it later.
		lastHitObstacle = obstacle;
		
		// コンボ継続
		IsAction = false;
		if ( comboContinue )
		{
			// The combo grows by one per counted hit; from feverCount on, the combo view shows,
			// except at multiples of bonusCount, where the fever view shows instead (defaults: 3
			// to 9 combo, 10 fever).
			int comboCount = FreeValue.Get<int>( "ComboCount" ) + 1;
			FreeValue.Set( "ComboCount", comboCount );
			
			// フィーバー演出か
			if ( comboCount >= feverCount )
			{
				// ボーナスフィーバーか
				if ( comboCount % bonusCount == 0 )
				{
					VisibleManager.Hide( comboView );
					VisibleManager.Show( feverView );
					// Stop then Play restarts the animation from the beginning on each hit.
					feverView.animation.Stop();
					feverView.animation.Play();
				}
				else
				{
					VisibleManager.Show( comboView );
					VisibleManager.Hide( feverView );
					comboView.animation.Stop();
					comboView.animation.Play();
				}
			}
			else
			{
				comboView.SetActive( false );
				feverView.SetActive( false );
			}
		}
		else
		{
			// ゼロリセット
			FreeValue.Set( "ComboCount", 0 );
			comboView.SetActive( false );
			feverView.SetActive( false );
		}

		// ヒットモーション
		if ( zoom )
		{
			// The hit animation plays only when zoom is requested; OnCutinCallback later switches
			// "hit" to "down".
			Play( "hit" );
		}
		// Colliders stay off during the hit sequence; OnCutinCallback turns them back on unless
		// the bullet has stopped or is entering the bonus.
		VisibleCollider( false );
		
		// 障害物のズームイン演出
		if ( productionState == false )
		{
			// Only the first hit starts the sequence; hits that arrive while productionState is
			// true return false.
			productionState = true;
			// ズームを行うか
			if ( zoom )
			{
				// The zoom calls OnHitObstacleCallback when it finishes; without zoom the callback
				// runs at once.
				gameCamera.ZoomEffect( collider.transform, 0, OnHitObstacleCallback );
			}
			else
			{
				OnHitObstacleCallback();
			}
		}
		else
		{
			hitEffect = false;
		}

		return hitEffect ;
	}

	/// <summary>
	/// ヒット演出が終了した
	/// </summary>
	void OnHitObstacleCallback()
	{
		// 障害物から発射されて地面に着くまでの処理（台詞とか）
		if ( FU2Behaviour<GameObstacleManager>.Instance.Cutin( OnCutinCallback ) == false )
		{
			// When Cutin returns false no cut-in plays, so OnCutinCallback runs directly;
			// otherwise Cutin is given it as its callback.
			OnCutinCallback();
		}
	}
	
	/// <summary>
	/// カットインが終了した
	/// </summary>
	void OnCutinCallback()
	{
		// ヒットモーション
		if ( isStopped )
		{
			// A stopped bullet plays "genkotsu"; one still on "hit" goes to "down", and Play then
			// shows the jump line.
			Play( "genkotsu" );
		}
		// 直進した場合はしっぽを抑えて落下させる
		else if ( lastAnimationName == "hit" )
		{
			Play( "down" );
		}

		// 停止していた場合は、プレイヤーと障害物の端が接するように調整する
		if ( isStopped )
		{
			Vector3 obstaclePosition = lastHitObstacle.transform.position;
			// The obstacle is moved so that its near edge, half its width from its center, lies at
			// the bullet's center X.
			obstaclePosition.x = transform.position.x + lastHitObstacle.collider.bounds.size.x / 2;
			lastHitObstacle.transform.position = obstaclePosition;
		}

		// 演出状態解除
		productionState = false;
		
		// ボーナスに移行する場合
		if ( state == State.ChangeWait )
		{
			// ChangeWait here comes from BeginBonus, called during the hit sequence.
			IsAction = false;
			Play( "down" );
			
			// ボーナスのZ座標に移動
			Vector3 position = transform.position;
			// Only Z moves to the bonus plane here; OnBonusSetup sets the height.
			position.z = bonusPosition.z;
			transform.position = position;

			// 障害物のマーカーを非表示にする
			GameObstacleManager.Instance.ChangeMarker( false );
			
			// ボーナスのSEを再生
			SoundPlayer.PlayOneShot( bonusSound, 1 );
			
			// BGMを停止する
			SoundPlayer.StopBgm( 3 );
			
			// 高速エフェクトが存在している場合は強制的に削除
			if ( createdHispeedEffect != null )
			{
				// Destroyed outright here, rather than being detached as in Update.
				ObjectManager.Destroy( createdHispeedEffect );
				createdHispeedEffect = null;
			}
			
			// アイテム吸引を強制的に取りやめる
			CancelAbsorbItem();
			
			// アクション状態も解除しておく
			actionCoolTime = 0;
			
			// ボーナス移行開始のイベントを発生
			eventBonusIn.EventExecute();
			
			// ボーナス移行を開始する
			state = State.ChangeEffect;
		}
		else if ( isStopped == false )
		{
			// Collision resumes only when the bullet is neither stopped nor entering the bonus.
			VisibleCollider( true );
		}
	}

	/// <summary>
	/// ボーナスの事前準備
	/// </summary>
	void OnBonusSetup()
	{
		// 状態を変更する
		state = State.ChangeWait;
		
		// ボーナスの高さに移動する
		Vector3 position = transform.position;
		// Only Y changes here; X stays and Z was set in OnCutinCallback.
		position.y = bonusPosition.y;
		transform.position = position;
		
		// カメラの座標を変更する(Bulletだけ表示させるため)
		Utility.Operation.AddPositionX( GameCamera.Instance.transform, bonusPosition.x );
		// The camera gains "Layer 3" here, and OnBonusFinished removes it with &= ~, so these two
		// calls must stay paired.
		GameCamera.Instance.camera.cullingMask |= EnumMask.ToLayerMask( "Layer 3" );

		// アクション全回復するかどうか
		if ( bonusInActionMax )
		{
			// The refill uses the run's stored maximum, which already includes accessory and
			// costume factors.
			FreeValue.Set( "NowAction", FreeValue.Get<float>( "MaxAction" ) );
		}
	}
	
	/// <summary>
	/// イベントによりボーナスが開始された
	/// </summary>
	void OnBonusStarted()
	{
		// 上に方向移動させる
		Move( Quaternion.Euler( 0, 0, -bonusShootAngle ) * Vector3.up * bonusShootSpeed, false );
		
		// ボーナスのBGMを再生する
		SoundPlayer.PlayBgm( bonusBGM );

		// ボーナスの状態に入る
		state = State.Bonus;
		
		// ボーナス突入カウントを追加する
		FU2Behaviour<MissionManager>.Instance.AddBonusCount();

		// 衝突判定を開始する
		VisibleCollider( true );
	}
	
	/// <summary>
	/// イベントによりボーナスが終了した
	/// </summary>
	void OnBonusFinished()
	{
		// アクションを解除する
		IsAction = false;

		// 状態をノーマルに戻す
		state = State.Normal;
		
		// 地面に着くまでの待機
		Play( "down" );
		
		// アクション全回復するかどうか
		if ( bonusOutActionMax )
		{
			// The refill happens before the relaunch, so the gauge is full on leaving the bonus.
			FreeValue.Set( "NowAction", FreeValue.Get<float>( "MaxAction" ) );
		}
		
		// 通常状態のBGMに戻す
		SoundPlayer.PlayBgm( defaultBGM );

		// 障害物のマーカーを表示する
		GameObstacleManager.Instance.ChangeMarker( true );
		
		// カメラの表示レイヤーを戻す
		GameCamera.Instance.camera.cullingMask &= ~EnumMask.ToLayerMask( "Layer 3" );
		
		// ボーナスアイテムを停止させる
		FU2Behaviour<GameBonusManager>.Instance.Stop();

		// プレイヤーの座標を戻す
		Vector3 position = transform.position;
		// The bullet returns to the Z = 0 plane at bonusFinishHeight while keeping its X, then is
		// launched with fever enabled, so the combo multiplier can raise this speed.
		position.y = bonusFinishHeight;
		position.z = 0;
		transform.position = position;
		
		// 設定された角度に発射
		Move( ( Quaternion.Euler( 0, 0, -bonusFinishAngle ) * Vector3.up ) * bonusFinishSpeed, true );
	}

	/// <summary>
	/// しゅっしゅぽっぽモードの時にパンチスロットの回転が停止した
	/// </summary>
	void OnRunStart()
	{
		// The collected count becomes the run count; with zero books the run is skipped and the
		// game finishes at once.
		FreeValue.Set( "GetRunFinish", FreeValue.Get<int>( "GetRun" ) );
		if ( FreeValue.Get<int>( "GetRunFinish" ) == 0 )
		{
			Play( "kime" );
			eventFinish.EventExecute();
			SoundPlayer.StopBgm( 0 );
			SoundPlayer.PlayBgm( finishBGM );
			GameScore.UpdateTotalScore();
			// Finish makes Update return early and makes OnRunCancel do nothing.
			state = State.Finish;
		}
		else
		{
			state = State.RunStart;
			// Each run restarts at runInitSpeed.
			runSpeed = runInitSpeed;
			runOneBookDistance = asset.CorrectParamater( CostumeAsset.UseParameter.RunDistance, runDistance );
			// The target lies books × book distance ahead on X: 4 books at 5 units is 20 units.
			moveTo = transform.position;
			// 目的の写真集一冊溜まり分の座標を取得
			moveTo.x += runOneBookDistance * FreeValue.Get<int>( "GetRunFinish" );
			// 走るアニメーションを再生
			Play( "run" );
			createdRunEffect = null;
			// The looping run sound is kept so the finish code can stop it.
			createdRunSound = SoundPlayer.PlaySe( runSound, true );
			SoundPlayer.StopBgm( 0 );
			SoundPlayer.PlayBgm( runBGM );
			// 走る演出を発動する
			if ( createdRunEffect == null )
			{
				createdRunEffect = ObjectManager.Instantiate( runEffect, transform, true );
			}
		}
		
	}
	
	/// <summary>
	/// しゅっしゅぽっぽモードを途中で止めた
	/// </summary>
	void OnRunCancel()
	{
		// 演出が終わっていた場合は中断する
		if ( state == State.Finish )
		{
			// Returning here keeps the finish event and score update from running twice.
			return;
		}

		// 移動中だった場合は、直接目的座標に移動する
		if ( state == State.RunMove )
		{
			// Only in RunMove does the bullet jump straight to the target.
			transform.position = moveTo;
			SetDistance( Mathf.FloorToInt( Mathf.Abs( transform.localPosition.x ) ) );
		}

		// 現在集めた写真集の分だけ移動する
		int runFinish = FreeValue.Get<int>( "GetRunFinish" );
		// Books still counted are added as distance directly: 2 remaining at 5 units moves the
		// bullet 10 further.
		if ( runFinish > 0 )
		{
			float oneBookDistance = asset.CorrectParamater( CostumeAsset.UseParameter.RunDistance, runDistance );
			Utility.Operation.AddPositionX( transform, oneBookDistance * runFinish );
			SetDistance( Mathf.FloorToInt( Mathf.Abs( transform.localPosition.x ) ) );
			// The count is cleared so the remaining books are not counted again.
			FreeValue.Set( "GetRunFinish", 0 );
		}

		// 先に終了処理をはじめる
		Play( "kime" );
		// The same finish steps as the end of the run branch in Update.
		eventFinish.EventExecute();
		ObjectManager.Destroy( createdRunEffect );
		if ( createdRunSound != null )
		{
			createdRunSound.Stop();
		}
		SoundPlayer.StopBgm( 0 );
		SoundPlayer.PlayBgm( finishBGM );
		GameScore.UpdateTotalScore();
		state = State.Finish;
	}
	
	#endregion

	#region User Input.

	/// <summary>
	/// 押された
	/// </summary>
	void OnPress()
	{
		// アクション開始
		if ( FreeValue.Get<float>( "NowAction" ) > 0f && IsActionable )
		{
			// Starting an action needs gauge above zero and IsActionable; the height limits apply
			// only in Normal state.
			IsAction = true;
		}
	}

	/// <summary>
	/// 離された
	/// </summary>
	void OnRelease()
	{
		// アクション終了
		if ( action )
		{
			// Releasing does nothing unless an action is running.
			IsAction = false;
		}
	}
	
	#endregion


	#region Property.
	
	/// <summary>
	/// アクションモード中か、trueを設定すると少しずつ高速になる
	/// </summary>
	public bool IsAction
	{
		get
		{
			return action;
		}
		set
		{
			// Setting the current value again is ignored, so effects and sounds are never
			// duplicated.
			if ( action == value )
			{
				return ;
			}
			if ( value )
			{
				// アクション中に設定
				action = true;
				// エフェクトと効果音を再生
				if ( FU2Behaviour<AbilityActionInfinite>.Instance.IsPlaying )
				{
					// The effect type is chosen when the action starts; ChangeActionEffect swaps
					// it if the ability state changes mid-action.
					createdActionEffect = ObjectManager.Instantiate( actionInfinityEffect, transform, true );
				}
				else
				{
					createdActionEffect = ObjectManager.Instantiate( actionEffect, transform, true );
				}
				createdActionSound = SoundPlayer.PlaySe( actionStartSound, false );
				
                // to_turbo is rewound and set to play forward before Play, because ending an
                // action leaves its speed at −1.
                boneAnimation["to_turbo"].time = 0;
                boneAnimation["to_turbo"].speed = 1f;
                Play( "to_turbo", "turbo" );
			}
			else
			{
				// アクション終了
				action = false;

				// クールタイムを設定する
				actionCoolTime = turboCoolTime;

				// エフェクトと効果音を停止
				ObjectManager.Destroy( createdActionEffect );
				// Clearing the reference is what ChangeActionEffect checks to know no action is
				// running.
				createdActionEffect = null;
				SoundPlayer.PlayOneShot( actionEndSound, 1 );
				if ( createdActionSound != null )
				{
					createdActionSound.Stop();
				}
				
				// アニメーションをアクション終了に移行する
				float beforeTime = 0;
				// to_turbo runs backward into "down": from its current time if still playing
				// (released 0.2 s in, it reverses from 0.2), otherwise from just before its end.
				boneAnimation["to_turbo"].speed = -1f;
				if ( boneAnimation.IsPlaying( "to_turbo" ) )
				{
					beforeTime = boneAnimation["to_turbo"].time;
				}
				else
				{
					// 0.01 before the length keeps the start time inside the clip.
					beforeTime = boneAnimation["to_turbo"].length - 0.01f;
				}
				boneAnimation.Stop();
				boneAnimation["to_turbo"].time = beforeTime;
				boneAnimation.Play( "to_turbo" );
				boneAnimation.PlayQueued( "down", QueueMode.CompleteOthers, PlayMode.StopAll );
				// The name is set by hand because Play is bypassed here.
				lastAnimationName = "down";
			}
		}
	}
	/// <summary>
	/// True only in Normal or Bonus state when not stopped, not boosting, off cooldown, outside a
	/// hit sequence and without the rocket; in Normal with gauge above zero, the local Y must also
	/// lie within the action limits.
	/// </summary>
	public bool IsActionable
	{
		get
		{
			// アクションが出来ない状態
			if ( state != State.Normal && state != State.Bonus )
			{
				return false;
			}
			if ( isStopped )
			{
				return false;
			}
			
			if ( IsBoost )
			{
				return false;
			}

			if ( actionCoolTime != 0 )
			{
				return false;
			}
			
			if ( productionState )
			{
				return false;
			}
			
			if ( FU2Behaviour<AbilityRocket>.Instance.IsPlaying )
			{
				return false;
			}

			// 通常状態でゲージがある場合はアクションゾーンかどうか調べる
			if ( FreeValue.Get<float>( "NowAction" ) > 0f && state == State.Normal )
			{
				// 一定の高さにいないと出来ない
				if ( transform.localPosition.y > actionTopLimit )
				{
					return false;
				}

				// アクション時に落ちる所は無理
				if( actionBottomLimit > transform.localPosition.y )
					return false;
			}

			return true; 
		}
	}

	/// <summary>
	/// 停止しているか
	/// </summary>
	/// <value><c>true</c> if this instance is stopped; otherwise, <c>false</c>.</value>
	public bool IsStopped
	{
		get
		{
			return isStopped;
		}
	}
	
	/// <summary>
	/// プレイヤーの演出中状態
	/// </summary>
	/// <value>
	/// プレイヤーが演出中かどうか
	/// </value>
	public bool ProductionState
	{
		get
		{
			return productionState;
		}
	}

	/// <summary>
	/// 瞬間加速（ブースト）中か
	/// </summary>
	public bool IsBoost
	{
		get
		{
			// Boosting means the boost effect exists; there is no separate flag.
			return createdBoostEffect != null;
		}
		set
		{
			if ( value )
			{
				// 途中でブーストエフェクトを再生しても前の加速エフェクトを削除する
				if ( createdBoostEffect != null )
				{
					// A running boost's effect is replaced, not stacked.
					ObjectManager.Destroy( createdBoostEffect );
				}
				
				// ブーストエフェクトを設定
				createdBoostEffect = ObjectManager.Instantiate( boostEffect, transform, true );
			}
			else
			{
				ObjectManager.Destroy( createdBoostEffect );
				createdBoostEffect = null;
			}
		}
	}

	/// <summary>
	/// 操作出来る状態か
	/// </summary>
	/// <value>true</value>
	/// <c>false</c>
	public bool IsOperational
	{
		get
		{
			// False in every state where Update skips physics, plus ChangeEffect, run mode and any
			// cut-in.
			if ( state == State.Stop )
			{
				return false;
			}
			if ( state == State.Finish )
			{
				return false;
			}
			if ( state == State.ChangeWait )
			{
				return false;
			}
			if ( state == State.ChangeEffect )
			{
				return false;
			}
			if ( state == State.RunStart || state == State.RunMove )
			{
				return false;
			}
			if ( GameObstacleManager.Instance != null && GameObstacleManager.Instance.IsCutin )
			{
				return false;
			}
			
			return true;
		}
	}
	
	/// <summary>
	/// ボーナスが可能か取得する
	/// </summary>
	/// <value><c>true</c> if this instance is bonusable; otherwise, <c>false</c>.</value>
	public bool IsBonusable
	{
		get
		{
			// True only at a nonzero multiple of bonusCount: combos 10 and 20 qualify with the
			// default, and 0 does not.
			return FreeValue.Get<int>( "ComboCount" ) != 0 && FreeValue.Get<int>( "ComboCount" ) % bonusCount == 0;
		}
	}
	
	/// <summary>
	/// ボーナス状態のプレイヤーか
	/// </summary>
	/// <value>true</value>
	/// <c>false</c>
	public bool IsBonus
	{
		get
		{
			// The two transition states count as bonus as well as Bonus itself.
			return state == State.Bonus || state == State.ChangeWait || state == State.ChangeEffect;
		}
	}
	
	/// <summary>
	/// ボーナス状態を開始する
	/// </summary>
	/// <param name='obstacle'>
	/// true 障害物の位置でボーナス開始、false プレイヤーの位置でボーナス開始
	/// </param>
	public void BeginBonus( bool obstacle )
	{
		// 獲得ボーナスアイテム数の取得
		int bonusItemCount = 0;
		// Bonus items come from the combo only when not started at an obstacle: combo 20 gives 2;
		// an obstacle start gives 0.
		if ( obstacle == false )
		{
			bonusItemCount = FreeValue.Get<int>( "ComboCount" ) / bonusCount;
		}
		
		// ボーナスを開始する
		FU2Behaviour<GameBonusManager>.Instance.Play( bonusItemCount );
		
		// ボーナス状態の開始
		state = State.ChangeWait;
	}

	/// <summary>
	/// アクションエフェクトを付け替える
	/// </summary>
	/// <param name='infinity'>
	/// 無限アクション中ならtrue
	/// </param>
	public void ChangeActionEffect( bool infinity )
	{
		// アクション中の場合にアクション中のエフェクトを付け替える
		if ( createdActionEffect != null )
		{
			// Acts only while an action effect exists, that is during an action.
			ObjectManager.Destroy( createdActionEffect );
			createdActionEffect = null;
			if ( infinity )
			{
				createdActionEffect = ObjectManager.Instantiate( actionInfinityEffect, transform, true );
			}
			else
			{
				createdActionEffect = ObjectManager.Instantiate( actionEffect, transform, true );
			}

		}
	}

	/// <summary>
	/// アイテム吸引可能スピード
	/// </summary>
	/// <value>
	/// 吸引可能スピード
	/// </value>
	public float AbsorbSpeed
	{
		get
		{
			return absorbSpeed;
		}
	}

	/// <summary>
	/// アイテムの吸引を開始する
	/// </summary>
	/// <returns>
	/// true 吸引成功、false 現在の最大同時吸引数を超過
	/// </returns>
	/// <param name='item'>
	/// 吸引するアイテム
	/// </param>
	public bool AddAbsorbItem( GameItemObject item )
	{
		// Capacity is absorbMax; with no absorb accessories or costume bonus it is 0 and every
		// item is refused.
		if ( absorbCount < absorbMax )
		{
			absorbCount ++;
			absorbItems.Add( item );
			return true;
		}
		return false;
	}

	/// <summary>
	/// 現在吸引中のアイテムから指定したアイテムを除外する
	/// </summary>
	/// <param name='item'>
	/// 除外するアイテム
	/// </param>
	public void RemoveAbsorbItem( GameItemObject item )
	{
		// The count is lowered only while positive, so it cannot go negative.
		if ( absorbCount > 0 )
		{
			absorbCount --;
			absorbItems.Remove( item );
		}
	}

	/// <summary>
	/// 現在のアイテム吸引を全部取り消す
	/// </summary>
	public void CancelAbsorbItem()
	{
		// The count is reset here, each live item is told to stop being absorbed, and the list is
		// emptied.
		absorbCount = 0;
		foreach ( GameItemObject item in absorbItems )
		{
			// Destroyed items compare equal to null in Unity and are skipped.
			if ( item != null )
			{
				item.CancelAbsorb();
			}
		}
		absorbItems.Clear();
	}
	
	/// <summary>
	/// 現在のプレイヤーのコスチューム
	/// </summary>
	/// <value>
	/// プレイヤーの現在のコスチューム設定
	/// </value>
	public CostumeAsset Costume
	{
		get
		{
			return asset;
		}
	}
	
	/// <summary>
	/// プレイヤーの見た目を表示するか
	/// </summary>
	/// <param name='visible'>
	/// true 表示する、false 非表示
	/// </param>
	public void VisibleModel( bool visible )
	{
		// Hides the model's renderer only; collision is unaffected.
		boneAnimation.renderer.enabled = visible;
	}
	
	/// <summary>
	/// プレイヤーのコライダー情報を表示するか
	/// </summary>
	/// <param name='visible'>
	/// true 表示する、false 非表示
	/// </param>
	public void VisibleCollider( bool visible )
	{
		// Body and absorb colliders are always switched together.
		collider.enabled = visible;
		absorbCollider.enabled = visible;
	}
	
	/// <summary>
	/// 飛距離を設定する
	/// </summary>
	public void SetDistance( int distance )
	{
		// A distance of 1,200,000 is stored as 999999 with the default cap.
		FreeValue.Set( "Distance", Mathf.Min( maxDistance, distance ) );
	}
	
	/// <summary>
	/// 現在のアクションゲージに対して点数を加算する
	/// </summary>
	/// <param name='point'>attack point</param>
	/// <remarks>
	/// マイナス値もありで、回復なども扱うのでアクションゲージ値を設定するよりも加算値で
	/// アクションポイントを変更したほうが良いと判断した
	/// </remarks>
	public void SetAction( int point )
	{
		// アクション無限スキルが発動中の場合はアクションゲージを無視する
		if ( FU2Behaviour<AbilityActionInfinite>.Instance.IsPlaying == false && point != 0 )
		{
			// 最大値と現在ポイントを足したものを設定し、最大以上にならないように調整
			float maxAction = FreeValue.Get<float>( "MaxAction" );
			// Ignored for zero or during the infinite ability; the sum is clamped: 90 + 30 with a
			// maximum of 100 gives 100, and negative results give 0.
			float nowAction = FreeValue.Get<float>( "NowAction" ) + point;
			FreeValue.Set( "NowAction", Mathf.Clamp( nowAction, 0, maxAction ) );
		}
	}

	/// <summary>
	/// 現在のアクションゲージに対して百分率の計算をして加算する
	/// </summary>
	/// <param name='percent'>
	/// パーセント
	/// </param>
	public void SetAction( float percent )
	{
		// アクション無限スキルが発動中の場合はアクションゲージを無視する
		if ( FU2Behaviour<AbilityActionInfinite>.Instance.IsPlaying == false && percent != 0 )
		{
			// 百分率を計算して、その値を超えないように設定する
			float maxAction = FreeValue.Get<float>( "MaxAction" );
			// percent is used as a fraction of the maximum: 0.25 with a maximum of 100 adds 25
			// before clamping.
			float nowAction = FreeValue.Get<float>( "NowAction" ) + maxAction * percent;
			FreeValue.Set( "NowAction", Mathf.Clamp( nowAction, 0, maxAction ) );
		}
	}

	/// <summary>
	/// 水着写真を集める
	/// </summary>
	/// <param name='run'>つける値</param>
	public void AddRun( int run )
	{
		if ( run != 0 )
		{
			// Negative amounts are allowed and the total never drops below 0.
			int current = FreeValue.Get<int>( "GetRun" ) + run;
			FreeValue.Set( "GetRun", Mathf.Clamp( current, 0, maxRun ) ); 
		}
	}

	/// <summary>
	/// マネーを増加させる
	/// </summary>
	/// <param name='money'>つける値</param>
	public void AddMoney( float money )
	{
		if ( money != 0 )
		{
			// The float total is clamped, then its floor is published.
			this.money = Mathf.Clamp( this.money + money, 0, maxMoney );
			FreeValue.Set( "GetMoney", Mathf.FloorToInt( this.money ) );
		}
	}

	/// <summary>
	/// アニメーションを再生する
	/// </summary>
	/// <param name='animationName'>
	/// アニメーション名
	/// </param>
	/// <param name='animationQueued'>
	/// 待機アニメーション名リスト
	/// </param>
	public void Play( string animationName, params string[] animationQueued )
	{
		// プレイヤーのモデルの角度がずれないように調整する
		boneAnimation.transform.localEulerAngles = Vector3.zero;
		
		// ヒットアニメーションから落ちるまでの場合ジャンプ時のセリフを出す
		if ( lastAnimationName == "hit" && animationName == "down" )
		{
			// Turning it off then on restarts the jump line when "hit" gives way to "down"; any
			// other animation hides it.
			createdJumpEffect.SetActive( false );
			createdJumpEffect.SetActive( true );
		}
		else if ( createdJumpEffect.activeSelf )
		{
			createdJumpEffect.SetActive( false );
		}
		
		
		// Stop clears anything queued before the new animation starts.
		boneAnimation.Stop();
		boneAnimation.Play( animationName );
		// After the loop, lastAnimationName holds the last queued name, not the one playing now.
		lastAnimationName = animationName;
		foreach ( string animation in animationQueued )
		{
			boneAnimation.PlayQueued( animation, QueueMode.CompleteOthers, PlayMode.StopAll );
			lastAnimationName = animation;
		}
	}

	/// <summary>
	/// 強制停止回避スキルの取得
	/// </summary>
	/// <returns>
	/// true 強制停止回避スキルがあるので回避成功、false 強制停止回避スキルは回避失敗
	/// </returns>
	public bool IsStopCancel()
	{
		// 巨大化時には無視する
		if ( FU2Behaviour<AbilityGiant>.Instance.IsPlaying )
		{
			// While Giant plays, every stop is avoided without spending an avoid.
			return true;
		}

		// 強制停止回避スキルがあるか
		if ( avoidCount > 0 )
		{
			// スキルを一つ消費する
			avoidCount --;

			// 0個になったら見た目を消す
			if ( avoidCount == 0 )
			{
				// The avoid effect disappears with the last avoid.
				ObjectManager.Destroy( createdAvoidEffect );
			}

			// 障害物への衝撃を無視する
			return true;
		}

		return false;
	}

	/// <summary>
	/// プレイヤーを停止させる
	/// </summary>
	public void Stop()
	{
		// Zero velocity lets the next landing pass the stop test, and isStopped removes the
		// bounce.
		isStopped = true;
		velocity = Vector3.zero;

		// アイテムの吸引を強制的にやめる
		CancelAbsorbItem();
		
		// 当たり判定を消す
		VisibleCollider( false );
	}
	
	/// <summary>
	/// プレイヤーを移動させる
	/// </summary>
	/// <param name="velocity">移動させる速度</param>
	/// <param name="fever">true フィーバード同じようにスピード補正をかける</param>
	public void Move( Vector3 velocity, bool fever = true )
	{
		// While boosting, the call is ignored entirely, including the state change.
		if ( FU2Behaviour<GameBullet>.Instance.IsBoost )
		{
			return ;
		}

		// Every accepted Move sets Normal, so callers needing another state, such as
		// OnBonusStarted, set it afterward.
		state = State.Normal;
		if ( fever && FreeValue.Get<int>( "ComboCount" ) >= feverCount )
		{
			// The multiplier count starts at 1 on reaching feverCount and is capped at
			// feverUpLimit: combo 20 with defaults gives min(18, 10) = 10 and a factor of 1.5.
			int combo = FreeValue.Get<int>( "ComboCount" ) - feverCount + 1;
			combo = Mathf.Min( combo, feverUpLimit );
			velocity *= ( 1 + feverSpeed * ( combo ) ) ;
		}

		this.velocity = velocity;
	}
	
	/// <summary>
	/// プレイヤーの方向に関係なく速度を設定する
	/// </summary>
	/// <param name="speed">移動させる速度</param>
	public void MoveSpeed( float speed )
	{
		// Keeps the direction and replaces the speed; a zero velocity normalizes to zero and stays
		// zero.
		Move( velocity.normalized * speed, true );
	}

	/// <summary>
	/// 現在のプレイヤーの移動速度に対してレートをかける
	/// </summary>
	/// <param name="rate">掛ける数値</param>
	public void MoveRate( float rate )
	{
		// Scales speed along the current direction: speed 10 at rate 0.5 becomes 5.
		float speed = velocity.magnitude;
		Move( velocity.normalized * ( speed * rate ), true );
	}

	/// <summary>
	/// 現在のプレイヤーの移動方向自体を回転して移動する
	/// </summary>
	/// <param name="angle">回転値(加算)</param>
	/// <param name="rate">移動の割合</param>
	public void MoveRotate( float angle, float rate = 1 )
	{
		float speed = velocity.magnitude;
		// The direction is built from straight up rotated by angle, not from the current heading:
		// −90 always gives +X, at the current speed times rate.
		Move( Quaternion.Euler( 0, 0, angle ) * Vector3.up * ( speed * rate ), true );
	}

	/// <summary>
	/// 指定した速度で指定した時間移動速度を変える
	/// </summary>
	/// <param name="vec">移動速度</param>
	/// <param name="time">時間</param>
	public void MoveBoost( Vector3 vec, float time )
	{
		// Move runs first, before boosting begins; during an existing boost Move is ignored, but
		// the timer and effect are still renewed.
		Move( vec, true );
		boostTime = time;
		IsBoost = true;
	}

	/// <summary>
	/// 現在のプレイヤーの移動速度
	/// </summary>
	/// <value>
	/// プレイヤーの移動速度ベクトル
	/// </value>
	public Vector3 Velocity
	{
		get
		{
			return velocity;
		}
	}

	/// <summary>
	/// プレイヤーのマーカー座標を取得する
	/// </summary>
	/// <value>プレイヤーの画面位置</value>
	public Vector3 WorldPosition
	{
		get
		{
			// Returns the center of the collider's bounds.
			return transform.collider.bounds.center;
		}
	}
	
	/// <summary>
	/// ゲームプレイ中のマーカーアイコンを取得する
	/// </summary>
	/// <value>ゲームプレイ中のアイコンリストの</value>
	public Texture2D MarkerIcon
	{
		get
		{
			return asset.iconNavi;
		}
	}
	
	/// <summary>
	/// プレイヤー用のマーカーの種類
	/// ゲームしているプレイヤーは常に表示するのでそれ用のIdを返す
	/// </summary>
	/// <value>プレイヤー用マーカー表示Id</value>
	public int MarkerShowId
	{
		get
		{
			// A constant 0 for the player's marker.
			return 0;
		}
	}

	#endregion
}
