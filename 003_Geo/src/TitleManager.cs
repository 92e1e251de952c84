/*
 * Runs the title screen. Awake attaches the Title UI root under UIManager and creates the
 * falling-object pool. Start lays out and fills the UI, hooks up the start and migration buttons,
 * plays the title BGM, registers with WindowFocusManager and checks for custom URL scheme data.
 * Update makes the start text blink, and DestroyAll undoes the registration, music, pool and root.
 * The two button coroutines first disable their button and IsEnableControll, then restore them on
 * paths that stay on this screen.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using WordsAndText;

internal class TitleManager : SingletonDeletableMonoBehaviour<TitleManager>, IWindow
{
	/// <summary>
	/// Child names joined with '/' under path_root to build FindChildObject paths, e.g.
	/// Title/TitleStart/ButtonCaster/TitleStartText for the start label.
	/// </summary>
	private const string path_root            = "Title";
	private const string path_back_ground    = "TitleBackGround";
	private const string path_start           = "TitleStart";
	private const string path_logo            = "TitleLogo";
	private const string path_version         = "TitleVersion";
	private const string path_zalvidor    = "TitleIconZalviDor";
	private const string path_migration       = "TitleIconMigration";
	private const string path_copy_right      = "TitleCopyRight";
	private const string path_user_id         = "TitleUserId";
	private const string path_button_caster   = "ButtonCaster";
	private const string path_start_text      = "TitleStartText";
	private const string path_version_text    = "TitleVersionText";
	private const string path_migration_text  = "TitleIconMigrationText";
	private const string path_copy_right_text = "TitleCopyRightText";
	private const string path_user_id_text    = "TitleUserIdText";

	/// <summary>
	/// Half of one blink: alpha rises from 0 to 1 over 0.5 s, then falls back over the next 0.5 s.
	/// </summary>
	private const float MaxFadeTime = 0.5f;

	private const float BGM_FADE_TIME = 1.0f;	// BGMのフェード時間

    /// <summary>
    /// +1 while fading in and -1 while fading out; Update flips it at each end.
    /// </summary>
    private float sign = 1.0f;

	private GameObject  root_object;

	/// <summary>
	/// Offsets added to UIManager.AnchorPosition for each element's anchor in set_position, e.g.
	/// START_POSITION puts the start button 170 below the center anchor.
	/// </summary>
	private Vector3 BACK_GROUND_POSITION  = new  Vector3(  0.0f,   0.0f, 0.0f);
	private Vector3 START_POSITION        = new  Vector3(  0.0f,  -170.0f, 0.0f);
	private Vector3 LOGO_POSITION         = new  Vector3( 15.0f,  70.0f, 0.0f);
	private Vector3 VERSION_POSITION      = new  Vector3( 10.0f, -60.0f, 0.0f);
	private Vector3 USER_ID_POSITION      = new  Vector3( 10.0f, -220.0f, 0.0f);
	private Vector3 ZALVIDOR_POSITION = new  Vector3(-10.0f, -10.0f, 0.0f);
	private Vector3 MIGRATION_POSITION    = new  Vector3(-30.0f, 133.0f, 0.0f);
	private Vector3 COPY_RIGHT_POSITION   = new  Vector3(-10.0f, 10.0f, 0.0f);

	private Text start_text;

	//フェード処理
	private Color text_color;
	
	/// <summary>
	/// Outline of the start label; its alpha follows the text's but is clamped in Update.
	/// </summary>
	private Outline start_out_line;
	private Color out_line_color; 
	/// <summary>
	/// Time within the current half-blink, kept between 0 and MaxFadeTime.
	/// </summary>
	private float current_fade_time;
    
    private Button start_button;
    private Button migration_button;


	/// <summary>
	/// Runs before Start; the Title root is handed to UIManager and registered here so the later
	/// lookups by path can find it.
	/// </summary>
	private void Awake()
	{
		// NetworkManagerがいれば、初期化
		if( SingletonMonoBehaviour<NetworkManager>.IsEntity ){
			SingletonMonoBehaviour<NetworkManager>.Instance.InitializeOnTitle();
		}
		
		// ルートUIを設定
		SingletonMonoBehaviour<UIManager>.Instance.SetCanvasChild( GameObject.Find(path_root).transform );
		// Registered after SetCanvasChild and before AlignmentSiblingUI, so the new root is
		// included when siblings are ordered.
		SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject( UIIndex.Title );
		// UIマネージャーの子要素を順番通りに整列
		SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();


		SetParent( "UIManager");

		root_object         = UIManager.FindChildObject( path_root );

		// Zeroed so the root sits at its anchor whatever offset it had in the scene.
		root_object.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		
		#region 「降り雪」用オブジェクトプール

		// 降り雪オブジェクトプールの初期化
		SingletonDeletableMonoBehaviour<FallingObjectManager>.CreateInstance();

		#endregion
	}
	
	private void Start()
	{

		// Guarded by IsEntity, so the title works without a GameManager; any player, its models
		// and the mannequin's models are removed.
		if( SingletonMonoBehaviour<GameManager>.IsEntity ){
			// プレイヤーとともに衣装のモデルも消す
			if( null != SingletonMonoBehaviour<GameManager>.Instance.playerController ){
				SingletonMonoBehaviour<GameManager>.Instance.playerController.RemoveModels();
			}
			if( null != SingletonMonoBehaviour<GameManager>.Instance.player ){
				Destroy( SingletonMonoBehaviour<GameManager>.Instance.player );
			}
			// マネキンのモデルも消す
			if( SingletonMonoBehaviour<GameManager>.Instance.mannequin != null ){
				SingletonMonoBehaviour<GameManager>.Instance.mannequin.DeleteModels();
			}
		}
		
		// ルートUIの拡大率を更新
		SingletonMonoBehaviour<UIManager>.Instance.UpdateRootUIScale();

		// 利用するUIを配置
		set_position(path_root + "/" + path_back_ground  , AnchorHoriz.Center, AnchorVert.Center, BACK_GROUND_POSITION);
		set_position(path_root + "/" + path_start         , AnchorHoriz.Center, AnchorVert.Center, START_POSITION);
		set_position(path_root + "/" + path_logo          , AnchorHoriz.Center, AnchorVert.Center, LOGO_POSITION);
		set_position(path_root + "/" + path_version       , AnchorHoriz.Left  , AnchorVert.Top   , VERSION_POSITION);
		set_position(path_root + "/" + path_user_id       , AnchorHoriz.Left  , AnchorVert.Top   , USER_ID_POSITION);
		set_position(path_root + "/" + path_zalvidor  , AnchorHoriz.Right , AnchorVert.Top   , ZALVIDOR_POSITION);
		set_position(path_root + "/" + path_migration     , AnchorHoriz.Right , AnchorVert.Bottom, MIGRATION_POSITION);
		set_position(path_root + "/" + path_copy_right    , AnchorHoriz.Right , AnchorVert.Bottom, COPY_RIGHT_POSITION);

		// バージョン情報
		string version_string = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.Title_Version) + ApplicationSettings.TITLE_DEBUGING_MESSAGE;
		// The joined text is a composite format string with the version name as argument 0; any
		// braces in either part must form valid placeholders or string.Format throws
		// FormatException.
		version_string = string.Format( version_string , PluginUtility.Plugin().VersionName() );
		Text version_text = find_ui_component<Text>( path_root + "/" + path_version + "/" + path_version_text );
		version_text.text = version_string;

		// 著作権情報
		add_text(path_root + "/" + path_copy_right + "/" + path_copy_right_text, MenuTextID.Title_Copy_Right);

		// get_button returns null for a missing path, so the start button must exist here, since
		// AddListener is called on it directly.
		start_button = get_button( path_root + "/" + path_start );
		start_button.onClick.AddListener(on_button_start);
		
		add_text(path_root + "/" + path_start + "/" + path_button_caster + "/" + path_start_text, MenuTextID.Title_Start);
		
		// spriteを取得
		GameObject start_game_text_object = UIManager.FindChildObject( path_root + "/" + path_start + "/" + path_button_caster + "/" + path_start_text );
		
		start_text = start_game_text_object.GetComponent<Text>();
		
		// Copies the label's RGB with alpha 1; Update rewrites only the alpha each frame.
		text_color = new Color(start_text.color.r, start_text.color.g, start_text.color.b, 1.0f);

        GameObject user_id_text_object = UIManager.FindChildObject(path_root + "/" + path_user_id + "/" + path_user_id_text);
        // The user id label is optional; with no saved id it is left blank rather than showing the
        // template.
        if( null != user_id_text_object )
        {
            Text user_id_text = user_id_text_object.GetComponent<Text>();
            if( string.IsNullOrEmpty( Singleton<PlayerPrefsManager>.Instance.GetUserId() ) )
            {
                user_id_text.text = string.Empty;
            }
            else
            {
                string template = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.Title_UserId);
                user_id_text.text = string.Format( template , Singleton<PlayerPrefsManager>.Instance.GetUserId() );
            }
        }

		
		// 点滅設定
		start_out_line = start_game_text_object.GetComponent<Outline>();
		// White outline; Update sets its alpha each frame.
		out_line_color = Color.white;
        
        // 移行ボタン
        migration_button = get_button( path_root + "/" + path_migration );
        migration_button.onClick.AddListener(on_button_migration);

		// BGMを再生
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM( SoundManager.BGM_SYS_TITLE, BGM_FADE_TIME );

		// 開いた通知を行う
		Singleton<WindowFocusManager>.Instance.OpenWindow(this);
		// Set after OpenWindow; the start and migration coroutines clear it while they are busy.
		IsEnableControll = true;

		//カスタムスキーム受け取り確認
		customUrlSchemeAction();
	}

	/// <summary>
	/// Unregisters the window first, then stops the BGM with a 1 second fade, then has Release
	/// empty the pool before DeleteInstance removes it; the UI root is destroyed last.
	/// </summary>
	public void DestroyAll() {
		// 閉じた通知を行う
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
		SingletonMonoBehaviour<SoundManager>.Instance.StopBGM( 1.0f, true );
		SingletonDeletableMonoBehaviour<FallingObjectManager>.Instance.Release();
		SingletonDeletableMonoBehaviour<FallingObjectManager>.DeleteInstance();
		GameObject.Destroy(root_object);
	}

	private void Update()
	{
		// Triangle wave: at 0.45 with deltaTime 0.1 it reaches 0.55, is clamped to 0.5 and turns
		// down; at 0.05 going down it reaches -0.05, is clamped to 0 and turns up.
		current_fade_time += Time.deltaTime * sign;

		if (current_fade_time > MaxFadeTime)
		{
			current_fade_time = MaxFadeTime;
			// フェードアウトする
			sign = -1;
		}
		else if (current_fade_time < 0)
		{
			current_fade_time = 0;
			// フェードインする
			sign = 1;
		}
		
		// Sine ease-in-out from 0 to 1 over MaxFadeTime, so the blink slows near full and near
		// zero alpha.
		float alpha = Interpolator.Interpolation(0.0f, 1.0f, current_fade_time, MaxFadeTime, InterpolationType.SINE_EASE_IN_OUT);
		
        text_color.a = alpha;
        start_text.color = text_color;

        // Clamped to at least 0.251, so the outline stays faintly visible when the text alpha is
        // 0.
        out_line_color.a = Mathf.Clamp( alpha , 0.251f , 1f );
		start_out_line.effectColor = out_line_color;
	}

	private void OnApplicationPause(bool isPause)
	{
		// Only on resume (isPause false), to read any custom URL scheme data again.
		if( !isPause )
		{
			customUrlSchemeAction();
		}
	}

	#region IWindow

	/// <summary>
	/// Cleared by the start and migration coroutines while they run, and restored when they return
	/// to the title.
	/// </summary>
	public bool IsEnableControll { get; private set; }

	public WindowPriority Priority { get {return WindowPriority.Title;} }

	/// <summary>
	/// Escape asks before quitting: No only plays the cancel SE, while Yes plays the enter SE and
	/// calls Application.Quit.
	/// </summary>
	public void OnEscape() {
		// ここにゲームを終了するという警告メッセージを出す
		ParamMessageBox _param = new ParamMessageBox();
		string window_text = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.TitleEnd);
		_param.SetParameters(
			MessageBoxType.Selections2,
			window_text,
			true,
			ParamMessageBox.AlphaStrength.MIDDLE,
			TextAnchor.MiddleCenter
		);
		string _choice_text = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.No);
		_param.AddButtonParamater(
			_choice_text,	// テキスト
			true,	// エスケープ時に実行するか
			() => {
				//　SE:メニューに戻る
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);

			} ,	// ボタンのデリゲート
			false
		);

		_choice_text = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Yes);
		_param.AddButtonParamater(
			_choice_text,	// テキスト
			true,	// エスケープ時に実行するか
			() => {
				// SE:ゲーム終了
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);

				// Application.Quit has no effect in the editor.
				Application.Quit();
			} ,	// ボタンのデリゲート
			false
		);

		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(_param);
	}
	#endregion


	/// <summary>
	/// 指定パスのゲームオブジェクトを見つけて返す。
	/// </summary>
	/// <param name="_path"></param>
	/// <returns></returns>
	private GameObject find_ui_object( string _path ) {
		GameObject obj = UIManager.FindChildObject( _path );
		return obj;
	}

	/// <summary>
	/// 指定パスのゲームオブジェクトを見つけ、
	/// コンポーネントを返す。
	/// </summary>
	/// <param name="_path"></param>
	/// <returns></returns>
	private Type find_ui_component< Type >( string _path ) {
		// The path must exist, because the result of find_ui_object is used without a null check.
		GameObject obj = find_ui_object( _path );
		Type com = obj.GetComponent<Type>();
		return com;
	}

	/// <summary>
	/// 指定パスのゲームオブジェクトを見つけ、
	/// ポジションを設置する。
	/// </summary>
	/// <param name="_path"></param>
	/// <param name="_horiz"></param>
	/// <param name="_Vert"></param>
	/// <param name="_add_position">基礎位置に加算する位置情報</param>
	private void set_position( string _path , AnchorHoriz _horiz, AnchorVert _Vert, Vector3 _add_position ) {
		GameObject obj = find_ui_object( _path );
		// Final local position is the anchor's base point plus the offset, e.g. Center/Center plus
		// START_POSITION is 170 below that point.
		obj.transform.localPosition = UIManager.AnchorPosition( _horiz, _Vert) + _add_position;
	}

	/// <summary>
	/// 指定パスのゲームオブジェクトを見つけ、
	/// 指定IDのテキストを設置する。
	/// </summary>
	/// <param name="_path"></param>
	/// <param name="_text_id"></param>
	private void add_text( string _path , MenuTextID _text_id ) {
		// The object at the path must exist and carry a Text component.
		GameObject obj = UIManager.FindChildObject(_path);
		Text text = obj.GetComponent<Text>();
		text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(_text_id);
	}

	/// <summary>
	/// 指定パスのゲームオブジェクトを見つけ、
	/// ボタンコンポーネントを返す。
	/// </summary>
	/// <param name="_path"></param>
	/// <returns></returns>
	private Button get_button( string _path ){
		GameObject obj = UIManager.FindChildObject( _path );
		// A missing object gives null instead of a lookup on it; a found object without a Button
		// also yields null.
		if( null == obj ) {
			return null;
		}
		return obj.GetComponent<Button>();
	}

    private void on_button_start()
    {
        // Runs as a coroutine so it can wait for the account-linking box to close.
        StartCoroutine( start_game_coroutine() );
    }

    private void on_button_migration()
    {
        StartCoroutine( migration_coroutine() );
    }

    private IEnumerator start_game_coroutine()
    {
        // Disabled first so repeated taps start nothing new; both early exits below restore them.
        start_button.interactable = false;
        IsEnableControll = false;

        
        // 通常のメッセージ表示中も反応しない
        if( SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake ){
            start_button.interactable = true;
            IsEnableControll = true;
            yield break;
        }

        // アカウント連携をするか確認
        if( SingletonMonoBehaviour<UIMessageBoxAccountLinkingManager>.Instance.IsOpen() ){
            start_button.interactable = true;
            IsEnableControll = true;
            yield break;
        }

        // On first start, account linking is offered before moving on.
        if (Singleton<PlayerPrefsManager>.Instance.IsFirstStart())        {
            
            SingletonMonoBehaviour<UIMessageBoxAccountLinkingManager>.Instance.Open(
                Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.TitleAccountLinking),
                Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.MessageAccountLinking),
                Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Later),
                Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Setting),
                string.Empty,
               () =>{
                    // あとで設定をする場合
                    // リソースダウンロード画面へ進む
                    go_to_resource_download_scene();
                    // Later starts the scene change before closing the box; the close ends the
                    // wait loop below.
                    SingletonMonoBehaviour<UIMessageBoxAccountLinkingManager>.Instance.Close();
                },
               () => {
                    // 設定する
                    SingletonMonoBehaviour<AuthManager>.Instance.AuthBNID();
                    // Setting starts AuthBNID, closes the box and re-enables the title, so the
                    // player stays on this screen.
                    SingletonMonoBehaviour<UIMessageBoxAccountLinkingManager>.Instance.Close();
                    start_button.interactable = true;
                    IsEnableControll = true;
                },
                () => { } // キャンセル処理はない
            );

            // アカウント連携用メッセージボックスが消えるを待つ
            while (SingletonMonoBehaviour<UIMessageBoxAccountLinkingManager>.Instance.IsOpen())
            {
                yield return null;
            }

            // Saved after the box closes, whichever button was chosen.
            Singleton<PlayerPrefsManager>.Instance.SaveFirstStart(false);
        }        else        {
            go_to_resource_download_scene();
        }
    }

    private IEnumerator migration_coroutine()
    {
        // Same guards as the start coroutine; here both choices only close the box, and the button
        // and control come back once it has closed.
        migration_button.interactable = false;
        IsEnableControll = false;

        // 通常のメッセージ表示中も反応しない
        if( SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake ){
            migration_button.interactable = true;
            IsEnableControll = true;
            yield break;
        }
        
        if( SingletonMonoBehaviour<UIMessageBoxAccountLinkingManager>.Instance.IsOpen() ){
            migration_button.interactable = true;
            IsEnableControll = true;
            yield break;
        }
        
        SingletonMonoBehaviour<UIMessageBoxAccountLinkingManager>.Instance.Open(
            Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.TitleAccountLinking),
            Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.MessageAccountLinking),
            Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Later),
            Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Setting),
            string.Empty,
           () =>{
                // 設定しない
                SingletonMonoBehaviour<UIMessageBoxAccountLinkingManager>.Instance.Close();
            },
           () => {
                // 設定する
                SingletonMonoBehaviour<AuthManager>.Instance.AuthBNID();
                SingletonMonoBehaviour<UIMessageBoxAccountLinkingManager>.Instance.Close();
            },
            () => { } // キャンセル処理はない
        );

        // アカウント連携用メッセージボックスが消えるを待つ
        while (SingletonMonoBehaviour<UIMessageBoxAccountLinkingManager>.Instance.IsOpen())
        {
            yield return null;
        }
        migration_button.interactable = true;
        IsEnableControll = true;
    }

    private void go_to_resource_download_scene()
    {
        // While the tutorial checkpoint still matches its first stage, Minimum download mode is
        // set before the scene change.
        if( Singleton<PlayerPrefsManager>.Instance.IsMatchCheckPoint(Geo.Common.GameParameter.TutorialCheckPoint.TUTORIAL_00_FIRST))
        {
            ResourceDownloadSceneManager.SetDownloadMode(ResourceDownloadSceneManager.DownloadMode.Minimum);
        }
        // ChangeScene reports whether the change was accepted.
        bool is_change_scene = SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(Scenes.ResourceDownload, SceneManager.ChangeType.Normal);
        if( is_change_scene ){		

            // SE:ゲームスタート
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_START1);

            // On success both buttons stay disabled and IsEnableControll stays false as the start
            // coroutine left it; if the change is refused, the start button and control are
            // restored.
            start_button.interactable = false;
            migration_button.interactable = false;
        }		else		{
            start_button.interactable = true;
            IsEnableControll = true;
        }
    }

    /// <summary>
    /// 「ゲームスタートボタンを押下」失敗時に元に戻す処理
    /// </summary>
    private void return_from_failed_game_start()
    {
        // Hides the loading screen and re-enables the start button; IsEnableControll is not
        // touched.
        SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

        start_button.interactable = true;
    }

    /// <summary>
    /// ログアウトのコールバック
    /// </summary>
    /// <param name="_is_success"></param>
    private void logout_callback(bool _is_success)
    {
        // While logged in and in a world, each failed logout sends another request with this same
        // callback; success, or no longer being logged in, ends the chain.
        if( !_is_success )
        {
            if (SingletonMonoBehaviour<NetworkManager>.Instance.isLoginAndWorldEntered)
            {
                // ログインしていた場合はリトライ
                SingletonMonoBehaviour<NetworkManager>.Instance.RequestLogout(logout_callback);
            }
        }
    }

	private void customUrlSchemeAction()
	{
		// Prefix the incoming data must start with; the same text is removed to leave the query.
		string customUrlScheme = "com.seltaria.godeateronline://provide?";
		string urlSchemeData = PluginUtility.Plugin().GetCustomUrlSchemeData();
		// Nothing was delivered, so there is nothing to handle.
		if (string.IsNullOrEmpty(urlSchemeData))
		{
			return;
		}

		//自シーンのスキーマ指定かを確認
		if (!urlSchemeData.StartsWith(customUrlScheme))
		{
			//自シーンのスキーマ以外の場合は処理終了
			return;
		}

		//必要なデータが格納されているかを確認
		if (!urlSchemeData.Contains("ut")
		|| !urlSchemeData.Contains("platform_code")
		|| !urlSchemeData.Contains("auth_type_code")
		|| !urlSchemeData.Contains("code")
		)
		{
			// These are plain substring checks, not parameter parsing, so a key name appearing
			// anywhere in the data passes.
			return;
		}

		//開いているウィンドウがあるか確認
		if (SingletonMonoBehaviour<UIMessageBoxAccountLinkingManager>.Instance.IsOpen())
		{
			//開いているウィンドウは閉じる
			SingletonMonoBehaviour<UIMessageBoxAccountLinkingManager>.Instance.Close();
		}
		// Open dialogs and the auth web view are cleared before the new auth request starts.
		if (SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake)
		{
			//開いているウィンドウは閉じる
			SingletonMonoBehaviour<MessageBoxManager>.Instance.Cancel();
		}

		//開いているWebViewは閉じる
		SingletonMonoBehaviour<AuthManager>.Instance.CloseAuthBNIDWebView();

		// Replace removes every occurrence of the prefix, e.g. the prefix followed by
		// ut=1&platform_code=2&auth_type_code=3&code=4 leaves
		// ut=1&platform_code=2&auth_type_code=3&code=4, which is appended to the auth endpoint.
		string authUrl = "https://auth.service.example/getIntegrationAuth?" + urlSchemeData.Replace(customUrlScheme, string.Empty);
		SingletonMonoBehaviour<AuthManager>.Instance.AuthBNID(authUrl);
	}
}
