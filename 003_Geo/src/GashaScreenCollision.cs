/*
 * Turns a tap on its own GameObject into a call of the action set by SetOnPushScreenCollision.
 * Start registers the object as a button with UIManager, and the handler filters the shared button
 * events down to Select events aimed at this object. The static Instance also gives other code a
 * transform to attach UI to.
 */
using UnityEngine;

public class GashaScreenCollision : MonoBehaviour {

	/* =========================================================================================================== 
	*		static member
	* =========================================================================================================== */
	public static GashaScreenCollision Instance = null;

	/* =========================================================================================================== 
	*		member
	* =========================================================================================================== */
	System.Action action;

	/* =========================================================================================================== 
	*		システム関数
	* =========================================================================================================== */
	void Awake()
	{
		// Each Awake overwrites Instance, so with several copies the last one awoken wins.
		Instance = this;

		//==============================
		// アクションの破棄
		//==============================
		action = null;
	}

	void Start()
	{
		UIManager.Instance.AddButton(this.gameObject);
		UIManager.Instance.AddButtonEvent(on_button_event);
	}

	void Update()
	{

	}

	void OnDestroy()
	{
		// Unregisters only while UIManager.IsEntity reports true, so destruction after the manager
		// is gone does not reach UIManager.Instance.
		if(UIManager.IsEntity) {
			UIManager.Instance.DelButtonEvent(on_button_event);
		}
	}

	public void SetOnPushScreenCollision(System.Action _action)
	{
		action = _action;
	}

	void on_button_event(ButtonEventState _state, GameObject _gameobj, int _id)
	{
		// Events for every registered button arrive here. Only a Select on this very object runs
		// the action, and a null action is ignored.
		if(_state != ButtonEventState.Select) {
			return;
		}

		if(this.gameObject != _gameobj) {
			return;
		}

		if(action != null) {
			action();
		}
	}
}
