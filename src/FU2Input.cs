/*
 * Gives a low-pass filtered accelerometer reading and counts shakes. Filter and shake state are
 * static, filled from the inspector fields of whichever instance runs them. Every frame Update
 * asks Shake for a new shake; a hit resets the idle timer and raises ShakeEvent. After
 * limitNoShakenTime seconds without one, the count and the base direction are cleared.
 */
using UnityEngine;
using System;

/// <summary>ユーザー入力を補正する機能を提供します</summary>
public class FU2Input : FU2Behaviour
{
	#region Variables

	/// <summary>加速度の更新間隔</summary>
	[Tooltip("加速度の更新間隔")]
	[DisplayName("更新間隔")]
	public float accelerometerUpdateInterval = 1.0f / 60.0f;
	/// <summary>値が低いと現在の加速度に近くなる</summary>
	[Tooltip("値が低いと現在の加速度に近くなる")]
	[DisplayName("カーネル幅")]
	public float lowPassKernelWidthInSeconds = 0.5f;
	/// <summary>フィルタを使用するか</summary>
	private static bool useFilter = true;
	/// <summary>加速度</summary>
	private static Vector3 acceleration = Vector3.zero;
	/// <summary>ローパスフィルタ因子</summary>
	private static float lowPassFilterFactor = 0.0f;
	
	/// <summary>値が上回るかを判定</summary>
	[Tooltip("値が上回るかを判定")]
	[DisplayName("高い閾値")]
	public float highShakeLevel = 5.0f;
	/// <summary>値が下回るかを判定</summary>
	[Tooltip("値が下回るかを判定")]
	[DisplayName("低い閾値")]
	public float lowShakeLevel = 0.1f;
	/// <summary>基準値</summary>
	private static Vector3 baseVector = Vector3.zero;
	/// <summary>振られた時間</summary>
	private static int shakeCount = 0;
	/// <summary>振られていない時間</summary>
	private static float noShakenTime = 0f;
	/// <summary>一定時間以上振られていない時に振った回数をリセットする</summary>
	[Tooltip("一定時間以上振られていない時に振った回数をリセットする")]
	[DisplayName("制限時間")]
	public float limitNoShakenTime = 1f;
	
	/// <summary>ゆれた際のイベント</summary>
	public static event Action ShakeEvent = null;
	
	#endregion

	#region Functions
	
	/// <summary>フィルタを使用する</summary>
	public static bool UseFilter { set { useFilter = value; } }
	/// <summary>ゆれた回数</summary>
	public static int ShakeCount { get { return shakeCount; } }
	/// <summary>加速度</summary>
	public static Vector3 Acceleration {
		get {
			// The filter advances on every read, not every frame, so reading twice in a frame
			// smooths twice.
			if (useFilter) acceleration = Vector3.Lerp(acceleration, Input.acceleration, lowPassFilterFactor);
			else acceleration = Input.acceleration;
			return acceleration;
		}
	}
	
	/// <summary>起動時に呼ばれる</summary>
	protected override void OnAwake()
	{
		// Defaults: (1/60) / 0.5 ≈ 0.033, so each filtered read moves about 3.3% of the way toward
		// the raw value.
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
	}
	
	/// <summary>更新時に呼ばれる</summary>
	private void Update()
	{
		if (Shake()) {
			noShakenTime = 0;
			if (ShakeEvent != null) ShakeEvent();
		} else if (shakeCount != 0) {
			noShakenTime += Time.deltaTime;
			// With the default of 1, more than one second without a shake resets the count.
			if (noShakenTime > limitNoShakenTime) {
				shakeCount = 0;
				baseVector = Vector3.zero;
			}
		}
	}
	/// <summary>ゆれた際の簡単な実装</summary>
	private bool Shake()
	{
		Vector3 dir = Input.acceleration;
		if (baseVector != Vector3.zero) {
			// A negative dot means the new direction is more than 90 degrees from the last shake,
			// so only reversals count.
			float dot = Vector3.Dot(baseVector, dir.normalized);	// オーバーブレの回数を低減させる
			if (dot < 0) {
				// Together these two branches accept a reversal whose squared magnitude exceeds
				// the smaller threshold, 0.1 with defaults.
				if (dir.sqrMagnitude > highShakeLevel) {
					shakeCount++;
					baseVector = dir.normalized;
					return true;
				} else if (dir.sqrMagnitude > lowShakeLevel) {
                    shakeCount++;
                    baseVector = dir.normalized;
                    return true;
                }
			}
		} else {
            // A device at rest reads about 1 g, so the first shake needs a squared magnitude above
            // 1 + highShakeLevel, which is 6 with defaults.
            if (dir.sqrMagnitude > (1f + highShakeLevel)) {				// ベースががゼロかつ
                shakeCount++;												// 振られていた場合
                baseVector = dir.normalized;
                return true;
            }
		}
		return false;
	}
	
	#endregion
}
