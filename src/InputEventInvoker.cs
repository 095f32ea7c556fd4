/*
 * Polls input every frame and calls EventInvoke on its targets when the chosen trigger fires. The
 * trigger can be a key press, a primary mouse or touch press or release, a tilt past a threshold
 * on one axis, or a shake count reaching a limit. Only the branch that matches trigger runs. The
 * shake branch keeps a shaked flag so that one shake sequence fires at most once.
 */
using UnityEngine;

/// <summary>
/// 入力系」イベント発生源
/// 
/// 入力操作に対して発生するイベント発生源
/// </summary>
[AddComponentMenu("FU2/Event/Event Invoker (Input)")]
public class InputEventInvoker : EventInvoker 
{
	/// <summary>
	/// 発生条件
	/// </summary>
	[DisplayName("発生条件")]
	public Trigger trigger;
	
	/// <summary>
	/// 発生条件
	/// </summary>
	public enum Trigger
	{
		[DisplayName("キーボード")]
		Keyboard,

		[DisplayName("Androidのハードキー")]
		AndroidHardKey,

		[DisplayName("画面全体のタッチ")]
		Mouse,

		[DisplayName("端末の傾き")]
		Acceleration,

		[DisplayName("端末を振る")]
		Shake,
	}

	/// <summary>
	/// キーの種類
	/// </summary>
	[DisplayName("キーの種類")]
	[CallFunction( "DrawKeyCode", false )]
	[ShowIfProperty( "trigger", Trigger.Keyboard, Trigger.AndroidHardKey )]
	public KeyCode keyCode = KeyCode.Escape;

	/// <summary>
	/// 傾きを取得する方向
	/// </summary>
	[ShowIfProperty( "trigger", Trigger.Acceleration )]
	[DisplayName("傾きの方向")]
	public AccelerationType accelerationType;

	/// <summary>
	/// 傾きの種類
	/// </summary>
	public enum AccelerationType
	{
		[DisplayName("奥")]
		YPlus,

		[DisplayName("手前")]
		YMinus,
		
		[DisplayName("左")]
		XPlus,
		
		[DisplayName("右")]
		XMinus,
	}

	/// <summary>
	/// 押したとき離したときどちらに反応するか
	/// </summary>
	[DisplayName("タッチの方法")]
	[DrawBoolList("押したとき", "離したとき")]
	[ShowIfProperty( "trigger", Trigger.Mouse )]
	public bool mouseDown = true;

	/// <summary>
	/// 傾き検知を有効にする傾きの値
	/// 1に設定すると９０度傾けても反応しない
	/// </summary>
	[ShowIfProperty( "trigger", Trigger.Acceleration )]
	[FloatClamp( 0.0f, 1.0f, true )]
	[DisplayName("傾きの大きさ")]
	public float accelerationValue = 0.5f;

	/// <summary>
	/// 振る回数
	/// </summary>
	[IntClamp(1)]
	[DisplayName("振る回数")]
	[ShowIfProperty( "trigger", Trigger.Shake )]
	public int shakeCount = 1;

	/// <summary>
	/// 振ったかどうか
	/// </summary>
	bool shaked = false;

	/// <summary>
	/// 呼び出すイベント
	/// </summary>
	[DisplayName("呼び出すイベント")]
	[DisallowNullOrEmpty]
	public EventManager[] targets = new EventManager[0];

	/// 更新処理----------------------------------------------- 

	void Update()
	{
		if( trigger == Trigger.Keyboard ||
			trigger == Trigger.AndroidHardKey )
		{
			//何かキーが押されたらコールバックを発生させる
			if( Input.GetKeyDown( keyCode ) ) 
			{	
				// GetKeyDown is true only on the frame the key goes down, so holding the key fires
				// once.
				EventInvoke( targets );
			}
		}
		else if( trigger == Trigger.Mouse )
		{
			if( mouseDown ) 
			{
				if( Input.GetMouseButtonDown(0) ) 
				{	
					EventInvoke( targets );
				}
			}
			else
			{
				if( Input.GetMouseButtonUp(0) ) 
				{	
					EventInvoke( targets );
				}
			}
		}
		else if( trigger == Trigger.Acceleration )
		{
			//端末が傾いたら
			switch( accelerationType )
			{
			case AccelerationType.YPlus:
				// Tilt is checked every frame, so the event fires again on each Update while the
				// device stays tilted past accelerationValue; for example, with 0.5, a y of 0.6
				// fires every frame.
				if( FU2Input.Acceleration.y >= accelerationValue ) 
				{
					EventInvoke( targets );
				}
				break;

			case AccelerationType.YMinus:
				// Minus directions compare against the negated threshold; for example, 0.5 needs y
				// at or below -0.5.
				if( FU2Input.Acceleration.y <= -accelerationValue ) 
				{
					EventInvoke( targets );
				}
				break;

			case AccelerationType.XPlus:
				if( FU2Input.Acceleration.x >= accelerationValue ) 
				{
					EventInvoke( targets );
				}
				break;

			case AccelerationType.XMinus:
				if( FU2Input.Acceleration.x <= -accelerationValue ) 
				{
					EventInvoke( targets );
				}
				break;
			}
		}
		else if( trigger == Trigger.Shake )
		{
			// A count of zero re-arms the trigger so that the next shake sequence can fire.
			if( FU2Input.ShakeCount == 0 )
			{
				shaked = false;
			}
			else
			{
				// With a shakeCount of 3, counts 1 and 2 do nothing, count 3 fires and sets
				// shaked, and later counts are ignored until the count drops back to 0.
				if( !shaked &&
					FU2Input.ShakeCount >= shakeCount )
				{
					shaked = true;
					EventInvoke( targets );
				}
			}
		}
    }

	void DrawKeyCode( AttributeVariable variable )
	{
	}
}
