/*
 * Holds a clamped number that moves toward a target instantly, at a fixed speed, or over a fixed
 * time, and invokes a KeyEventInvoker key each time it arrives. Start, target and bounds come from
 * FloatFreeValue fields. OnResume subscribes to changes of those fields that are free values, and
 * OnSuspend removes the same subscriptions. Before the first Update new values apply at once;
 * after it they animate.
 */
using UnityEngine;

[AddComponentMenu("FU2/Controller/Number Controller")]
public class NumberController : FU2Behaviour
{
	public enum AnimationType
	{
		[DisplayName("即時反映")]
		Instant,
		
		[DisplayName("速度で移動")]
		Speed,
		
		[DisplayName("時間で移動")]
		Time,
	}
	
	public enum UseMinMax
	{
		[DisplayName("最小値も最大値も使用しない")]
		None,
		
		[DisplayName("最小値のみ使用する")]
		MinOnly,
		
		[DisplayName("最大値のみ使用する")]
		MaxOnly,
		
		[DisplayName("最小値と最大値の両方を使用する")]
		MinAndMax,
	}
	
	[SerializeField]
	[BeginGroup("動作")]
	[DisplayName("画面遷移中は動作しない")]
	private bool playingLoaded = false;
	
	[DisplayName("初期値のみアニメーション")]
	[SerializeField]
	private bool firstAnimationOnly = false;
	
	[DisplayName("アニメーション種類")]
	[SerializeField]
	private AnimationType animationType;

	[DisplayName("対象のオブジェクト")]
	[BeginGroup("イベント")]
	[SerializeField]
	private KeyEventInvoker target;
	
	private bool isInitialized = false;
	
	// Update呼び出しチェック
	private bool isUpdated = false;
	
	// アニメーションしない
	private bool ignoreAnimation = false;
	
	// 現在の値
	private float currentValue;
	
	// 最初の値
	private float startValue = 0f;
	
	// 変化後の値
	private float endValue;
	
	// アニメーション用
	private float elapsedTime = 0f;
	
	[DisplayName("使用する項目")]
	[BeginGroup("値")]
	[SerializeField]
	private UseMinMax useMinMax = UseMinMax.MinAndMax;
	
	[DisplayName("最小値")]
	[ShowIfProperty("useMinMax", UseMinMax.MinOnly, UseMinMax.MinAndMax)]
	[SerializeField]
	private FloatFreeValue minFreeValue = new FloatFreeValue(0f);
	
	[DisplayName("最大値")]
	[ShowIfProperty("useMinMax", UseMinMax.MaxOnly, UseMinMax.MinAndMax)]
	[SerializeField]
	private FloatFreeValue maxFreeValue = new FloatFreeValue(100f);
	
	[DisplayName("初期値")]
	[SerializeField]
	private FloatFreeValue initFreeValue = new FloatFreeValue(0f);
	
	[DisplayName("現在値")]
	[SerializeField]
	private FloatFreeValue nowFreeValue = new FloatFreeValue(0f);

	[DisplayName("移動速度")]
	[FloatClamp(0.001f)]
	[ShowIfProperty("animationType", AnimationType.Speed)]
	[Tooltip("1秒間の変化量")]
	[SerializeField]
	private float moveSpeed = 1f;
	
	[DisplayName("移動時間")]
	[ShowIfProperty("animationType", AnimationType.Time)]
	[Tooltip("設定した値になるまでの時間")]
	[FloatClamp(0.001f)]
	[SerializeField]
	private float moveDuration = 1f;
	
	[DisplayName("イベントの管理名")]
	[Tooltip("KeyEventInvokerに設定した管理名を指定します。")]
	[SerializeField]
	private string eventKey = string.Empty;
	
	/// <summary>
	/// Runs once per resume: it starts at the clamped initial value and targets the clamped current
	/// value. For example, init 0 and now 50 with range 0–100 animate from 0 to 50.
	/// </summary>
	private void Initialize()
	{
		if(this.isInitialized == true)
		{
			return;
		}
		this.isInitialized = true;
		this.isUpdated = false;
		this.ignoreAnimation = false;
		
		this.currentValue = Mathf.Clamp(this.initFreeValue.Value, this.MinValue, this.MaxValue);
		this.startValue = this.currentValue;
		this.endValue = Mathf.Clamp(this.nowFreeValue.Value, this.MinValue, this.MaxValue);
	}
	
	protected override void OnResume()
	{
		this.Initialize();
		
		// The min and max subscriptions depend on useMinMax as well as IsFreeValue. OnSuspend
		// repeats the same tests so that each handler added here is removed there.
		if(this.minFreeValue.IsFreeValue == true)
		{
			if(this.useMinMax == UseMinMax.MinOnly || this.useMinMax == UseMinMax.MinAndMax)
			{
				FreeValue.AddChanged(this.minFreeValue.FreeValueName, OnChangeFreeValue);
			}
		}
		
		if(this.maxFreeValue.IsFreeValue == true)
		{
			if(this.useMinMax == UseMinMax.MaxOnly || this.useMinMax == UseMinMax.MinAndMax)
			{
				FreeValue.AddChanged(this.maxFreeValue.FreeValueName, OnChangeFreeValue);
			}
		}
		
		if(this.nowFreeValue.IsFreeValue == true)
		{
			FreeValue.AddChanged(this.nowFreeValue.FreeValueName, OnChangeFreeValue);
		}
	}
	
	protected override void OnSuspend()
	{
		this.isInitialized = false;
		
		if(this.minFreeValue.IsFreeValue == true)
		{
			if(this.useMinMax == UseMinMax.MinOnly || this.useMinMax == UseMinMax.MinAndMax)
			{
				FreeValue.RemoveChanged(this.minFreeValue.FreeValueName, OnChangeFreeValue);
			}
		}
		
		if(this.maxFreeValue.IsFreeValue == true)
		{
			if(this.useMinMax == UseMinMax.MaxOnly || this.useMinMax == UseMinMax.MinAndMax)
			{
				FreeValue.RemoveChanged(this.maxFreeValue.FreeValueName, OnChangeFreeValue);
			}
		}
		
		if(this.nowFreeValue.IsFreeValue == true)
		{
			FreeValue.RemoveChanged(this.nowFreeValue.FreeValueName, OnChangeFreeValue);
		}
	}

	private void OnChangeFreeValue()
	{
		// Any watched change, including a change to min or max, reloads from nowFreeValue. After
		// the first Update it goes through CurrentValue and animates from the present value.
		if(this.isUpdated == true)
		{
			this.CurrentValue = this.nowFreeValue.Value;
		}
		else
		{
			if(this.initFreeValue.IsFreeValue == true)
			{
				// Before the first Update, when init and now read the same free value, the number
				// jumps to it.
				if(this.nowFreeValue.FreeValueName == this.initFreeValue.FreeValueName)
				{
					this.CurrentValue = this.nowFreeValue.Value;
					return;
				}
			}
			
			this.TargetValue = this.nowFreeValue.Value;
			this.elapsedTime = 0f;
		}
	}

	void Update()
	{
		if(this.isUpdated != true)
		{
			this.isUpdated = true;
		}
		
		// With playingLoaded on, the value freezes while a scene is loading.
		if(this.playingLoaded == true)
		{
			if(SceneManager.IsLoading == true)
			{
				return;
			}
		}
		
		if(this.currentValue != this.endValue)
		{
			if(this.ignoreAnimation == true)
			{
				this.currentValue = this.endValue;
			}
			else
			{
				switch(this.animationType)
				{
					case AnimationType.Instant:
						this.currentValue = this.endValue;
						break;
						
					case AnimationType.Speed:
						// Steps at most moveSpeed × deltaTime per frame and stops on the target;
						// e.g. 0 to 10 at speed 4 with 0.5-second frames takes five frames.
						this.currentValue = Mathf.MoveTowards(this.currentValue, this.endValue, this.moveSpeed * Time.deltaTime);
						break;
						
					case AnimationType.Time:
						// elapsedTime is a fraction of moveDuration; e.g. a duration of 2 with
						// 0.5-second frames adds 0.25 per frame, so it reaches 1 after four
						// frames, and Lerp clamps anything above 1.
						this.elapsedTime += Time.deltaTime / this.moveDuration;
						this.currentValue = Mathf.Lerp(this.startValue, this.endValue, elapsedTime);
						break;
				}
			}
			
			// アニメーション終了
			if(this.currentValue == this.endValue)
			{
				// With firstAnimationOnly on, every change after the first completed move snaps
				// instantly until Initialize runs again.
				if(this.firstAnimationOnly == true)
				{
					this.ignoreAnimation = true;
				}
				
				// Fires on the frame each change completes, and only when both a target and a
				// non-empty key are set.
				if(this.target != null)
				{
					if(string.IsNullOrEmpty(this.eventKey) != true)
					{
						this.target.EventInvoke(this.eventKey);
					}
				}
			}
		}
	}
	
	public float CurrentValue
	{
		get
		{
			this.Initialize();
			return this.currentValue;
		}
		set
		{
			this.Initialize();
			
			// After the first Update, setting a value animates from the present value and restarts
			// the time mode at 0. Before it, the value is clamped and placed at once.
			if(this.isUpdated == true)
			{
				this.startValue = this.currentValue;
				this.TargetValue = value;
				this.elapsedTime = 0f;
			}
			else
			{
				this.currentValue = Mathf.Clamp(value, this.MinValue, this.MaxValue);
				this.startValue = this.currentValue;
				this.endValue = this.currentValue;
			}
		}
	}
	
	public float TargetValue
	{
		get
		{
			this.Initialize();
			return this.endValue;
		}
		set
		{
			// Clamped to the active bounds, which fall back to the float extremes when a bound is
			// unused.
			this.endValue = Mathf.Clamp(value, this.MinValue, this.MaxValue);
		}
	}
	
	public float MinValue
	{
		get
		{
			// Without a minimum, float.MinValue leaves the lower side of Mathf.Clamp without
			// effect; MaxValue mirrors this.
			if(this.useMinMax == UseMinMax.MinOnly || this.useMinMax == UseMinMax.MinAndMax)
			{
				return this.minFreeValue.Value;
			}
			else
			{
				return float.MinValue;
			}
		}
	}
	
	public float MaxValue
	{
		get
		{
			if(this.useMinMax == UseMinMax.MaxOnly || this.useMinMax == UseMinMax.MinAndMax)
			{
				return this.maxFreeValue.Value;
			}
			else
			{
				return float.MaxValue;
			}
		}
	}
}
