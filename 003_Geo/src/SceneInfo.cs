/*
 * Base class for per-scene objects that survive scene loads and move one way through the states
 * waiting, initializing, running, finalizing and finalized. An outside caller starts each phase
 * with InitializeInvoke and FinalizeInvoke. Derived classes supply the work as coroutines, and the
 * state advances only after that work completes.
 */
using UnityEngine;
using System.Collections;

/**
* シーン毎の情報を保持するクラス
*/
public abstract class SceneInfo : MonoBehaviour
{
	/*
	* シーン状態
	*/
	private enum State
	{
		Invalid = 0,
		WaitingInit,
		Initializing,
		Running,
		Finalizing,
		Finalized,
		MAX
	}


	/**
	* 外部公開
	*/
	#region public
	public Scenes prevScene {
		protected get { return prev_scene; }
		// Invalid is ignored, so once a previous scene is set it cannot be cleared.
		set { if(value != Scenes.Invalid) prev_scene = value; }
	}

	public bool IsFinalized
	{
		get { return State.Finalized == state; }
	}

	public bool IsRunning
	{
		get { return State.Running == state; }
	}
	#endregion public


	/**
	* 派生クラスで実装する部分
	*/
	#region protected
	//派生クラスの初期化処理
	protected abstract IEnumerator InitializeCoroutine();

	//派生クラスの破棄処理
	protected abstract IEnumerator FinalizeCoroutine();
	#endregion protected


	/**
	* SceneManagerから呼ぶ部分
	*/
	#region internal
	//初期化開始
	public void InitializeInvoke()
	{
		if(State.WaitingInit != state)
			return;

		state = State.Initializing;
		StartCoroutine(InitializingCoroutine());
	}

	//破棄開始
	public void FinalizeInvoke(bool _is_force)
	{
		if(State.Running != state && false == _is_force)
			return;

		// A forced finalize during initialization stops the init coroutine, so it cannot set
		// Running after finalizing has begun.
		if(State.Initializing == state)
			StopAllCoroutines();

		state = State.Finalizing;
		StartCoroutine(FinalizingCoroutine());
	}
	#endregion internal

	//初期化処理
	private IEnumerator InitializingCoroutine()
	{
		yield return StartCoroutine(InitializeCoroutine());
		state = State.Running;
	}


	//破棄処理
	private IEnumerator FinalizingCoroutine()
	{
		yield return StartCoroutine(FinalizeCoroutine());
		state = State.Finalized;
	}
	

	/**
	* ライフサイクル
	*/ 
	#region unity default
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		state = State.WaitingInit;
	}
	#endregion unity default

	private Scenes  prev_scene  = Scenes.Invalid;
	private State   state      = State.Invalid;
}
