/*
 * Makes a list of BlinkAlphaButton objects in an item reuse scroll list act as a radio group keyed
 * by GameObject name. Each button reports Play, Select and Stop through callbacks that carry its
 * list index. This class tracks a pressed but unselected button, cancels that press if the list
 * starts scrolling, and otherwise moves the selection and forwards the button name to the
 * registered callbacks. The Immediate methods change the selection without calling those
 * callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテム再利用スクロールリストの BlinkAlphaButton なラジオボタン処理
/// </summary>
public class ItemReuseRadioBlinkAlphaButton : MonoBehaviour {
	private const int invalid_num = -1;
	[SerializeField]
	private ItemReuseScroll scroll_rect;
	[SerializeField]
	private List<BlinkAlphaButton> list_button;

	// [NOTE]名前からボタンを引くための辞書
	private Dictionary<string, BlinkAlphaButton> dic_button = new Dictionary<string, BlinkAlphaButton>();

	// [NOTE]押下ボタン
	private BlinkAlphaButton select_button;

	public delegate void CallbackButtonEvent(string _button_name);
	private CallbackButtonEvent callback_event_select;
	private CallbackButtonEvent callback_event_long_press;
	private CallbackButtonEvent callback_event_play;
	private CallbackButtonEvent callback_event_stop;

	private int high_light_button_num = invalid_num;
	private bool is_enable_touch_up;

	private void Awake() {
		if(null == list_button) { return; }

		int index = 0;
		foreach(var button in list_button) {
			button.SetCallbackEvent(CallbackButtonType.Select, callback_select_button, index);
			button.SetCallbackEvent(CallbackButtonType.Play, callback_play_button, index);
			button.SetCallbackEvent(CallbackButtonType.Stop, callback_stop_button, index);
			// Names must be unique, because Dictionary.Add throws on a repeated GameObject name.
			dic_button.Add(button.gameObject.name, button);
			++index;
		}
	}

	void Update() {
		if(null == scroll_rect) { return; }					// スクロールリストがnullの場合にはフレーム処理しない
		if(invalid_num == high_light_button_num) { return; }// ハイライトされていない場合にはフレーム処理しない
		if(!scroll_rect.isScrollMove) { return; }			// スクロールしていない場合にはフレーム処理しない
		if(select_button == list_button[high_light_button_num]) { return; }	// ハイライトと選択ボタンが一致している場合にはフレーム処理しない
		if(!list_button[high_light_button_num].isPlaying) { return; }	// ハイライトのボタンが押されていない場合にはフレーム処理しない
		if(!list_button[high_light_button_num].isEnable) { return; }	// ハイライトのボタンが押せないなら処理しない

		// Reached only while the list scrolls and a different, enabled button is still pressed;
		// stopping it and clearing is_enable_touch_up turns its coming Select into a plain Stop.
		list_button[high_light_button_num].Stop();
		is_enable_touch_up = false;
	}

	/// <summary>
	/// ボタン選択イベントを取得し、選択処理を行います。
	/// アイテム再利用スクロールリスト中にスクロールしていた場合にはこの処理をスキップします。
	/// </summary>
	/// <param name="_button_num">Button number.</param>
	void callback_select_button(int _button_num) {
		if(0 > _button_num || _button_num >= list_button.Count) { return; }	// 範囲外の場合にはスキップ

		if(!is_enable_touch_up) {	// StopButton を受け取ったときの処理
			list_button[_button_num].Stop();
			return;
		}
		// Even when touch-up is allowed, a press that is still playing while the list scrolls is
		// cancelled instead of selected.
		if(null != scroll_rect && scroll_rect.isScrollMove && list_button[_button_num].isPlaying) {
			list_button[_button_num].Stop();
			return;
		}
		if(null != select_button) {
			select_button.Stop();
		}
		// Example: button 2 is pressed, and Play sets highlight 2 and allows touch-up; on release
		// without scrolling, Select stops the old selection, makes button 2 selected and reports
		// its name. Had the list scrolled first, Update would have stopped button 2 and this
		// Select would only stop it again.
		select_button = list_button[_button_num];

		//高速タップしたときにハイライトしたり、ちかちかするのを防止
		high_light_button_num = invalid_num;

		if(null != callback_event_select) {
			callback_event_select(list_button[_button_num].gameObject.name);
		}
	}

	void callback_long_press_button(int _button_num) {
		if(0 > _button_num || _button_num >= list_button.Count) { return; }

		if(null != callback_event_long_press) {
			callback_event_long_press(list_button[_button_num].gameObject.name);
		}
	}

	/// <summary>
	/// ボタン選択イベントを取得し、選択処理を行います。
	/// アイテム再利用スクロールリスト中にスクロールしていた場合にはこの処理をスキップします。
	/// </summary>
	/// <param name="_button_num">Button number.</param>
	void callback_play_button(int _button_num) {
		if(0 > _button_num || _button_num >= list_button.Count) { return; }	// 範囲外の場合にはスキップ

		//選択しているものに、ハイライトをしない。
		if(select_button != list_button[_button_num]) {
			// Pressing the current selection sets neither value, so the highlight and touch-up
			// state stay as they were.
			high_light_button_num = _button_num;
			is_enable_touch_up = true;
		} 

		if(null != callback_event_play) {
			callback_event_play(list_button[_button_num].gameObject.name);
		}
	}

	void callback_stop_button(int _button_num) {
		if(0 > _button_num || _button_num >= list_button.Count) { return; }	// 範囲外の場合にはスキップ

		if(null != callback_event_stop) {
			callback_event_stop(list_button[_button_num].gameObject.name);
		}
	}

	// [NOTE]ボタン名からボタンをイベント発行無しで選択
	public void SelectImmediate(string _button_name) {
		if(!dic_button.ContainsKey(_button_name)) { return; }
		if(null != select_button) {
			select_button.DeselectImmediate();
		}
		select_button = dic_button[_button_name];
		select_button.SelectImmediate();
	}

	// [NOTE]名前からボタンを特定してイベント発行無しで非選択にします。
	public void DeselectImmediate(string _button_name) {
		if(!dic_button.ContainsKey(_button_name)) { return; }

		// Only the current selection is affected; naming any other registered button does nothing.
		if(select_button == dic_button[_button_name]) {
			select_button.DeselectImmediate();
			select_button = null;
			return;
		}
	}

	// [NOTE]全ボタンをイベント発行無しで非選択にする。
	public void DeselectImmediateAll() {
		foreach(var button in dic_button.Values) {
			button.DeselectImmediate();
		}
		select_button = null;
	}

	// [NOTE]全ボタンの操作権限を、一元管理する。
	public void SetEnable(bool _enable) {
		foreach(var button in dic_button.Values) {
			//isEnable だけを変更するようにしてください。
			button.SetEnable(_enable, false);
		}
	}

	// [NOTE]コールバックイベントを登録
	public void SetCallbackEvent(CallbackButtonType _callback_type, CallbackButtonEvent _callback) {
		switch(_callback_type) {
		case CallbackButtonType.Select:
			callback_event_select = _callback;
			break;
		case CallbackButtonType.Play:
			callback_event_play = _callback;
			break;
		case CallbackButtonType.Stop:
			callback_event_stop = _callback;
			break;
		case CallbackButtonType.LongPress:
			callback_event_long_press = _callback;
			// Long-press handlers are attached to the buttons only when a LongPress callback is
			// registered; the other types just store the delegate.
			set_button_callback_long_press();
			break;
		default:
			return;
		}
	}

	// [NOTE]ロングプレスのみイベントの登録が外部から遅れるので
	// コールバックの登録処理を分離する
	private void set_button_callback_long_press() {
		int index = 0;
		foreach(var button in list_button) {
			// Uses the same list index as Awake, so long-press indices match those of the other
			// callbacks.
			button.SetCallbackEvent(CallbackButtonType.LongPress, callback_long_press_button, index);
			++index;
		}
	}

	// [NOTE]存在するボタン名ならそのボタン、存在しないボタン名外ならnullをが帰ってきます
	// 存在の正否が外部から欲しいので。
	public GameObject FindGameObject(string _button_name) {
		if(!dic_button.ContainsKey(_button_name)) {
			return null;
		}
		return dic_button[_button_name].gameObject;
	}


}
