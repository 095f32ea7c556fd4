/*
 * Wraps the Unity lifecycle for scene components. Awake registers with a SceneRoot on the root
 * transform and runs OnAwake once; Start runs OnStart and then OnResume. SceneRoot drives Resume,
 * Suspend and Restart, which reach their hooks only when the component is enabled and has awoken.
 * The generic subclass keeps the latest awoken or restarted instance in a static field.
 */
using UnityEngine;

/// <summary>MonoBehaviourを継承したいクラスはこれを継承</summary>
public abstract class FU2Behaviour : MonoBehaviour
{
	// MEMO:Resume呼び出す前に一回Awakeが発生する.
	// しかし使われない・・・？　なので，それに依存しない処理にしてある

	/// <summary>Awakeによるフラグ</summary>
	protected bool	isAwaked	= false;
	/// <summary>Startによるフラグ</summary>
	protected bool	isStarted	= false;
	/// <summary>初期表示時のenabled情報</summary>
	protected bool	isFirstEnabled	= false;

	//================================================================
	// Virtual :: オーバーライドして使う関数群

	/// <summary>MonoBehaviourのAwake処理の置き換え</summary>
	protected virtual void OnAwake()
	{
	}
	/// <summary>MonoBehaviourのStart処理の置き換え(OnStart直後にOnResumeが呼ばれています)</summary>
	protected virtual void OnStart()
	{
	}
	/// <summary>コンポーネントの有効化（SceneRoot.Resumeメソッドで呼ばれた際）</summary>
	protected virtual void OnResume()
	{
	}
	/// <summary>コンポーネント無効化（SceneRoot.Suspendメソッドで呼ばれた際）</summary>
	protected virtual void OnSuspend()
	{
	}
	/// <summary>シーンが再開する際に呼ばれる処理（今のところシーン遷移ポップで呼ばれる)</summary>
	protected virtual void OnRestart()
	{
	}

	//================================================================
	// MonoBehaviour
	
	/// <summary>Awake処理をラップ</summary>
	protected void Awake()
	{
		// HACK:自分のenabledがどの状態であってもAwakeが来る
		// 通常使われることはないが、規約通りに実装
		if( !this.enabled ) return;
		// HACK:なぜか２回よばれることがあるのでガード(SetActive(true)で)
		if( isAwaked )	return;
		
		// Without a SceneRoot on the topmost transform, only Unity's own Awake and Start reach
		// this component.
		SceneRoot root = this.transform.root.GetComponent<SceneRoot>();
		if( null != root ) root.AddBehaviour( this );
		
		// 派生クラスのAwake処理呼び出し
		OnAwake();
		// Set after OnAwake, so a repeated Awake returns early, and the other wrappers skip their
		// hooks until this is true.
		isAwaked	= true;
		
		// 初期状態をセーブ
		isFirstEnabled = this.enabled;
	}
	
	/// <summary>Start処理をラップ</summary>
	protected void Start()
	{
		if( !this.enabled ) return;
		// A component disabled at Awake never sets isAwaked, so enabling it later still skips
		// OnStart.
		if( !isAwaked )	return;

		// 派生クラスのStart処理呼び出し
		OnStart();
		OnResume();
		isStarted = true;
	}
	/// <summary>コンポーネントの有効化（SceneRoot.Resumeメソッドで呼ばれた際）</summary>
	public virtual void Resume()
	{
		// Restores the enabled state recorded at Awake before checking it, so a component that
		// began disabled stays disabled after a resume.
		this.enabled = isFirstEnabled;

		if( !this.enabled ) return;
		if( !isAwaked )	return;
		OnResume();
	}
	/// <summary>コンポーネント無効化（SceneRoot.Suspendメソッドで呼ばれた際）</summary>
	public virtual void Suspend()
	{
		if( !this.enabled ) return;
		if( !isAwaked )	return;
		OnSuspend();
	}
	/// <summary>シーンが再開する際に呼ばれる処理（今のところシーン遷移ポップで呼ばれる)</summary>
	public virtual void Restart()
	{
		if( !this.enabled ) return;
		if( !isAwaked )	return;
		OnRestart();
	}
}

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
		// Assigned before base.Awake so OnAwake can already use Instance; it is assigned even when
		// base.Awake returns early.
		me = this as T;
		base.Awake();
	}
	/// <summary>Restart処理をラップ</summary>
	public override void Restart()
	{
		// Reassigned so Instance points at the component of the scene being restarted.
		me = this as T;
		base.Restart();
	}
	/// <summary>Suspend処理をラップ</summary>
	public override void Suspend()
	{
		base.Suspend ();
	}
}
