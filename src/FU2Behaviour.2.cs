using UnityEngine;

/// <summary>MonoBehaviourを継承したいクラスはこれを継承</summary>
public abstract class FU2Behaviour<T> : FU2Behaviour where T : class
{
	/// <summary>継承クラスインスタンス</summary>
	protected static T me;
	/// <summary>継承クラスインスタンス</summary>
	public static T Instance { get { return me; } }
	
	//================================================================
	// MonoBehaviour

	/// <summary>Awake処理をラップ</summary>
	protected new void Awake()
	{
		// Set before base.Awake so that Instance is already usable inside OnAwake.
		me = this as T;
		base.Awake();
	}
	/// <summary>Restart処理をラップ</summary>
	public override void Restart()
	{
		// A restarted scene takes back the static Instance from any newer object of the same type.
		me = this as T;
		base.Restart();
	}
	/// <summary>Suspend処理をラップ</summary>
	public override void Suspend()
	{
		base.Suspend ();
	}
}
