/*
 * Groups CommonButton objects of an item reuse scroll list into a radio set looked up by
 * GameObject name. A button takes part in selection while it holds callback_select_button as its
 * response. The class re-registers that response on the previous selection whenever the selection
 * moves, and SetEnable adds or removes it on unselected, active buttons. A Select that arrives
 * while the list scrolls is dropped after re-registering the button; otherwise the selection and
 * its index move and the button name goes to the single callback set by SetResponse. Buttons can
 * come from the inspector, be added one at a time, or be replaced all at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテム再利用スクロールリストの共通ラジオボタン処理
/// </summary>
public class ItemReuseRadioCommonButton : MonoBehaviour {
	[SerializeField]
	private ItemReuseScroll scroll_rect;
	[SerializeField]
	private List<CommonButton> list_button;

	// [NOTE]名前からボタンを引くための辞書
	private Dictionary<string, CommonButton> dic_button = new Dictionary<string, CommonButton>();
	// [NOTE]押下ボタンのインデックス
	private int select_button_num = 0;
	// [NOTE]選択ボタン
	private CommonButton select_button = null;

	public delegate void CallbackButtonEvent(string _button_name);
	private CallbackButtonEvent callback_event;


	private void Awake() {
		if(null == list_button) { return; }
		// If buttons are already registered, for example through AddRadioButton or SetRadioButtons
		// before Awake, registration here is skipped.
		if(0 < dic_button.Count) { return; }

		int index = 0;
		foreach(var button in list_button) {
			// A repeated name is skipped, and index advances only for buttons that are added.
			if(!dic_button.ContainsKey(button.gameObject.name)) {
				button.SetResponse(callback_select_button, index);
				dic_button.Add(button.gameObject.name, button);
				++index;
			}
        }
    }

    /// <summary>
    /// ボタン選択イベントを取得し、選択処理を行います。
    /// アイテム再利用スクロールリスト中にスクロールしていた場合にはこの処理をスキップします。
    /// </summary>
    /// <param name="_num">Button number.</param>
    void callback_select_button(int _num) {
		if(0 > _num || _num >= list_button.Count) { return; }

		if(null != scroll_rect && scroll_rect.isScrollMove) {
			list_button[_num].SetResponse(callback_select_button, _num);	// スクロール中にコールバック登録されると
			return;															// スクロールが終了しても処理ができない。
		}																	// 表示はイベントに依存しないので強制的に状態を変更
																			// 値の変更のみイベントが発生しないようにする。
		if(null != select_button) {
			// select_button_num still points at the old selection here, so its response is
			// restored before the index is overwritten.
			list_button[select_button_num].SetResponse(callback_select_button, select_button_num);
		}
		select_button_num = _num;
		select_button = list_button[_num];
		if(callback_event != null) {
			callback_event(list_button[_num].gameObject.name);
		}
	}

	/// <summary>
	/// ボタンの選択イベントを発生させるための関数
	/// </summary>
	/// <param name="_callback">Callback.</param>
	public void SetResponse(CallbackButtonEvent _callback) {
		callback_event = _callback;
	}

	// [NOTE]全ボタンの操作権限を、一元管理する。
	public void SetEnable(bool _enable) {
		int index = 0;
		foreach(var button in dic_button.Values) {
			//ラジオボタンの切り替え時に、タップするとイベントが発生してしまうので
			//選択中のボタンは、イベントを登録しない。

			//あたり判定のオン、オフはゲームオブジェクトをアクティブにして管理しているので
			//非表示中のボタンは、イベントを登録しない。

			//選択中のボタンは、イベントを登録しない。
			//非表示中のボタンは、イベントを登録しない。
			if(button.isDeactive) {
				++index;
			} else if(select_button == button) {
				++index;
			} else {
				if(_enable) {
					button.SetResponse(callback_select_button, index);
				} else {
					button.SetNonResponse();
				}
				++index;
			}
		}
	}

	// [NOTE]ボタン名からボタンをイベント発行無しで選択
	public void SelectImmediate(string _button_name) {
		// [NOTE] この時点で管理しているボタンだけ操作可能にする。
		if(!dic_button.ContainsKey(_button_name)) { return; }
		if(null != select_button) {
			list_button[select_button_num].SetResponse(callback_select_button, select_button_num);
			list_button[select_button_num].SetDestinationColor();
		}
		select_button = dic_button[_button_name];
		// The list position is looked up again, because dic_button stores no index.
		select_button_num = list_button.FindIndex(_button => _button == select_button);
		select_button.SetForceSelect();
	}

	// [NOTE]名前からボタンを特定してイベント発行無しで非選択にします。
	public void DeselectImmediate(string _button_name) {
		// [NOTE] この時点で管理しているボタンだけ操作可能にする。
		if(!dic_button.ContainsKey(_button_name)) { return; }

		int button_num = list_button.FindIndex(_button => _button.gameObject.name == _button_name);
		if(0 > button_num) { return; }
		// A button that is not selected is left untouched, so this call does not re-register
		// unselected buttons that SetEnable turned off.
		if(!list_button[button_num].isSelected) { return; }		// 選択ボタンが押されていないなら処理しない

		list_button[button_num].SetResponse(callback_select_button, button_num);
		list_button[button_num].SetDestinationColor();

		if(list_button[button_num] == select_button) {
			select_button = null;
		}
	}

	// [NOTE]名前からボタンを特定して非アクティブにします。
	public void SetDeactive(string _button_name) {
		// [NOTE] この時点で管理しているボタンだけ操作可能にする。
		if(!dic_button.ContainsKey(_button_name)) { return; }

		int button_num = list_button.FindIndex(_button => _button.gameObject.name == _button_name);
		if(0 > button_num) { return; }

		list_button[button_num].SetDeactive();
	}

	// [NOTE]全ボタンをイベント発行無しで非選択にする。
	public void DeselectImmediateAll() {
        int index = 0;
        foreach(var button in list_button) {
            // Every button in list order gets the response back, including deactivated ones, and
            // each callback index equals the button's list position.
            button.SetResponse(callback_select_button, index);
            button.SetDestinationColor();
            ++index;
        }
        
        select_button = null;
    }

	// [NOTE]存在するボタン名ならそのボタン、存在しないボタン名外ならnullをが帰ってきます
	// 存在の正否が外部から欲しいので。
	public GameObject FindGameObject(string _button_name) {
		if(!dic_button.ContainsKey(_button_name)) {
			return null;
		}
		return dic_button[_button_name].gameObject;
	}

	public void AddRadioButton(CommonButton _button) {
		if(null == _button) { return; }	// null 禁止
		if(dic_button.ContainsKey(_button.gameObject.name)) { return; }	// 二重登録禁止

		// dic_button のキーは ゲームオブジェクト名。
		dic_button.Add(_button.gameObject.name, _button);
		// No response is registered here; the new button takes part in selection once a call such
		// as DeselectImmediateAll or SetEnable(true) registers one.
		list_button.Add(_button);
	}

	public void SetRadioButtons(CommonButton[] _buttons) {
		// The selection is cleared, since select_button and select_button_num could otherwise point
		// to a button that was removed.
		select_button = null;
		select_button_num = 0;
		dic_button.Clear();
		list_button.Clear();
		list_button.AddRange(_buttons);

		int _button_index = 0;
		foreach(var button in list_button) {
            button.SetResponse(callback_select_button, _button_index);
            // Unlike in Awake, names here must be unique, because Dictionary.Add throws on a
            // repeated key.
            dic_button.Add(button.gameObject.name, button);
			++_button_index;
		}
	}

	/// <summary>
	/// ボタンの表示非表示を行います。
	/// </summary>
	/// <param name="_button_name"> ボタン名 </param>
	/// <param name="_visible"> true で表示 </param>
	public void SetVisibleButton(string _button_name, bool _visible) {
		CommonButton _button;
		if(!dic_button.TryGetValue(_button_name, out _button)) { return; }

		// Visibility uses GameObject.SetActive, and an unknown name is ignored.
		_button.gameObject.SetActive(_visible);
    }

	/// <summary>
	/// ボタンの全表示非表示を行います。
	/// </summary>
	/// <param name="_visible"> true で表示 </param>
	public void SetVisibleButtonAll(bool _visible) {
		foreach(var button in dic_button.Values) {
			button.gameObject.SetActive(_visible);
		}
	}
}
