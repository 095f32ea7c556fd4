/*
 * Moves an orthographic camera to follow GameBullet and runs a short zoom on request. LateUpdate
 * has three phases chosen by zoomEffect: in states 0 and 1 it follows the bullet; in state 2,
 * while zoomRemainingTime is left, it moves toward the zoom target; after that it counts
 * zoomWaitTime down, then restores the time scale and calls the callback. ZoomEffect starts this
 * sequence, so a zoom always gets one follow frame before it begins. Each phase yields a target
 * size, and the end of LateUpdate applies it and rescales the screen and safe area transforms to
 * match the view.
 */
using UnityEngine;

/// <summary>
/// ゲーム中のカメラ.
/// ゲーム中のカメラを管理する.
/// </summary>
public class GameCamera : FU2Behaviour<GameCamera>
{

	//--------------------------------------------------
	// 定数
	//--------------------------------------------------
	//

	/** カメラ移動の最下段座標. */
	[SerializeField, DisplayName("カメラの下方限界値")]
	private float bottomPosition;


	//--------------------------------------------------
	// 非公開フィールド
	//--------------------------------------------------
	//

	/** 外部参照を格納しておく. */
	[SerializeField, BeginGroup("外部参照 (編集できません)"), DisplayName("画面外のマーカー"), DisallowNullOrEmpty]
	private GameMarker marker;

	/** 画面範囲とする範囲. */
	[SerializeField, DisplayName("画面範囲のコライダー"), DisallowNullOrEmpty]
	private Transform screenArea;

	/** 有効範囲とする範囲. */
	[SerializeField, DisplayName("有効範囲のコライダー"), DisallowNullOrEmpty]
	private Transform safeArea;


	/** カメラの大きさ.*/
	private float cameraSize = 0f;

	/** ズーム演出を行っているとき、0以外になる. */
	private int zoomEffect = 0;

	/** ズーム演出行っている残り時間. */
	private float zoomRemainingTime = 0f;

	/** ズーム演出を行う実の間、待つ残り時間. */
	private float zoomWaitTime = 0f;

	/** ズーム演出後、元に戻る. */
	private bool isZoomReturn = false;

	/** ズーム演出后の行われるコールバック. */
	private System.Action zoomCallback;


	//--------------------------------------------------
	// 公開フィールド
	//--------------------------------------------------
	//

	/// <summary>
	/// カメラの上方限界値.
	/// </summary>
	[SerializeField, BeginGroup("通常移動時のカメラ追従"), DisplayName("カメラの上方限界値")]
	private float topPosition = 6.0f;

	/// <summary>
	/// 最下部の座標.
	/// </summary>
	[SerializeField, DisplayName("最下部の座標")]
	private float groundPosition = -4.0f;

	/// <summary>
	/// Y座標で上に追従する限界値.
	/// </summary>
	[SerializeField, DisplayName("上に追従する限界値")]
	private float followLimit = 14.0f;

	/// <summary>
	/// カメラの大きさを追従させるときの速度.
	/// </summary>
	[SerializeField, DisplayName("追いかける速度")]
	private float followSpeed = 10f;


	/// <summary>
	/// ズーム演出の速度調整。
	/// </summary>
	[SerializeField, BeginGroup("障害物接触時のズーム演出"), DisplayName("ズーム演出の速度変化率")]
	private float zoomRate = 0.1f;

	/// <summary>
	/// ズーム演出の時間。
	/// </summary>
	[SerializeField, DisplayName("ズーム演出の時間")]
	private float zoomTime = 0.5f;

	/// <summary>
	/// ズーム演出のカメラY座標を置き換える場合の有する現在のY座標に対する最小値。
	/// </summary>
	[SerializeField, DisplayName("ズーム演出のカメラY座標")]
	private float zoomYPosition = -1.5f;

	/// <summary>
	/// ズームのカメラ範囲
	/// </summary>
	[SerializeField, DisplayName("ズームのカメラ範囲")]
	private float zoomMax = 2f;

	/// <summary>
	/// ズーム演出のズームアウト速度。
	/// </summary>
	[SerializeField, DisplayName("ズーム演出のズーム速度")]
	private float zoomSpeed = 0.5f;

	/// <summary>
	/// ズーム演出が終了したのちの戻り速度。
	/// </summary>
	[SerializeField, DisplayName("ズーム演出の戻り速度")]
	private float zoomReturn = 0.1f;


	/// <summary>
	/// ズーム演出の対象となった座標.
	/// </summary>
	private Vector3 zoomTarget = Vector3.zero;


	//--------------------------------------------------
	// 公開プロパティ
	//--------------------------------------------------
	//

	/// <summary>
	/// カメラが映している範囲.
	/// </summary>
	public Bounds ScreenBounds
	{
		get
		{
			// The collider belongs to screenArea, which LateUpdate rescales to the view size, so
			// these bounds track the visible area in world units.
			return screenArea.collider.bounds;
		}
	}

	/// <summary>
	/// ズーム演出が行われている時にtrue.
	/// </summary>
	public bool IsZoom
	{
		get
		{
			// True from the ZoomEffect call until the wait after the zoom ends, covering states 1
			// and 2.
			return zoomEffect == 0 ? false : true;
		}
	}


	//--------------------------------------------------
	// 初期化
	//--------------------------------------------------
	//

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void OnResume()
	{
		zoomEffect = 0;
		isZoomReturn = false;
		// The half-height equals the distance to groundPosition, so the bottom edge stays on the
		// ground: camera y 3 with groundPosition -4 gives size 7, and 3 - 7 = -4.
		cameraSize = Mathf.Abs(groundPosition - this.transform.position.y);
	}


	//--------------------------------------------------
	// 非公開メソッド
	//--------------------------------------------------
	//
	
	/// <summary>
	/// 後処理的に読み込み.
	/// </summary>
	private void LateUpdate()
	{
		// Nothing runs without a bullet or during a cut-in, so the zoom timers and the size easing
		// pause as well.
		if (GameBullet.Instance == null)
		{
			return;
		}

		if (GameObstacleManager.Instance.IsCutin)
		{
			return;
		}

		float size = cameraSize;

		// States 0 and 1 follow the bullet, and state 1 turns into 2 at the end of this branch.
		if (zoomEffect != 2)
		{
			Vector3 position = this.transform.position;
			Vector3 safeMinPos = safeArea.collider.bounds.min;
			Vector3 safeMaxPos = safeArea.collider.bounds.max;
			Vector3 bulletPos = GameBullet.Instance.transform.position;
			
			// The camera pans left only outside bonus play; during bonus play it can only move
			// right.
			if (!GameBullet.Instance.IsBonus)
			{
				if (safeMinPos.x > bulletPos.x)
				{
					position.x += bulletPos.x - safeMinPos.x;
				}
			}
			
			// The camera pans by exactly how far the bullet sits outside the safe area, so the
			// bullet ends on the edge.
			if (safeMaxPos.x < bulletPos.x)
			{
				position.x += bulletPos.x - safeMaxPos.x;
			}

			float followY = position.y;

			// Bullet y maps linearly onto the camera range: with bottomPosition 0, topPosition 6
			// and followLimit 14, bullet y 7 gives 0 + 0.5 * 6 = 3, and any y above 14 pins it at
			// 6.
			if (bulletPos.y < bottomPosition)
			{
				followY = bottomPosition;
			}
			else
			{
				if (bulletPos.y > followLimit)
				{
					followY = topPosition;
				}
				else
				{
					followY = bottomPosition + (bulletPos.y / followLimit) * (topPosition - bottomPosition);
				}
			}

			// After a zoom the camera eases back at zoomReturn per second instead of snapping, until
			// it is back on the follow height.
			if (isZoomReturn)
			{
				position.y = Mathf.MoveTowards(position.y, followY, zoomReturn * Time.deltaTime);
				// The flag clears once the eased height reaches followY exactly, which MoveTowards
				// reaches after enough frames.
				isZoomReturn = position.y != followY;
			}
			else
			{
				position.y = followY;
			}

			if (Application.isPlaying)
			{
				// A bullet at or above the safe area's top edge starts the off-screen marker;
				// otherwise the marker is stopped each frame.
				if (bulletPos.y >= safeMaxPos.y)
				{
					marker.RotateStart(GameBullet.Instance);
				}
				else
				{
					marker.RotateStop();
				}
			}


			if (this.transform.position != position)
			{
				this.transform.position = position;
			}

			// The requested zoom begins next frame, after this follow pass has placed the camera.
			if (zoomEffect == 1)
			{
				zoomEffect = 2;
			}

			// The size comes from the new position by the same rule as OnResume.
			size = Mathf.Abs(groundPosition - this.transform.position.y);
		}
		else if (zoomRemainingTime > 0f)
		{ // ズーム演出中

			// zoomRemainingTime was multiplied by zoomRate, so with the defaults 0.5 and 0.1 this
			// phase lasts 0.05 of Time.deltaTime.
			zoomRemainingTime -= Time.deltaTime;

			Vector3 safeMinPos = safeArea.collider.bounds.min;
			Vector3 safeMaxPos = safeArea.collider.bounds.max;
			Vector3 bulletPos = GameBullet.Instance.transform.position;
			// x still follows the bullet here, in both directions, while only y moves toward
			// zoomTarget.
			if (safeMinPos.x > bulletPos.x)
			{
				Utility.Operation.AddPositionX(this.transform, bulletPos.x - safeMinPos.x);
			}
			if (safeMaxPos.x < bulletPos.x)
			{
				Utility.Operation.AddPositionX(this.transform, bulletPos.x - safeMaxPos.x);
			}

			// The step is zoomSpeed / zoomRate per second of Time.deltaTime, which is 5 with the
			// defaults, for both the height and the size.
			float y = Mathf.MoveTowards(this.transform.position.y, zoomTarget.y, zoomSpeed / zoomRate * Time.deltaTime);
			Utility.Operation.SetPositionY(this.transform, y);

			// Moving toward zoomMax, 2 by default, usually shrinks the view, and a shrink is
			// applied at once below.
			size = Mathf.MoveTowards(cameraSize, zoomMax, zoomSpeed / zoomRate * Time.deltaTime);
		}
		else
		{ // ズーム演出終了.
			zoomWaitTime -= Time.deltaTime;

			// Restoring the time scale, clearing the state and setting isZoomReturn happen
			// together, so the follow branch eases back from the next frame.
			if (zoomWaitTime <= 0f)
			{ // 全ての演出が終了した. 同じ時に少しずつ元に戻せば、演出的には綺麗な表現になる.
				TimeScaleManager.Restore(0);
				zoomEffect = 0;
				isZoomReturn = true;

				if (zoomCallback != null)
				{
					// The field is cleared before the call, so a callback that starts a new zoom
					// keeps its own callback.
					System.Action callback = zoomCallback;
					zoomCallback = null;
					callback();
				}
			}
		}





		// 移動後確認、大きさを合わせる
		if(cameraSize < size)
		{
			// Growth is limited to followSpeed units per second while shrinking is taken at once:
			// going from size 4 to 7 at followSpeed 10 and deltaTime 0.02 grows 0.2 per frame.
			size = Mathf.MoveTowards(cameraSize, size, followSpeed * Time.deltaTime);
		}

		if(cameraSize != size)
		{
			cameraSize = size;
			camera.orthographicSize = cameraSize;

			// Both areas are scaled to the full view: size 5 at aspect 16:9 gives a height of 10
			// and a width of about 17.8.
			Vector3 scale = Vector3.one;
			scale.y = cameraSize * 2f;
			scale.x = scale.y * camera.aspect;
			screenArea.localScale = scale;
			safeArea.localScale = scale;
		}
	}

	/// <summary>
	/// t秒ズーム演出をする.
	/// </summary>
	/// <param name="target">ズームする対象のTransform</param>
	/// <param name="waitTime">演出終了後、待機する時間.</param>
	/// <param name="callback">ズーム演出終了後に行われるコールバック. 二重起動とかを防止たり、演出を停止できるようにする.</param>
	public void ZoomEffect(Transform target, float waitTime = 0f, System.Action callback = null)
	{
		// Setting state 1 here, not 2, lets LateUpdate run one more follow pass first.
		zoomEffect = 1;
		TimeScaleManager.Set(0, zoomRate);
		// Durations are scaled by zoomRate: zoomTime 0.5 and waitTime 1 at rate 0.1 give 0.05 and
		// 0.1.
		zoomRemainingTime = zoomTime * zoomRate;
		zoomWaitTime = waitTime * zoomRate;


		// The target height is clamped to the range zoomYPosition to topPosition: with the
		// defaults, target y 10 gives 6 and y -3 gives -1.5.
		float y = Mathf.Max(zoomYPosition, target.position.y);
		y = Mathf.Min(topPosition, y);
		// Z keeps the camera's own depth.
		zoomTarget = new Vector3(target.position.x, y, this.transform.position.z);

		zoomCallback = callback;
	}
}
