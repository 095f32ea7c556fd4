/*
 * Changes a target GameObject's active state as an event step. Active and Deactive go through
 * VisibleManager, ImmediatelyDeactive turns the object off directly, and Toggle chooses Show or
 * Hide from the object's current state. Execute always returns true.
 */
using UnityEngine;

/// <summary>
/// EventObjectによる「オブジェクトのアクティブ状態を変更」イベント
/// </summary>
[EventObjectSetting("オブジェクトのアクティブ状態を変更します", -100)]
public class EventActiveChange : EventObject 
{	
	/// <summary>
	/// 状態
	/// </summary>
	public enum State
	{
		Active,
		Deactive,
		ImmediatelyDeactive,
		Toggle,
	};

	/// <summary>
	/// アクティブ状態
	/// </summary>
	[DisplayName("アクティブ状態")]
	[Tooltip("Active: アクティブ\n" + 
			"Deactive: 非アクティブ\n" + 
			"ImmediatelyDeactive: 即座に非アクティブ\n" + 
			"Toggle: 逆の状態に切り替え"
			)]
	public State state;
	
	/// <summary>
	/// 対象ゲームオブジェクト
	/// </summary>
	[DisplayName("対象のオブジェクト")]
	[DisallowNullOrEmpty]
	public GameObject target;

	/// <summary>
	/// 実行
	/// </summary>
	public override bool Execute()
	{
		switch( state )
		{
		case State.Active:
			VisibleManager.Show( target );
			break;

		case State.Deactive:
			VisibleManager.Hide( target );
			break;

		case State.ImmediatelyDeactive:
			target.SetActive( false );
			break;

		case State.Toggle:
			// activeSelf ignores the parents, so a child under an inactive parent still counts as
			// active and is hidden.
			if( target.activeSelf )
			{
				VisibleManager.Hide( target );
			}
			else
			{
				VisibleManager.Show( target );
			}
			break;
		}
		
		return true;
	}
}
