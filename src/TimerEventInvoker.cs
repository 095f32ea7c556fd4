using UnityEngine;

/// <summary>
/// タイマー系」イベント発生源
/// 
/// 一定時間ごとに発生するイベント発生源
/// </summary>
[AddComponentMenu("FU2/Event/Event Invoker (Timer)")]
public class TimerEventInvoker : EventInvoker 
{
	/// <summary>
	/// くり返し発生するかどうか
	/// </summary>
	[DisplayName("繰り返し発生")]
    public bool loop = false;

    /// <summary>
    /// 時間
    /// </summary>
	[DisplayName("発生するまでの時間(秒)")]
    public float time = 1.0f;

    /// <summary>
    /// 経過時間
    /// </summary>
    float elapsedTime = 0.0f;

    /// <summary>
    /// ループカウント
    /// </summary>
    int loopCount = 0;

	/// <summary>
	/// 呼び出すイベント
	/// </summary>
	[DisplayName("呼び出すイベント")]
	[DisallowNullOrEmpty]
	public EventManager[] targets = new EventManager[0];
	
	/// <summary>
	/// 復帰したとき
	/// </summary>
	protected override void OnResume()
	{
		elapsedTime = 0.0f;
		loopCount = 0;
	}
	
	///<summary>
	///更新
	///</summary>
	void Update()
	{
		//---------------------------------
		// くり返さず、すでに１回呼び出している場合は何もしない
		//---------------------------------
		if( !loop && loopCount > 0 )
		{
			return;
		}
		
		//---------------------------------
		// 経過時間加算
		//---------------------------------
		elapsedTime += UnityEngine.Time.deltaTime;
		
		//---------------------------------
		// 経過時間が指定時間に達した場合
		//---------------------------------
		if( elapsedTime >= time )
		{
			EventInvoke( targets );

			//---------------------------------
			// ループ回数カウント
			//---------------------------------
			loopCount ++;
			
			//---------------------------------
			// 経過時間マイナス
			//---------------------------------
			elapsedTime -= time;
		}
	}
}
