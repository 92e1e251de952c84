using UnityEngine;
using System.Runtime.InteropServices;

public class OtherMenuManager : SingletonDeletableMonoBehaviour<OtherMenuManager>, IWindow
{

    /// <summary>
    /// Binds to a function linked into the app binary; "__Internal" is the Unity convention for
    /// statically linked native plugins. Only CopyClipBoardIOS calls it.
    /// </summary>
    [DllImport ("__Internal")]
    private static extern string SetClipBoard(string _text);


    /// <summary> お知らせパス </summary>
    private const string PATH_MAIN_MENU_OTHER = "MainMenu/MenuPanels/Panel/MainIcon_2";

    /// <summary> その他メニュー </summary>
    private const string PATH_OTHER_MENU = "/OtherMenu";
    /// <summary> タイトルテキスト </summary>
    private const string PATH_TITLE_TEXT = "/Title/Text";
    /// <summary> 閉じるボタン </summary>
    private const string PATH_BUTTON_CLOSE = "/OtherMenuButtonClose";
    /// <summary> お知らせボタン </summary>
    private const string PATH_BUTTON_NOTIFICATION = "/OtherMenuButtonNotification";
    /// <summary> 利用規約ボタン </summary>
    private const string PATH_BUTTON_USER_POLICY = "/OtherMenuButtonUserPolicy";
    /// <summary> 権利表記ボタン </summary>
    private const string PATH_BUTTON_COPYRIGHT = "/OtherMenuButtonCopyright";
    /// <summary> お問い合わせボタン </summary>
    private const string PATH_BUTTON_CONTACT = "/OtherMenuButtonContact";

    /// <summary> ボタンテキスト </summary>
    private const string NAME_BUTTON_TEXT = "Text";

    /// <summary> ポップアップウィンドウ </summary>
    private PopUpWindow pop_window;

    /// <summary> ウィンドウ位置 表示 </summary>
    private Vector2 window_position_show;
    /// <summary> ウィンドウ位置 非表示 </summary>
    private Vector2 window_position_hide;

    /// <summary> ボタン 閉じる </summary>
    private CommonButton button_close;
    /// <summary> ボタン お知らせ </summary>
    private CommonButton button_notification;
    /// <summary> ボタン 利用規約 </summary>
    private CommonButton button_user_policy;
    /// <summary> ボタン 権利表記 </summary>
    private CommonButton button_copyright;
    /// <summary> ボタン お問い合わせ </summary>
    private CommonButton button_contact;


    /// <summary>
    /// The sub-menu open state seen on the previous Update. It starts false, so Update changes
    /// nothing until SubMenuManager first reports an open sub menu.
    /// </summary>
    private bool is_open_sub_menu;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        SetParent( "MainMenuManager" );

        // Prefix for every path below except PATH_MAIN_MENU_OTHER, which already starts with it.
        string root = "MainMenu";

        var go = get_game_object(root + PATH_OTHER_MENU);
        pop_window = go.GetComponentWithAdd<PopUpWindow>();

        var gobj = get_game_object(root + PATH_OTHER_MENU + PATH_TITLE_TEXT);
        var text = gobj.GetComponent<UnityEngine.UI.Text>();
        // The popup's title uses the Information menu text, not a text of its own.
        text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Information);

        // ウィンドウ位置を表示、非表示 //
        window_position_show = new Vector2(-140.0f, -85.0f);
        // The hide position comes from moving the popup onto the main-menu icon in world space and
        // reading back its anchored position. The popup therefore opens out of, and closes into,
        // that icon.
        GameObject mainMenu = get_game_object(PATH_MAIN_MENU_OTHER);
        RectTransform rect = pop_window.gameObject.GetComponent<RectTransform>();
        rect.position = mainMenu.GetComponent<RectTransform>().position;
        // anchoredPosition is read in the popup's own anchor space, which is the same space as
        // window_position_show, so the two can be interpolated directly.
        window_position_hide = rect.anchoredPosition;

        GameObject button_obj = null;

        // その他メニュー //
        button_obj = get_game_object(root + PATH_OTHER_MENU + PATH_BUTTON_CLOSE);
        button_close = button_obj.GetComponent<CommonButton>();
        // Each button is wired here and again in Update whenever a sub menu closes.
        button_close.SetResponse(callback_button_close);

        //ボタン お知らせ //
        button_obj = get_game_object(root + PATH_OTHER_MENU + PATH_BUTTON_NOTIFICATION);
        button_notification = button_obj.GetComponent<CommonButton>();
        button_notification.SetResponse(callback_button_notification);
        // set_button_text needs a direct child named "Text" under the button.
        set_button_text(button_obj, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Notification));

        // 利用規約 //
        button_obj = get_game_object(root + PATH_OTHER_MENU + PATH_BUTTON_USER_POLICY);
        button_user_policy = button_obj.GetComponent<CommonButton>();
        button_user_policy.SetResponse(callback_button_user_policy);
        set_button_text(button_obj, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.UserPolicy));

        // 権利表記 //
        button_obj = get_game_object(root + PATH_OTHER_MENU + PATH_BUTTON_COPYRIGHT);
        button_copyright = button_obj.GetComponent<CommonButton>();
        button_copyright.SetResponse(callback_button_copyright);
        set_button_text(button_obj, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Copyright));

        // お問い合わせ //
        button_obj = get_game_object(root + PATH_OTHER_MENU + PATH_BUTTON_CONTACT);
        button_contact = button_obj.GetComponent<CommonButton>();
        button_contact.SetResponse(callback_button_contact);
        set_button_text(button_obj, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Contact));

        // The direction is set to show→hide before HideImmediately so the popup starts out hidden.
        // Show and Hide each reset the direction before they animate.
        pop_window.SetTranslate(window_position_show, window_position_hide, InterpolationType.OverShoot );
        pop_window.HideImmediately();
    }

    private void Update()
    {
        if (!SubMenuManager.IsEntity)
        {
            return;
        }

        bool is_open_sub = SubMenuManager.Instance.isOpen;
        // Acts only when the flag changes, so the buttons are not re-registered every frame.
        if (is_open_sub_menu == is_open_sub)
        {
            return;
        }
        is_open_sub_menu = is_open_sub;
        if (is_open_sub_menu)
        {
            // While a sub menu is open, all five buttons stop responding, so nothing in this menu
            // can be pressed until the sub menu closes.
            button_close.SetNonResponse();
            button_notification.SetNonResponse();
            button_user_policy.SetNonResponse();
            button_copyright.SetNonResponse();
            button_contact.SetNonResponse();
        }
        else
        {
            // These are the same callbacks Awake wires, so closing the sub menu restores the
            // original behaviour.
            button_close.SetResponse(callback_button_close);
            button_notification.SetResponse(callback_button_notification);
            button_user_policy.SetResponse(callback_button_user_policy);
            button_copyright.SetResponse(callback_button_copyright);
            button_contact.SetResponse(callback_button_contact);
        }
    }

    /// <summary>
    /// パスでゲームオブジェクトを検索
    /// </summary>
    /// <param name="path">パス</param>
    /// <returns>ゲームオブジェクト</returns>
    private GameObject get_game_object(string path)
    {
        // Returns whatever UIManager.FindChildObject finds for the full path; callers use the
        // result without a null check.
        var gobj = UIManager.FindChildObject(path);
        return gobj;
    }

    /// <summary>
    /// ボタンテキストの設定
    /// </summary>
    /// <param name="_button">ゲームオブジェクト</param>
    /// <param name="_text_string">文字</param>
    private void set_button_text(GameObject _button, string _text_string)
    {
        GameObject text_object = null;
        UnityEngine.UI.Text text_text = null;

        // With a plain name and no slash, FindChild searches only direct children, so the label
        // must sit immediately under the button.
        text_object = _button.transform.FindChild(NAME_BUTTON_TEXT).gameObject;
        text_text = text_object.GetComponent<UnityEngine.UI.Text>();

        text_text.text = _text_string;
    }

    public void Show()
    {
        // Runs the animation from the icon position out to window_position_show.
        pop_window.SetTranslate(window_position_hide, window_position_show, InterpolationType.OverShoot );
        pop_window.Show();

        // The window is registered with the focus manager and IsEnableControll is raised only
        // after the animation starts.
        Singleton<WindowFocusManager>.Instance.OpenWindow(this);
        IsEnableControll = true;
    }

    public void Hide()
    {
        // A second Hide, or a Hide before any Show, returns here and leaves the focus manager
        // untouched.
        if (!pop_window.isShow)
        {
            return;
        }
        // Reverses the direction so the popup shrinks back toward the main-menu icon.
        pop_window.SetTranslate(window_position_show, window_position_hide, InterpolationType.OverShoot );
        pop_window.Hide();

        Singleton<WindowFocusManager>.Instance.CloseWindow(this);
        IsEnableControll = false;
    }


    /// <summary>
    /// 閉じるボタン
    /// </summary>
    private void callback_button_close()
    {
        // The close button is re-wired after close_menu, so it still responds the next time the
        // popup is shown.
        close_menu();
        button_close.SetResponse(callback_button_close);
    }
    // メニューを閉じる//
    private void close_menu()
    {
        Hide();
        // ResetState runs even when Hide returned early because the popup was already hidden.
        MainMenuManager.Instance.ResetState();
    }

    /// <summary>
    /// ダイアログ表示中は処理を行わない
    /// </summary>
    private bool check_open_dialog()
    {
        // Returns true while either the web view or the scrolling message box is open, so the four
        // link callbacks cannot stack a second dialog.
        if (UIWebViewManager.Instance.IsOpen())
        {
            // 表示中は処理しない
            return true;
        }
        if (MessageBoxScrollManager.Instance.IsOpen())
        {
            // 表示中は処理しない
            return true;
        }

        return false;
    }

    /// <summary>
    /// お知らせボタン
    /// </summary>
    private void callback_button_notification()
    {
        // The handler is re-registered first, before the open-dialog check, so the button stays
        // wired on every path out of the method.
        button_notification.SetResponse(callback_button_notification);
        if (check_open_dialog())
        {
            return;
        }

        // A single button whose action closes the web view. The policy and contact pages build the
        // same button.
        var button = new UIWebViewButton[] {
            new UIWebViewButton(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close),
            50, 440, ()=>
            {
                UIWebViewManager.Instance.Close();
            })};
        // Title and buttons are set before Open, so the page loads with its layout already in
        // place.
        UIWebViewManager.Instance.SetLayout(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Notification), button);

        UIWebViewManager.Instance.Open(ApplicationSettings.NOTIFICATION_URL);
    }
    /// <summary>
    /// 利用規約ボタン
    /// </summary>
    private void callback_button_user_policy()
    {
        // Same order as the notification button: re-wire, check for dialogs, then lay out and
        // open.
        button_user_policy.SetResponse(callback_button_user_policy);
        if (check_open_dialog())
        {
            return;
        }

        var button = new UIWebViewButton[] {
            new UIWebViewButton(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close),
            50, 440, ()=>
            {
                UIWebViewManager.Instance.Close();
            })};
        UIWebViewManager.Instance.SetLayout(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.UserPolicy), button);

        UIWebViewManager.Instance.Open(ApplicationSettings.USER_POLICY_URL);
    }
    /// <summary>
    /// 権利表記ボタン
    /// </summary>
    private void callback_button_copyright()
    {
        button_copyright.SetResponse(callback_button_copyright);
        if (check_open_dialog())
        {
            return;
        }


        // The title and the body both come from menu text data.
        MessageBoxScrollManager.Instance.Open(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Copyright),
            Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.CopyrightText));
    }

    /// <summary>
    /// 問い合わせボタン
    /// </summary>
    private void callback_button_contact()
    {
        button_contact.SetResponse(callback_button_contact);
        if (check_open_dialog())
        {
            return;
        }

        // The contact page gets two buttons, one to close the web view and one to copy the user
        // ID.
        var button = new UIWebViewButton[] {
            new UIWebViewButton(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close),
            50, 440, ()=>
            {
                UIWebViewManager.Instance.Close();
            }),
            new UIWebViewButton(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.CopyUserId),
            50, 1150, ()=>
            {
                // The user ID is read when the button is pressed, not when the page opens.
                var user_id = Singleton<PlayerPrefsManager>.Instance.GetUserId();
                if (string.IsNullOrEmpty(user_id))
                {
                    // When there is no ID, Unity's system copy buffer is emptied and nothing is
                    // sent to the Android clipboard.
                    GUIUtility.systemCopyBuffer = string.Empty;
                    return;
                }
                // A non-empty ID goes through the Android JNI path.
                CopyClipBoardAndroid(user_id);
            })};
        UIWebViewManager.Instance.SetLayout(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Contact), button);

        UIWebViewManager.Instance.Open(ApplicationSettings.CONTACT_URL);
    }

    /// <summary>
    /// Androidクリップボードへコピー
    /// </summary>
    static void CopyClipBoardAndroid ( string _text )
    {
        // The current activity is taken from UnityPlayer's static currentActivity field.
        var utility_class = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var activity = utility_class.GetStatic<AndroidJavaObject>("currentActivity");
        // The clipboard calls run inside a Runnable on the activity's UI thread. The lambda
        // captures activity and _text.
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            var services = activity.Call<AndroidJavaObject>("getSystemService", "clipboard");
            var clip_data_class = new AndroidJavaClass("android.content.ClipData");
            // "simple text" is the ClipData label; _text is the copied content.
            var clip_data = clip_data_class.CallStatic<AndroidJavaObject>("newPlainText", "simple text", _text);
            services.Call("setPrimaryClip", clip_data);
        }));
    }
    static void CopyClipBoardIOS ( string _text )
    {
        // The string returned by the native call is not used.
        SetClipBoard(_text);
    }

    /// <summary>
    /// Set to true only by Show and to false only by Hide.
    /// </summary>
    public bool IsEnableControll {get; private set;}

	public WindowPriority Priority {
		get {
			// A fixed priority that WindowFocusManager receives through the IWindow interface.
			return WindowPriority.InfoMenu;
		}
	}
	
	public void OnEscape() {
        // Takes the same route as the close button, hiding the popup and resetting
        // MainMenuManager, but without re-wiring the close button.
        close_menu();
	}
}
