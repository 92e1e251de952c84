/*
 * Tracks one drag on a set of registered objects, fed by pointer events from UIManager's input
 * handler; the constructor registers it with that handler and with the flick updater.
 * InitializeFrame moves the press flag into last_pressed and clears it, a matching pointer event
 * sets it again, and DecideFrame resets the positions when a press did not continue. The moved and
 * delta positions are scaled by InverseRelativeUIScale, and DelCallBack unregisters both hooks.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFlick {

	#region define
	#endregion
	
	#region member variable
	bool last_pressed;
	bool current_press;

	List<GameObject> list_caster_object = new List<GameObject>();

	Vector2 tap_pos = Vector2.zero;		//!< press event的なやつが発生した際のpos
	Vector2 current_pos = Vector2.zero;	//!< 現在のpos 
	Vector2 delta_pos = Vector2.zero;	//!< input の deltapos 
	
	/// <summary>
	/// -1 means no finger is bound; it is set on the first frame of a press and cleared when the
	/// press ends.
	/// </summary>
	int used_figer_id = -1;
	#endregion	
	
	#region function
	public UIFlick(){
		// Registration happens only when an input handler exists; without one, no events arrive
		// and IsTouch stays false.
		if(null != SingletonMonoBehaviour<UIManager>.Instance.inputHandler){
			SingletonMonoBehaviour<UIManager>.Instance.inputHandler.AddPointerEvent(on_pointer_event);
			SingletonMonoBehaviour<UIManager>.Instance.flickUpdater.AddFlick(this);
		} else if(!SysManager.isMotionViewer){
		}
	}
	
	public void AddCasterObject(GameObject _g_obj){
		list_caster_object.Add(_g_obj);
	}
	
	public Vector2 GetMovedPos(){
		if(!current_press) return Vector2.zero;

		// Example: a tap at (100,200) with the pointer now at (160,180) gives (60,-20), multiplied
		// by InverseRelativeUIScale.
		Vector2 _moved_pos = (current_pos - tap_pos) * UIManager.InverseRelativeUIScale;
		return _moved_pos;
	}
	/// <summary>
	/// Returns the last delta even when nothing is pressed, until DecideFrame clears it.
	/// </summary>
	public Vector2 GetDeltaPos(){return delta_pos * UIManager.InverseRelativeUIScale;}
	public Vector2 GetCurrentPos(){if(current_press)return current_pos;return Vector2.zero;}
	public bool IsTouch(){return current_press;}
	
	public void InitializeFrame(){
		last_pressed = current_press;
		current_press = false;
	}
	
	bool on_pointer_event(ref TouchEventData _eventDat, int _touchID){
		// Only one event is accepted per frame; later events in the same frame are refused.
		if(current_press) return false;
		// While a press continues, only the finger that started it is accepted.
		if(last_pressed && (used_figer_id != _eventDat.pointerId)) return false;
		
		// 登録された物体たちに含まれるか否かで判断
		bool is_contain = false;
		if(null != _eventDat.touchObject){
			for(int i = 0 ; i < list_caster_object.Count ; ++i){
				if(_eventDat.touchObject == list_caster_object[i]){
					is_contain = true;
					break;
				}
			}
		}
		if(!is_contain) return false;
		
		// [注意]
		//  false にした場合２つの指で反応するオブジェクトを触ってしまうと判定が取りづらい
		//  true にすると２指で反応するオブジェクトが複数重なっている場合、反応がおかしくなる
		//  筋立って今まで通りの挙動にしています。
		
		if(!last_pressed) {
			// On the first frame of a press, the start point is recorded and the finger is bound;
			// delta_pos keeps its previous value.
			tap_pos = _eventDat.touchPosition;
			used_figer_id = _eventDat.pointerId;
		} else {
			// On later frames, delta is the movement since the previous frame; for example,
			// (100,200) to (104,190) gives (4,-10).
			delta_pos = _eventDat.touchPosition - current_pos;
		}
		
		current_press = true;
		current_pos = _eventDat.touchPosition;
		return true;
	}
	
	public void DecideFrame(){
		// initializeのtimingとdecideが呼ばれるのが重複してしまうと
		// 継続して押していない判定になるので、判定を別に追加する必要あり
		if(!current_press){ // 継続して押していない判定
			if(last_pressed){ // ここの条件がないと常に初期化されてしまうのでこの条件追加
				tap_pos = Vector2.zero;
				current_pos = Vector2.zero;
				delta_pos = Vector2.zero;
				used_figer_id = -1;
			}
			return;
		}
	}
	
	public void DelCallBack(){
		// This must be called before the object is dropped, because both the handler and the
		// updater keep references to it.
		SingletonMonoBehaviour<UIManager>.Instance.inputHandler.DelPointerEvent( on_pointer_event);
		SingletonMonoBehaviour<UIManager>.Instance.flickUpdater.RemoveFlick(this);
	}
	#endregion
}
