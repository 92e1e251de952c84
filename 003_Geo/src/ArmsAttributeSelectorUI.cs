/*
 * Shows up to eight radio buttons for choosing an attribute, marks the pressed one with a blinking
 * effect and reports its index through a callback. A fixed table maps button object names to
 * indices. SetButtonActive labels and shows the buttons whose index is below the number of names
 * given and hides the rest. Initialize must run first so that presses reach
 * on_select_radio_button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArmsAttributeSelectorUI : MonoBehaviour
{
	private const float anim_time = 0.8f;
	[SerializeField]
	GameObject root_object;
	[SerializeField]
	RadioCommonButton radio_button;
	[SerializeField]
	Text[] array_button_name;
	[SerializeField]
	Text text_label;
	[SerializeField]
	SimpleBlinkUIAnimation blink_effect;
	Vector2 anim_scale1 = new Vector2(1.1f, 1.1f);
	Vector2 anim_scale2 = new Vector2(0.7f, 0.7f);
	Color anim_color1 = Color.white;
	Color anim_color2 = Color.yellow;
	readonly Vector3 BLINK_EFFECT_POSITION = new Vector3(-170.0f, 0.0f, 0.0f);
	/// <summary>
	/// Keys must match the button object names in radio_button; the values index array_button_name
	/// and are the ids passed to the callback.
	/// </summary>
	readonly Dictionary<string, int> dic_button_set = new Dictionary<string, int>()
	{
		{ "Button_0", 0 },
		{ "Button_1", 1 },
		{ "Button_2", 2 },
		{ "Button_3", 3 },
		{ "Button_4", 4 },
		{ "Button_5", 5 },
		{ "Button_6", 6 },
		{ "Button_7", 7 }
	};

	System.Action<int> on_select_callback = null;

	//-------------------------------------------------
	/// <summary> 初期化 </summary>
	//-------------------------------------------------
	public void Initialize()
	{
		this.blink_effect.gameObject.SetActive(false);
		this.radio_button.SetResponce(this.on_select_radio_button);
		this.radio_button.SetEnable(true);
	}
	/// <summary>
	/// The blink effect is moved under the pressed button and started before the callback checks,
	/// so it plays even when no callback is set or the name is not in the table.
	/// </summary>
	private void on_select_radio_button(string _button_name)
	{
		this.blink_effect.gameObject.SetActive(true);

		GameObject obj = this.radio_button.FindGameObject(_button_name);
		this.blink_effect.transform.SetParent(obj.transform);
		this.blink_effect.transform.SetAsLastSibling();
		// This offset is in the pressed button's local space, because the effect was just
		// reparented to it.
		this.blink_effect.transform.localPosition = BLINK_EFFECT_POSITION;
		this.blink_effect.StartBlink(anim_scale1, anim_scale2, anim_color1, anim_color2, anim_time);
		if(this.on_select_callback == null)
		{
			return;
		}
		int id;
		if(this.dic_button_set.TryGetValue(_button_name, out id) == false)
		{
			return;
		}
		this.on_select_callback(id);
	}
	//-------------------------------------------------
	/// <summary> 選択時のコールバックを設定 </summary>
	//-------------------------------------------------
	public void SetSelectCallback(System.Action<int> _on_select)
	{
		this.on_select_callback = _on_select;
	}
	//-------------------------------------------------
	/// <summary> 選択をリセットして見えないように </summary>
	//-------------------------------------------------
	public void ResetButtonSelect()
	{
		this.radio_button.DeselectImmediateAll();
		this.blink_effect.gameObject.SetActive(false);
	}
	//-------------------------------------------------
	/// <summary> 自身の可視を変更 </summary>
	//-------------------------------------------------
	public void SetVisibleWindow(bool _is_visible)
	{
		this.root_object.SetActive(_is_visible);
	}
	//-------------------------------------------------
	/// <summary> ラベルのテキストをセット </summary>
	//-------------------------------------------------
	public void SetLabel(string _text)
	{
		this.text_label.text = _text;
	}
	//-------------------------------------------------
	/// <summary> ボタンの名前を設定 </summary>
	//-------------------------------------------------
	public void SetButtonActive(string[] _a_active_button_name)
	{
		// A null array leaves every button as it was.
		if(_a_active_button_name == null)
		{
			return;
		}
		Dictionary<string, int>.Enumerator dic_enumerator = this.dic_button_set.GetEnumerator();
		while(dic_enumerator.MoveNext())
		{
			string button_name = dic_enumerator.Current.Key;
			int button_id = dic_enumerator.Current.Value;
			bool is_active = false;
			// Buttons whose id is at or past the name count are hidden; with six names, Button_0
			// to Button_5 are shown and labelled, and Button_6 and Button_7 are hidden.
			if(_a_active_button_name.Length <= button_id)
			{
				is_active = false;
			}
			else
			{
				is_active = true;
				this.array_button_name[button_id].text = _a_active_button_name[button_id];
			}
			this.radio_button.SetVisibleButton(button_name, is_active);
		}
	}
}
