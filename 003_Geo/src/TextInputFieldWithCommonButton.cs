/*
 * Opens the touch keyboard when the CommonButton is pressed, starting with the text the begin
 * callback returns. Update polls the keyboard each frame. When the keyboard is done, it passes the
 * text, after WordChecker cleanup, to the finish callback. SetEnable decides whether the button
 * responds at all.
 */
using UnityEngine;

public class TextInputFieldWithCommonButton : MonoBehaviour {
	[SerializeField] CommonButton button;
	TouchScreenKeyboard keyboard;
	System.Func<string> input_begin_callback;
	System.Action<string> input_finish_callback;
	[SerializeField] TouchScreenKeyboardType keyboard_type;

	public void RegisterInputEvent(System.Func<string> _begin_callback, System.Action<string> _finish_callback) {
		input_begin_callback = _begin_callback;
		input_finish_callback = _finish_callback;
	}

	public void SetActive(bool _active) {
		gameObject.SetActive (_active);
		SetEnable (_active);
	}

	public void SetEnable (bool _enable) {
		if (_enable) {
			button.SetResponse (on_begin_input_text);
		} else {
			button.SetNonResponse ();
		}
	}

	void on_begin_input_text () {
		// Presses are ignored while this object is inactive.
		if (!gameObject.activeSelf) {
			return;
		}
		string string_to_edit = string.Empty;
		if (input_begin_callback != null) {
			string_to_edit = input_begin_callback ();
		}
		button.SetResponse (on_begin_input_text);
		// Any open keyboard is closed and dropped first, so only one is ever tracked.
		if (keyboard != null) {
			keyboard.active = false;
			keyboard = null;
		}
		// The two false arguments turn off autocorrection and multiline input.
		keyboard = TouchScreenKeyboard.Open(string_to_edit, keyboard_type, false, false);
	}

	void Update () {
		// Where no touch keyboard is supported, the finish callback never fires.
		if (!TouchScreenKeyboard.isSupported) {
			return;
		}
		if (keyboard == null) {
			return;
		}
		if (keyboard.done) {
			// 決定されたら
			if (input_finish_callback != null) {
				input_finish_callback(check_text(keyboard.text));
			}
			// Clearing the keyboard makes the finish callback fire only once per input.
			keyboard = null;
		}
	}

	string check_text (string _text) {
		_text = Geo.Common.WordChecker.RemoveSpecialChar (_text);
		_text = Geo.Common.WordChecker.RemoveUnityRechTextTag (_text);
		return _text;
	}
}
