/*
 * Drives a footer bar of one or two main buttons, a toggling check button and two text areas,
 * which child menus fill in. Initialize must come first: it decides how many main buttons show and
 * whether the check button is used, and clears every callback, the check mark and both messages,
 * so parameters set before it are lost. Each main slot's callback sits in a_main_callback at the
 * slot's index, and set_main_button_status lets a button respond only when that callback is set.
 * Presses go through on_select_main and on_select_check, which restore the button's response
 * before calling back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// コミュニティメニューのフッター. メインボタン（1つまたは2つ）、全選択チェックボタン、
/// メッセージと件数表示を持ち、子メニュー（メール・フレンド）が内容を設定する.
/// </summary>
public class CommunityFooterMenu : MonoBehaviour
{
	/// <summary>
	/// Main と Button1 はボタンの位置（0, 1 の値のまま添字に使う）、One と Two はボタン数の指定.
	/// SetMainButtonParameter に One を渡すと Main、Two を渡すと Button1 を指す.
	/// </summary>
	public enum ButtonType
	{
		Main = 0,
		Button1 = 1,
		One,
		Two,
	}

	// 参照 //

	[SerializeField]
	private CommonButton[] a_main_button = new CommonButton[2];	// Main, Button1
	[SerializeField]
	private Text[] a_main_button_text = new Text[2];
	[SerializeField]
	private CommonButton check_button = null;
	[SerializeField]
	private GameObject check_mark = null;
	[SerializeField]
	private Text main_message_text = null;
	[SerializeField]
	private Text sub_message_label_text = null;
	[SerializeField]
	private Text sub_message_value_text = null;

	// 変数 //

	private Action[] a_main_callback = new Action[2];
	/// <summary>
	/// How many main slots Initialize turned on, 1 or 2; SetMainButtonStatus and
	/// SetMainButtonStatusDeactive only touch slots below this count.
	/// </summary>
	private int use_button_count = 1;
	private bool is_use_check_button = false;
	private Action<bool> check_callback = null;
	private bool is_check = false;

	/// <summary> 全選択チェックが入っているか </summary>
	public bool checkButtonState { get { return is_check; } }

	// メソッド //

	/// <summary>
	/// ボタン数とチェックボタンの使用を決め、前の設定を消す.
	/// </summary>
	public void Initialize(ButtonType _button_count, bool _is_use_check_button)
	{
		// Button1 also counts as two buttons, so Initialize(Button1, ...) shows both slots just as
		// Two does.
		use_button_count = (_button_count == ButtonType.Two || _button_count == ButtonType.Button1) ? 2 : 1;
		is_use_check_button = _is_use_check_button;

		for (int i = 0; i < a_main_button.Length; ++i)
		{
			// Callbacks are cleared for both slots, but a button made responsive earlier keeps its
			// response; pressing it then runs set_main_button_status with a null callback, which
			// makes it non-responsive.
			a_main_callback[i] = null;
			if (a_main_button[i] != null)
			{
				a_main_button[i].gameObject.SetActive(i < use_button_count);
			}
		}
		check_callback = null;
		if (check_button != null)
		{
			check_button.gameObject.SetActive(is_use_check_button);
		}
		SetCheckState(false);
		SetMainMessage(string.Empty);
		SetSubMessage(string.Empty, string.Empty);
	}

	/// <summary> メインボタンの文字と押された時の処理 </summary>
	public void SetMainButtonParameter(ButtonType _type, string _text, Action _callback, bool _is_enable)
	{
		int index = to_index(_type);
		// The callback is stored before the status call because set_main_button_status enables the
		// button only when a callback is present; a null _callback leaves it non-responsive even
		// with _is_enable true.
		a_main_callback[index] = _callback;
		if (a_main_button_text[index] != null)
		{
			a_main_button_text[index].text = _text;
		}
		set_main_button_status(index, _is_enable);
	}

	/// <summary> チェックボタンの処理（引数は押した後のチェック状態） </summary>
	public void SetCheckButtonParameter(Action<bool> _callback, bool _is_enable)
	{
		check_callback = _callback;
		SetCheckButtonStatus(_is_enable);
	}

	public void SetMainMessage(string _message)
	{
		if (main_message_text != null)
		{
			main_message_text.text = _message;
		}
	}

	public void SetSubMessage(string _label, string _value)
	{
		if (sub_message_label_text != null)
		{
			sub_message_label_text.text = _label;
		}
		if (sub_message_value_text != null)
		{
			sub_message_value_text.text = _value;
		}
	}

	/// <summary> 使用中のメインボタンを押せる/押せない（見た目はそのまま）にする </summary>
	public void SetMainButtonStatus(bool _is_enable)
	{
		for (int i = 0; i < use_button_count; ++i)
		{
			set_main_button_status(i, _is_enable);
		}
	}

	/// <summary> 使用中のメインボタンを無効表示にする </summary>
	public void SetMainButtonStatusDeactive()
	{
		for (int i = 0; i < use_button_count; ++i)
		{
			if (a_main_button[i] != null)
			{
				a_main_button[i].SetDeactive();
			}
		}
	}

	public void SetCheckButtonStatus(bool _is_enable)
	{
		// While the check button is unused, this and SetCheckButtonParameter change nothing on
		// screen, and the stored callback can never fire.
		if (check_button == null || !is_use_check_button)
		{
			return;
		}
		if (_is_enable)
		{
			check_button.SetResponse(new CommonButton.CommonCallback(on_select_check));
		}
		else
		{
			check_button.SetNonResponse();
		}
	}

	public void SetCheckButtonStatusDeactive()
	{
		if (check_button == null || !is_use_check_button)
		{
			return;
		}
		check_button.SetDeactive();
	}

	/// <summary> チェック表示だけを変える（通知はしない） </summary>
	public void SetCheckState(bool _is_check)
	{
		is_check = _is_check;
		if (check_mark != null)
		{
			check_mark.SetActive(is_check);
		}
	}

	public void SetActive(bool _is_active)
	{
		gameObject.SetActive(_is_active);
	}

	// 内部処理 //

	private static int to_index(ButtonType _type)
	{
		switch (_type)
		{
			case ButtonType.Button1:
			case ButtonType.Two:
				return 1;
			default:
				return 0;
		}
	}

	private void set_main_button_status(int _index, bool _is_enable)
	{
		CommonButton button = a_main_button[_index];
		if (button == null)
		{
			return;
		}
		// Each call builds a new closure over _index, so slot 0 and slot 1 each report their own
		// index.
		if (_is_enable && a_main_callback[_index] != null)
		{
			button.SetResponse(new CommonButton.CommonCallback(() => on_select_main(_index)));
		}
		else
		{
			button.SetNonResponse();
		}
	}

	private void on_select_main(int _index)
	{
		// 押した後も同じボタンを押せるよう応答を戻す
		set_main_button_status(_index, true);
		if (a_main_callback[_index] != null)
		{
			// The callback runs after the response is restored, so a callback that calls
			// SetMainButtonStatus(false) leaves the buttons locked.
			a_main_callback[_index]();
		}
	}

	private void on_select_check()
	{
		// The state flips before the callback, so the callback gets the new value: an unchecked
		// box becomes checked and check_callback(true) is called.
		SetCheckState(!is_check);
		SetCheckButtonStatus(true);
		if (check_callback != null)
		{
			check_callback(is_check);
		}
	}
}
