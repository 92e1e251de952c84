/*
 * Shows a column or row of prepared buttons, one per ButtonParameter, and reports the pressed
 * button's id to the handler given to RegisterEvent. InitializeSetting only places, labels and
 * hides buttons; SetEnable is what makes them respond, so it must follow each InitializeSetting.
 * a_parameter is shared by the two and indexed in step with a_button.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// コミュニティ系ウィンドウ（フレンド・最近遊んだ人）の可変ボタン列.
/// 渡されたパラメータの数だけボタンを並べ、押されたボタンの ID を通知する.
/// </summary>
public class CommunityWindowButtons : MonoBehaviour
{
	/// <summary> 並べ方 </summary>
	public enum PositionType
	{
		Default,	// 縦に並べる
		Horizontal,	// 横に並べる
	}

	/// <summary> ボタン1つ分の設定 </summary>
	public class ButtonParameter
	{
		public ButtonParameter(int _id, string _text, bool _is_enable)
		{
			id = _id;
			text = _text;
			isEnable = _is_enable;
		}

		public int id { get; private set; }
		public string text { get; private set; }
		public bool isEnable { get; private set; }
	}

	// 参照 //

	[SerializeField]
	private CommonButton[] a_button = null;
	[SerializeField]
	private Text[] a_button_text = null;
	[SerializeField]
	private Vector2 default_spacing = new Vector2(0.0f, -80.0f);
	[SerializeField]
	private Vector2 horizontal_spacing = new Vector2(220.0f, 0.0f);

	// 変数 //

	private Action<int> select_event = null;
	private ButtonParameter[] a_parameter = new ButtonParameter[0];

	// メソッド //

	/// <summary> 押された時の通知先 </summary>
	public void RegisterEvent(Action<int> _select_event)
	{
		select_event = _select_event;
	}

	/// <summary>
	/// ボタンを並べ直す. 用意したボタンより多いパラメータは表示されない.
	/// </summary>
	public void InitializeSetting(ButtonParameter[] _parameters, PositionType _position_type)
	{
		// null counts as no buttons and hides all of them. Every a_button entry is used without a
		// null check, so all must be assigned.
		a_parameter = (_parameters != null) ? _parameters : new ButtonParameter[0];
		Vector2 spacing = (_position_type == PositionType.Horizontal) ? horizontal_spacing : default_spacing;

		for (int i = 0; i < a_button.Length; ++i)
		{
			CommonButton button = a_button[i];
			bool is_use = i < a_parameter.Length;
			button.gameObject.SetActive(is_use);
			if (!is_use)
			{
				continue;
			}

			if (a_button_text != null && i < a_button_text.Length && a_button_text[i] != null)
			{
				a_button_text[i].text = a_parameter[i].text;
			}

			RectTransform rect = button.transform as RectTransform;
			if (rect != null)
			{
				// With the default spacing (0, -80) the third button (i = 2) is anchored at (0,
				// -160); with horizontal spacing it sits at (440, 0).
				rect.anchoredPosition = spacing * i;
			}
		}
	}

	/// <summary>
	/// 操作可否. 有効にする時もパラメータで無効指定のボタンは無効表示のまま.
	/// _is_refresh_color が false の時は、押せなくするだけで表示の色は変えない.
	/// </summary>
	public void SetEnable(bool _is_enable, bool _is_refresh_color)
	{
		for (int i = 0; i < a_button.Length && i < a_parameter.Length; ++i)
		{
			if (_is_enable && a_parameter[i].isEnable)
			{
				// The id is copied into a per-iteration local so each closure keeps its own value;
				// capturing i would give every button the loop's final index.
				int id = a_parameter[i].id;
				a_button[i].SetResponse(new CommonButton.CommonCallback(() => on_select(id)));
			}
			else if (_is_refresh_color && !a_parameter[i].isEnable)
			{
				// Reached only for a parameter marked disabled when colors are refreshed;
				// SetEnable(true, false) on such a button falls through to SetNonResponse and
				// keeps its current look.
				a_button[i].SetDeactive();
			}
			else
			{
				a_button[i].SetNonResponse();
			}
		}
	}

	/// <summary>
	/// Passes the parameter's id, not the button index; with no handler registered the press is
	/// dropped.
	/// </summary>
	private void on_select(int _id)
	{
		if (select_event != null)
		{
			select_event(_id);
		}
	}
}
