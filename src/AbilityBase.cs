/*
 * Runs a timed ability. Play stops any current run first, so a restart calls OnStop before OnPlay.
 * It then sets the duration. Update counts the duration down, calls OnUpdate each frame and stops
 * the ability once time reaches zero.
 */
using UnityEngine;

public abstract class AbilityBase< T > : FU2Behaviour< T > where T : class
{
	// アビリティ再生中か
	protected bool isPlaying = false;
	
	// アビリティ再生時間 (秒)
	protected float time = 0;

	void Update()
	{
		if( !isPlaying )
		{
			return;
		}

		if( GameBullet.Instance.IsOperational )
		{
			// Time does not drain while the bullet is not operational, so pauses keep the
			// remaining duration.
			time -= Time.deltaTime;
		}

		bool isTimeOver = false;

		// 再生時間が尽きた
		if( time <= 0 )
		{
			time = 0;
			isTimeOver = true;
		}

		OnUpdate();

		// タイムオーバーしたので停止する
		if( isTimeOver )
		{
			// Stop runs after OnUpdate, so the final frame still reaches OnUpdate, with time
			// clamped to 0.
			Stop();
		}
	}

	// アビリティ再生開始
	public void Play( float time )
	{
		// 再生中は停止してから再生する
		Stop();

		isPlaying = true;
		this.time = time;

		OnPlay();
	}
	
	// アビリティ再生停止
	public void Stop()
	{
		if( isPlaying )
		{
			OnStop();
			isPlaying = false;
		}
	}
	
	// アビリティ再生中は true
	public bool IsPlaying
	{
		get { return isPlaying; }
	}

	// アビリティ再生開始時に呼ばれる
	protected virtual void OnPlay()
	{
	}

	// アビリティ再生中に毎フレーム呼ばれる
	protected virtual void OnUpdate()
	{
	}

	// アビリティ再生停止時に呼ばれる (再生時間のタイムオーバーまたは Stop() ) 
	protected virtual void OnStop()
	{
	}
}
