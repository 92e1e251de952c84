/*
 * Holds the numbered reward cells of one login bonus window, plus the window's message and
 * template texts, and shows or hides the window. In the editor, Reset collects every
 * LoginBonusIcon named "Item_<n>" into array_icons at index n - 1 and finds the two texts by child
 * name. window_state guards the animated paths: ActivateWithAnimaiton runs only from Deactivated,
 * and DeactivateWithAnimaiton only from Activated. Each animated path scales the window over
 * ACTIVATE_ANIMATION_SPAN before invoking its callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ログインボーナスアイコンのコレクションクラス.
/// </summary>
[DisallowMultipleComponent]
class LoginBonusIconCollector : MonoBehaviour
{
	/// <summary>
	/// ウィンドウの状態.
	/// </summary>
	enum WindowState
	{
		ActivateAnimaiton,		//!< 活性化（表示）アニメーション中.
		Activated,				//!< 活性化・表示.
		DeactivateAnimation,	//!< 非活性化（消去）アニメーション中.

		Deactivated,			//!< 非活性化・非表示.
	}

	/// <summary>
	/// Both scale animations last 0.1 s. With a deltaTime of 0.03 s, the activate scale goes 0.3,
	/// 0.6, 0.9, 1.2 and is then set to 1 in the same frame.
	/// </summary>
	const float ACTIVATE_ANIMATION_SPAN = 0.1f;

	const string NAME_Text_message = "Text_message";			//!< Textのオブジェクト名「Text_message」.
	const string NAME_Text_template = "Text_template";			//!< Textのオブジェクト名「Text_template」.
	const string NAME_Close = "Close";			//!< オブジェクト名「Close」.

	[SerializeField]		private LoginBonusIcon[] array_icons;		//!< アイコン.
	[SerializeField]		private Text text_message;					//!< 開始/終了　テキスト.
	[SerializeField]		private Text text_template;					//!< テンプレート　テキスト.

	private WindowState window_state = WindowState.Deactivated;			//!< ウィンドウの状態.

	/// <summary>
	/// Reset this instance.
	/// </summary>
	private void Reset()
	{
		collect_item_elements(transform);
		collect_text_components();
	}

	/// <summary>
	/// 子要素から「Item_◯◯」というネーミングのLoginBonusIconを収集する.
	/// </summary>
	/// <param name="_search_root">Search root.</param>
	private void collect_item_elements(Transform _search_root)
	{
		// 再帰的検索で，収集したい要素すべてを引っ張ってくる.
		LoginBonusIcon[] icon_array_all = _search_root.GetComponentsInChildren<LoginBonusIcon>(true);

		// 番号が何処であるか分からないため，アイコン番号を連想配列に
		Dictionary<int, LoginBonusIcon> icon_registry = new Dictionary<int, LoginBonusIcon>();
		// 番号が最大の物を検出.
		int max_number = 0;
		// The true argument makes the search include inactive children. Each name must split on
		// '_' into exactly "Item" and an integer, so "Item_3" passes while "Item_3_b" and "Icon_3"
		// are skipped.
		foreach (LoginBonusIcon icon in icon_array_all)
		{
			// NameをItemとNumberに分解する.
			string[] name_split = icon.name.Split('_');
			// name_splitが２じゃなかったらそもそもアイコンじゃないだろ.
			if (name_split.Length != 2)
			{
				continue;
			}

			// 最初の文字が一致していなかったら.
			if (name_split[0] != "Item")
			{
				continue;
			}

			// 番号部分をパースする
			int number = 0;
			if (int.TryParse(name_split[1], out number))
			{
				// When two icons share a number, the first one returned by the search is kept.
				if (icon_registry.ContainsKey(number))
				{
					// 登録済みなのでスキップ.
					continue;
				}

				// 番号が使われていないため登録.
				icon_registry.Add(number, icon);
				
				// 最大番号記録.
				if (number > max_number)
				{
					max_number = number;
				}
			}
		}

		// アイコンが見つからなかったため、処理しない.
		if (max_number == 0)
		{
			// When no name gives a number above 0, array_icons keeps whatever it held before.
			return;
		}

		// 配列の長さ最大番号にする.
		array_icons = new LoginBonusIcon[max_number];

		// Numbers map to index number - 1, and gaps stay null. Item_1 and Item_3 give an array of
		// length 3 holding icon 1, null and icon 3. Numbers of 0 or below are registered but never
		// placed.
		for (int i = 0; i < max_number; i++)
		{
			// 0～だからプラスしてインデックス番号になおす.
			int number = i + 1;
			// 存在しない番号は飛ばす.
			if (!icon_registry.ContainsKey(number))
			{
				continue;
			}
			array_icons[i] = icon_registry[number];
		}
	}

	/// <summary>
	/// テキストコンポーネントの収集.
	/// </summary>
	private void collect_text_components()
	{
		// メインメッセージテキスト収集.
		Transform main_text_transform = transform.FindChild(NAME_Text_message);
		if (main_text_transform != null)
		{
			text_message = main_text_transform.GetComponent<Text>();
		}

		// テンプレートエリアテキスト収集.
		Transform template_text_transform = transform.FindChild(NAME_Text_template);
		if (template_text_transform != null)
		{
			text_template = template_text_transform.GetComponent<Text>();
		}
	}

	/// <summary>
	/// ウィンドウを活性化,演出無し.
	/// </summary>
	public void Activate()
	{
		gameObject.SetActive(true);
		window_state = WindowState.Activated;
	}

	/// <summary>
	/// ウィンドウを活性化する，演出付き.
	/// </summary>
	/// <param name="_callback_on_activate">Callback on activate.</param>
	public void ActivateWithAnimaiton(Action _callback_on_activate)
	{
		// 非活性化状態で無いと、不正処理.
		if (window_state != WindowState.Deactivated)
		{
			return;
		};

		Activate();
		// StartCoroutine runs the coroutine up to its first yield, where the scale is already 0.
		// The state is then set to ActivateAnimaiton, replacing the Activated that Activate just
		// wrote, and the coroutine sets Activated again when it finishes.
		StartCoroutine(coroutine_activate_animation(_callback_on_activate));

		window_state = WindowState.ActivateAnimaiton;
	}

	/// <summary>
	/// ウィンドウを消す、演出なし.
	/// </summary>
	public void Deactivate()
	{
		// An already inactive window returns here without changing window_state.
		if (gameObject.activeSelf == false)
		{
			return;
		}

		gameObject.SetActive(false);
		window_state = WindowState.Deactivated;
	}

	/// <summary>
	/// ウィンドウを消す、演出付き.
	/// </summary>
	/// <param name="_callback_on_deactivate">Callback on deactivate.</param>
	public void DeactivateWithAnimaiton(Action _callback_on_deactivate)
	{
		// 活性化状態で無いと、不正処理.
		if (window_state != WindowState.Activated)
		{
			return;
		};
		
		if (gameObject.activeSelf)
		{
			// If the GameObject is inactive, nothing happens and the callback never runs.
			StartCoroutine(coroutine_deactivate_animation(_callback_on_deactivate));
			// 状態設定.
			window_state = WindowState.DeactivateAnimation;
		}
	}

	/// <summary>
	/// 特定番号のアイコンを取る.
	/// </summary>
	/// <returns>The icon.</returns>
	/// <param name="_icon_number">Icon number.</param>
	public LoginBonusIcon GetIcon(int _icon_number)
	{
		// アイコン配列が無かったら無効.
		if (array_icons == null)
		{
			return null;
		}

		// アイコンが登録されている番号以外だったら何もしない.
		if (_icon_number <= 0 || array_icons.Length < _icon_number)
		{
			return null;
		}

		// 添字へ補正.
		int icon_index = _icon_number - 1;
		// Numbers are 1-based. With three icons, 3 reads index 2, while 0 or 4 return null, and a
		// gap in the numbering also returns null.
		return array_icons[icon_index];
	}

	/// <summary>
	/// ウィンドウメッセージテキスト設定.
	/// </summary>
	/// <param name="_message">Message.</param>
	public void SetWindowText(string _message)
	{
		if (text_message == null)
		{
			return;
		}
		
		text_message.text = _message;
	}

	/// <summary>
	/// テンプレート文字列の設定.
	/// </summary>
	/// <param name="_day_number"></param>
	public void SetTemplateText(int _day_number)
	{
		// Templateテキストがアタッチされていないから処理しない.
		if (text_template == null)
		{
			return;
		}

		string text_masternace = Singleton<TextDataManager>.Instance.GetMenuTextData
			(WordsAndText.MenuTextID.LoginBonus_UnlimitedBonusTemplate);

		// The day number is passed as the first format argument to the template text taken from
		// TextDataManager.
		text_template.text = string.Format(text_masternace, _day_number.ToString());
	}

	/// <summary>
	/// コルーチン:活性化アニメーション.
	/// </summary>
	/// <returns>The activate animation coroutine.</returns>
	/// <param name="_callback_on_activate">Callback on activate.</param>
	private IEnumerator coroutine_activate_animation(Action _callback_on_activate)
	{
		float _scale_rate = 0.0f;
		float _time = 0.0f;
		transform.localScale = Vector3.zero;

		while (_scale_rate < 1.0f)
		{
			yield return null;
			_time += Time.deltaTime;
			_scale_rate = _time / ACTIVATE_ANIMATION_SPAN;
			transform.localScale = _scale_rate * Vector3.one;
		}

		transform.localScale = Vector3.one;

		window_state = WindowState.Activated;

		if (_callback_on_activate != null)
		{
			_callback_on_activate();
		}
	}

	/// <summary>
	/// コルーチン:非活性化アニメーション.
	/// </summary>
	/// <returns>The deactivate animation coroutine.</returns>
	/// <param name="_callback_on_deactivate">Callback on deactivate.</param>
	private IEnumerator coroutine_deactivate_animation(Action _callback_on_deactivate)
	{
		float _scale_rate = 1.0f;
		float _time = 0.0f;
		transform.localScale = Vector3.one;

		while (_scale_rate > 0.0f)
		{
			yield return null;
			_time += Time.deltaTime;
			_scale_rate = 1.0f - _time / ACTIVATE_ANIMATION_SPAN;
			transform.localScale = _scale_rate * Vector3.one;
		}

		transform.localScale = Vector3.zero;

		// Deactivate hides the GameObject and sets Deactivated before the callback runs.
		Deactivate();

		if (_callback_on_deactivate != null)
		{
			_callback_on_deactivate();
		}
	}
}
