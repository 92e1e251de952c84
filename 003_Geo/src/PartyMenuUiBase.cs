/*
 * Base class for party-menu panels. The constructor finds the panel root under a parent using the
 * subclass's PATH and registers on_button_event with UIManager. Subclasses register named child
 * buttons with make_button and make_radio_button, which fill the name-keyed dictionaries. The
 * public methods look those names up to attach callbacks, change text, disable or force-select
 * buttons. add_tap_event maps a GameObject to an Action, and on_button_event fires that Action
 * when UIManager reports a Select. Static helpers repeat the lookup, text and color routines for
 * any root and map party purposes to menu text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// パーティーメニュー専用のUIBase
/// UIPartsFactoryを使わず、個別に対応
/// </summary>
public abstract class PartyMenuUiBase
{

	//----------------------------------------------------------
	#region 定数

	private const string NAME_BUTTON_TEXT = "Text";

	#endregion

	//----------------------------------------------------------
	#region フィールド
	protected GameObject root_object = null;
	/// <summary>
	/// PATH is read inside the base constructor, before the subclass constructor body runs, so it
	/// must not depend on state that the subclass constructor sets.
	/// </summary>
	public abstract string PATH { get ; }
	/// <summary>
	/// Keyed by the child name passed to make_button; every public button method works only on
	/// names stored here.
	/// </summary>
	private Dictionary<string, CommonButton> dict_button = new Dictionary<string, CommonButton>();
	private Dictionary<string, RadioCommonButton> dict_radio_button = new Dictionary<string, RadioCommonButton>();
	/// <summary>
	/// Keyed by GameObject instance so on_button_event can match the object UIManager reports.
	/// </summary>
	private Dictionary<GameObject, tap_event> dict_tap_event = new Dictionary<GameObject, tap_event>();
	#endregion

	//----------------------------------------------------------
	#region 継承メソッド
	public PartyMenuUiBase(GameObject _parent_gameobject)
	{
		// A path relative to the parent; when it is not found, root_object stays null and the
		// button event handler is never registered.
		Transform parent_transform = _parent_gameobject.transform.Find(PATH);
		if (null == parent_transform)
		{
			return;
		}

		root_object = parent_transform.gameObject;
		if (null == root_object)
		{
			return;
		}

		// ボタンイベントを追加する
		UIManager.Instance.AddButtonEvent(on_button_event);
	}
	#endregion

	//----------------------------------------------------------
	#region メソッド

	public static string TextNull = string.Empty;

	/// <summary>
	/// Reactivates the root and every registered button, resetting common-button color; objects
	/// shown through Show but never registered keep their own active state.
	/// </summary>
	public virtual void AllShow()
	{
		root_object.SetActive(true);
		foreach (var content in dict_button)
		{
			content.Value.gameObject.SetActive(true);
			content.Value.SetDestinationColor();
		}
		foreach (var content in dict_radio_button)
		{
			content.Value.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Only the root is deactivated; children keep their own active flags, so a later AllShow or
	/// Show determines what reappears.
	/// </summary>
	public virtual void AllHide()
	{
		root_object.SetActive(false);
	}

	// ボタンのテキストを変更する
	protected void set_button_text(GameObject _button, string _text_string, string _button_text_name = NAME_BUTTON_TEXT)
	{
		GameObject text_object = null;
		// With no child of that name, the text is silently left unchanged; the child name defaults
		// to "Text".
		if (null == _button.transform.FindChild(_button_text_name))
		{
			return;
		}

		text_object = _button.transform.FindChild(_button_text_name).gameObject;
		if (null == text_object)
		{
			return;
		}
	
		// The child must carry a UI Text component, otherwise nothing is written.
		UnityEngine.UI.Text text = text_object.GetComponent<UnityEngine.UI.Text>();
		if (null == text)
		{
			return;
		}

		text.text = _text_string;
	}

	// 共通ボタンの作成
	protected void make_button(string _name, string _text, string _button_text_name = "Text")
	{
		GameObject object_common_button = root_object.transform.FindChild(_name).gameObject;
		if (null == object_common_button)
		{
			return;
		}

		CommonButton common_button = object_common_button.GetComponent<CommonButton>();
		if (null == common_button)
		{
			return;
		}

		// The first registration under a name wins: a second make_button("Ok", "Yes") returns
		// here, so its text is not applied either.
		if (dict_button.ContainsKey(_name))
		{
			return;
		}
		dict_button.Add(_name, common_button);

		// ボタンの文字を代入
		set_button_text(object_common_button, _text, _button_text_name);

		var child_gameobjects = new List<GameObject>();
		foreach (Transform child_transform in object_common_button.transform)
		{
			child_gameobjects.Add(child_transform.gameObject);
		}
	}

	// ボタンに関数を登録する
	public void SetButtonCallback(string _name, Action<CommonButton> _callback)
	{
		// Names never passed to make_button are ignored without error.
		if ( ! dict_button.ContainsKey(_name))
		{
			return;
		}

		if (null == _callback)
		{
			return;
		}

		CommonButton common_button = dict_button[_name];	// クロージャ回避
		// On press, the enter sound plays first, then the subclass button_response hook, then the
		// caller's callback.
		common_button.SetResponse(() =>
		{
			SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			button_response(common_button);
			_callback(common_button);
		});
	}

	public void SetButtonCallbackPlaySeCancel(string _name, Action<CommonButton> _callback)
	{
		if (!dict_button.ContainsKey(_name))
		{
			return;
		}

		if (null == _callback)
		{
			return;
		}

		CommonButton common_button = dict_button[_name];	// クロージャ回避
		// Cancel variant: plays the cancel sound and skips button_response, so subclass selection
		// handling does not run.
		common_button.SetResponse(() =>
		{
			SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
			_callback(common_button);
		});
	}

	public void SetButtonText(string _name, string _text, string _button_text_name = NAME_BUTTON_TEXT)
	{
		if (dict_button.ContainsKey(_name))
		{
			// The object is looked up again by name rather than taken from dict_button.
			GameObject object_common_button = root_object.transform.FindChild(_name).gameObject;
			if (null == object_common_button)
			{
				return;
			}

			set_button_text(object_common_button, _text, _button_text_name);
		}
	}

	public void SetButtonDisable(string _name)
	{
		if (!dict_button.ContainsKey(_name))
		{
			return;
		}

		GameObject object_common_button = root_object.transform.FindChild(_name).gameObject;
		if (null == object_common_button)
		{
			return;
		}

		CommonButton common_button = dict_button[_name];
		// Disabling is delegated to the registered CommonButton component.
		common_button.SetDeactive();
	}

	// 入力を受けたことにして直接選択させる（イベント検知はあったことにする）
	public void SetButtonForceSelect(string _name) 
	{
		if (!dict_button.ContainsKey(_name))
		{
			return;
		}

		CommonButton common_button = dict_button[_name];
		// button_response is called directly here, so the subclass hook runs as on a real press,
		// but the sound and callback attached in SetButtonCallback are not invoked by this method.
		common_button.SetForceSelect();
		button_response(common_button);
	}

	// テキストだけ変更する
	protected void set_text(string _name, string _text)
	{
		// Works on any child under the root, whether registered or not; the child needs a Text
		// component.
		GameObject object_common_text = get_gameobject(_name);
		if (null == object_common_text)
		{
			return;
		}

		object_common_text.GetComponent<UnityEngine.UI.Text>().text = _text;
	}

	// カラーを変える
	protected void set_color(string _name, Color _color)
	{
		GameObject object_common_image = get_gameobject(_name);
		if (null == object_common_image)
		{
			return;
		}

		object_common_image.GetComponent<UnityEngine.UI.Image>().color = _color;
	}

	/// <summary>
	/// Returns null instead of throwing when the name is missing; Show, Hide, set_text, set_color
	/// and add_tap_event rely on this to do nothing.
	/// </summary>
	protected GameObject get_gameobject(string _name)
	{
		Transform transform = root_object.transform.FindChild(_name);
		if (transform == null)
		{
			return null;
		}

		GameObject gameobject = transform.gameObject;
		if (null == gameobject)
		{
			return null;
		}

		return gameobject;
	}

	public void Show(string _name)
	{
		GameObject gameobject = get_gameobject(_name);
		if(null == gameobject)
		{
			return;
		}

		gameobject.SetActive(true);
	}

	public void Hide(string _name)
	{
		GameObject gameobject = get_gameobject(_name);
		if (null == gameobject)
		{
			return;
		}

		gameobject.SetActive(false);
	}

	// ラジオボタンの作成
	protected void make_radio_button(string _name)
	{
		GameObject object_radio_button = root_object.transform.FindChild(_name).gameObject;
		if (null == object_radio_button)
		{
			return;
		}

		RadioCommonButton radio_button = object_radio_button.GetComponent<RadioCommonButton>();
		if (null == radio_button)
		{
			return;
		}

		// Same first-registration-wins rule as make_button.
		if (dict_radio_button.ContainsKey(_name))
		{
			return;
		}
		dict_radio_button.Add(_name, radio_button);
	}

	public void SetRadioButtonCallback(string _name, Action<string> _callback)
	{
		if (!dict_radio_button.ContainsKey(_name))
		{
			return;
		}

		if (null == _callback)
		{
			return;
		}

		RadioCommonButton radio_button = dict_radio_button[_name];	// クロージャ回避
		// The handler receives the string that RadioCommonButton passes and plays the enter sound
		// before forwarding it.
		radio_button.SetResponce((_str) => {
			SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			if (null != _callback)
			{
				_callback(_str);
			}
		});
	}

	public void SetRadioButtonSelect(string _name, string _select)
	{
		if (!dict_radio_button.ContainsKey(_name))
		{
			return;
		}

		RadioCommonButton radio_button = dict_radio_button[_name];
		// Selection is applied through SelectImmediate with the given value.
		radio_button.SelectImmediate(_select);
	}

	// ImageにTap機能をつける
	protected void add_tap_event(string _path, Action _callback)
	{
		if (null == _callback)
		{
			return;
		}

		GameObject g = get_gameobject(_path);
		if (null == g)
		{
			return;
		}

		var tap_event = new tap_event();
		tap_event.Callback = _callback;
		// Each GameObject can be registered once; a second add_tap_event for the same object makes
		// Dictionary.Add throw ArgumentException.
		dict_tap_event.Add(g, tap_event);

		// Registering with UIManager lets it report events for this object to on_button_event.
		UIManager.Instance.AddButton(g);
	}

	private void on_button_event(ButtonEventState _state, GameObject _gameobj, int _id)
	{
		if (null == _gameobj)
		{
			return;
		}

		// Only Select events run a callback; other states and unregistered objects are ignored.
		if (_state != ButtonEventState.Select)
		{
			return;
		}

		tap_event te;
		if (dict_tap_event.TryGetValue(_gameobj, out te))
		{
			te.Callback();
		}

	}

	protected int to_int(string _str, int _limit_min, int _limit_max)
	{
		// int.Parse throws FormatException on non-numeric text and OverflowException outside int
		// range; otherwise the value is clamped, e.g. to_int("150", 0, 99) gives 99.
		int res = int.Parse(_str);
		res = clip_int(res, _limit_min, _limit_max);
		return res;
	}

	protected int clip_int(int _value, int _limit_min, int _limit_max)
	{
		// Min is applied before max, so if min exceeds max the result is max: clip_int(5, 10, 3)
		// becomes 10, then 3.
		_value = _value < _limit_min ? _limit_min : _value;
		_value = _value > _limit_max ? _limit_max : _value;
		return _value;
	}

	// ボタンに触った時の処理を必要なクラスでOverride
	protected virtual void button_response(CommonButton _common_button)
	{

	}

	#endregion

	//----------------------------------------------------------
	#region パーティの目的テキストを取得する
	public static string GetPurposeText(PartyManager.Purpose _purpose)
	{
		// Purpose.None and any value not listed return an empty string.
		string text = string.Empty;
		switch (_purpose)
		{
			case PartyManager.Purpose.None:
			break;

			case PartyManager.Purpose.Default:
			text = TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.PurposeTargetDefault);
			break;

			case PartyManager.Purpose.Level:
			text = TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.PurposeTargetLevel);
			break;

			case PartyManager.Purpose.Item:
			text = TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.PurposeTargetItem);
			break;

			case PartyManager.Purpose.Talk:
			text = TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.PurposeTargetTalk);
			break;

			case PartyManager.Purpose.Friend:
			text = TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.PurposeTargetFriend);
			break;

			case PartyManager.Purpose.Event:
			text = TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.PurposeTargetEvent);
			break;

			case PartyManager.Purpose.Rare:
			text = TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.PurposeTargetRare);
			break;
		}
		return text;
	}
	#endregion

	//----------------------------------------------------------
	#region ゲームオブジェクトを探す
	public static GameObject GetGameObject(GameObject _root_object, string _name)
	{
		// Static counterpart of get_gameobject for any root; _root_object must not be null.
		Transform transform = _root_object.transform.FindChild(_name);
		if (transform == null)
		{
			return null;
		}

		GameObject gameobject = transform.gameObject;
		if (null == gameobject)
		{
			return null;
		}

		return gameobject;
	}
	#endregion

	//----------------------------------------------------------
	#region テキストだけ変更する
	public static void SetText(GameObject _root_object, string _name, string _text)
	{
		// Same as set_text but for an explicit root.
		GameObject object_common_text = GetGameObject(_root_object, _name);
		if (null == object_common_text)
		{
			return;
		}

		object_common_text.GetComponent<UnityEngine.UI.Text>().text = _text;
	}
	#endregion

	//----------------------------------------------------------
	#region カラーを変える
	public static void SetColor(GameObject _root_object, string _name, Color _color)
	{
		// The found child must carry a UI Image component.
		GameObject object_common_image = GetGameObject(_root_object, _name);
		if (null == object_common_image)
		{
			return;
		}

		object_common_image.GetComponent<UnityEngine.UI.Image>().color = _color;
	}
	#endregion

	//----------------------------------------------------------
	#region 継承クラス

	protected class tap_event
	{
		/// <summary>
		/// Invoked by on_button_event when its GameObject reports Select.
		/// </summary>
		public Action Callback;
	}

	#endregion
};
