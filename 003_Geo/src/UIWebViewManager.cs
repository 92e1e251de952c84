/*
 * Keeps a web view frame's open state, title and up to four bottom buttons. Open stores the URL,
 * looks up the UI on first use, then applies layout and visibility; Close clears the URL. The root
 * is active only when a URL is open and ShowWebView has not hidden it, so the two flags can change
 * in any order. SetLayout stores a title and buttons and applies them at once if a page is already
 * open.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Web ページを表示する窓（UI ルート WebView）の管理. タイトルと下部のボタンを並べ、開いている URL を持つ.
/// ページ本体は端末のネイティブ Web ビューが描くもので、この窓は枠・ボタン・表示状態を受け持つ.
/// </summary>
public class UIWebViewManager : SingletonMonoBehaviour<UIWebViewManager>
{
	private const string PATH_ROOT			= "WebView";
	private const string PATH_TITLE_TEXT	= "WebView/Title/Text";
	private const string PATH_BUTTON		= "WebView/Button_";
	private const string NAME_BUTTON_TEXT	= "Text";
	private const int BUTTON_MAX = 4;

	private GameObject root_object;
	private Text title_text;
	private CommonButton[] a_button;

	private string title = string.Empty;
	private UIWebViewButton[] a_button_parameter = new UIWebViewButton[0];
	private bool is_show_web_view = true;

	/// <summary> 開いている URL（閉じている時は null） </summary>
	private string current_url = null;

	private void Awake()
	{
		SetParent("UIManager");
	}

	/// <summary> 開いているか </summary>
	public bool IsOpen()
	{
		return (null != current_url);
	}

	/// <summary>
	/// 次に開く時のタイトルとボタン. ボタンの処理は押されるたびに呼ぶ.
	/// </summary>
	public void SetLayout(string _title, UIWebViewButton[] _buttons)
	{
		title = (null != _title) ? _title : string.Empty;
		// Null inputs become empty values, so apply_layout can read both without checks.
		a_button_parameter = (null != _buttons) ? _buttons : new UIWebViewButton[0];
		if (IsOpen())
		{
			apply_layout();
		}
	}

	/// <summary> URL を開く（開いている時は差し替え） </summary>
	public void Open(string _url)
	{
		current_url = _url;
		prepare();
		apply_layout();
		apply_visible();
	}

	/// <summary> 閉じる </summary>
	public void Close()
	{
		current_url = null;
		apply_visible();
	}

	/// <summary>
	/// Web ビューの一時的な表示切り替え（ダイアログやローディングを上に出す間は隠す）. 開閉状態は変えない.
	/// </summary>
	public void ShowWebView(bool _is_show)
	{
		is_show_web_view = _is_show;
		apply_visible();
	}

	private void prepare()
	{
		// The lookup runs once. If the root is missing, root_object stays null and the lookup is
		// retried on the next Open.
		if (null != root_object)
		{
			return;
		}
		root_object = UIManager.FindChildObject(PATH_ROOT);
		if (null == root_object)
		{
			return;
		}
		GameObject title_object = UIManager.FindChildObject(PATH_TITLE_TEXT);
		title_text = (null != title_object) ? title_object.GetComponent<Text>() : null;
		a_button = new CommonButton[BUTTON_MAX];
		for (int i = 0; i < BUTTON_MAX; ++i)
		{
			// Buttons are found as Button_0 to Button_3. A missing one stays null and is skipped
			// later.
			GameObject button_object = UIManager.FindChildObject(PATH_BUTTON + i);
			a_button[i] = (null != button_object) ? button_object.GetComponent<CommonButton>() : null;
		}
	}

	private void apply_layout()
	{
		// A non-null root_object means prepare has also filled a_button.
		if (null == root_object)
		{
			return;
		}
		if (null != title_text)
		{
			title_text.text = title;
		}
		for (int i = 0; i < a_button.Length; ++i)
		{
			CommonButton button = a_button[i];
			if (null == button)
			{
				continue;
			}
			// Button i is shown only if a parameter exists for it. With 2 parameters, buttons 0
			// and 1 are shown and 2 and 3 are hidden; parameters past the fourth are never used.
			bool is_use = i < a_button_parameter.Length;
			button.gameObject.SetActive(is_use);
			if (!is_use)
			{
				continue;
			}
			UIWebViewButton parameter = a_button_parameter[i];
			Transform text_transform = button.transform.Find(NAME_BUTTON_TEXT);
			if (null != text_transform)
			{
				Text text = text_transform.GetComponent<Text>();
				text.text = parameter.Label;
				text.fontSize = parameter.FontSize;
			}
			RectTransform rect = button.transform as RectTransform;
			if (null != rect)
			{
				rect.sizeDelta = new Vector2(parameter.Width, rect.sizeDelta.y);
			}
			set_response(button, parameter);
		}
	}

	private void set_response(CommonButton _button, UIWebViewButton _parameter)
	{
		_button.SetResponse(new CommonButton.CommonCallback(() =>
		{
			// 押した後も同じ窓が開いていれば再び押せるようにする
			if (IsOpen())
			{
				set_response(_button, _parameter);
			}
			// Re-registration above happens before the action runs, so it depends on the open
			// state before the action.
			if (null != _parameter.Action)
			{
				_parameter.Action();
			}
		}));
	}

	private void apply_visible()
	{
		if (null != root_object)
		{
			root_object.SetActive(IsOpen() && is_show_web_view);
		}
	}
}
