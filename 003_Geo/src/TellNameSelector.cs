/*
 * Shows a popup list of player names and reports which one the player picks. Callers fill it with
 * SetNameData, set callbacks with RegisterCallback, then show it with SetActive. The selector
 * reuses a few scroll items and fills each one from player_datas by index. Picking an entry
 * reports its id and name, hides the window, then calls the close callback. A tap outside
 * touch_transform while the window is shown hides it without calling either callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TellNameSelector : MonoBehaviour {
	public struct PlayerIdWidhName {
		public int PlayerId;
		public string PlayerName;
	}
	const int SCROLL_BAR_SHOW_DATA_COUNT = 5;
	[SerializeField] ItemReuseScroll item_scroll;
	[SerializeField] ItemReuseScrollBar scroll_bar;
	[SerializeField] ItemReuseRadioCommonButton radio_button;
	[SerializeField] UIActiveAnimationController window_animation_controller;
	[SerializeField] RectTransform touch_transform;

	ItemReuseScrollRadioCommonSelector<UINameObject> selector;
	List<PlayerIdWidhName> player_datas = new List<PlayerIdWidhName> ();
	Action<PlayerIdWidhName> select_callback;
	Action close_callback;

	public bool isActive { get { return gameObject.activeSelf; } }
	/// <summary>
	/// False while the animation controller is in its Hide state, even if the object is still
	/// active.
	/// </summary>
	public bool isShow { get { return isActive && (window_animation_controller.currentAnimationState != UIActiveAnimationController.AnimationState.Hide); } }

	void Awake () {
		// The selector is built in Awake because SetNameData, SetActive and both handlers use it.
		selector = new ItemReuseScrollRadioCommonSelector<UINameObject> (radio_button, item_scroll, scroll_bar, SCROLL_BAR_SHOW_DATA_COUNT);
		selector.RegisterEvent (on_item_used_scroll, on_select_radio_button);
	}

	void Start () {
		// OnDestroy removes this tap-down hook.
		SingletonMonoBehaviour<UIManager>.Instance.touchManager.AddCallbackEventTapDown (on_event_tap_down);
	}

	public void RegisterCallback (Action<PlayerIdWidhName> _select_callback,
	    Action _close_callback) {
		select_callback = _select_callback;
		close_callback = _close_callback;
	}

	void on_item_used_scroll (UINameObject _object, int _data_index) {
		// A recycled item whose index falls outside player_datas keeps its old contents.
		if (_data_index < 0 || _data_index >= player_datas.Count) {
			return;
		}
		PlayerIdWidhName data = player_datas [_data_index];
		_object.SetData (_data_index, data.PlayerId, data.PlayerName);
	}

	void on_select_radio_button (UINameObject _object) {
		if (select_callback != null) {
			// The id and name come from the item's SetData call, so they match the picked entry.
			select_callback(new PlayerIdWidhName{ 
				PlayerId = _object.dataId,
				PlayerName = _object.Name,
			});
		}
		// The window starts hiding before close_callback runs.
		SetActive (false);
		if (close_callback != null) {
			close_callback();
		}
	}

	public void SetNameData (PlayerIdWidhName[] _name_datas) {
		// _name_datas must not be null, because List.AddRange throws on null. The list is
		// replaced, not appended to.
		player_datas.Clear ();
		player_datas.AddRange (_name_datas);
		selector.ScrollDataSetting (player_datas.Count, true);
	}

	public void SetActive (bool _is_active) {
		window_animation_controller.SetActive (_is_active);
		if (_is_active) {
			// Only showing calls Deselected; hiding leaves the selection as it was.
			selector.Deselected ();
		}
	}

	public void SetActiveImmediate(bool _is_active) {
		window_animation_controller.SetActiveImmediate (_is_active);
		if (_is_active) {
			selector.Deselected ();
		}
	}

	void on_event_tap_down(int _finger_id, Vector2 _pos) {
		if (!isActive) {
			return;
		}
		if (window_animation_controller.currentAnimationState == UIActiveAnimationController.AnimationState.Hide) {
			return;
		}
		// A tap inside touch_transform is ignored here; only a tap outside it hides the window.
		var contains = SingletonMonoBehaviour<UIManager>.Instance.RectangleContainsUI(ref touch_transform, ref _pos);
		if (!contains) {
			SetActive(false);
		}
	}

	void OnDestroy () {
		// When IsEntity is false, there is no UIManager instance left to unhook from.
		if (!SingletonMonoBehaviour<UIManager>.IsEntity) {
			return;
		}
		SingletonMonoBehaviour<UIManager>.Instance.touchManager.DelCallbackEventTapDown (on_event_tap_down);
	}
}
