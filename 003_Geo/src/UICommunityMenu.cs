/*
 * Runs the community popup. Awake builds one child menu per category object, keyed by object name
 * for the radio buttons, and a State machine polled in Update moves between those menus.
 * SetActive(true) or ShowMail opens the popup, and initialize picks a category, reserves its child
 * menu and enters ChangeMenu. A mail status request may come next, in CommMailStatus with buttons
 * disabled, and its response returns to ChangeMenu or refreshes in place. ChangeMenu waits for the
 * current child's isFinishedMenu, shows the reserved menu, then stays in UpdateMenu. The update
 * button is gated by a child's hasNeedUpdateComm or by 10 seconds since the last update, and
 * closing reports to close_action whether it was immediate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Geo.Common.Packet;

/// <summary>
/// コミュニティメニュー
/// </summary>
public class UICommunityMenu : MonoBehaviour, IWindow, ICommunityMenuStateNotifier {

    /// <summary>
    /// Update has no case for CommMailStatus; only on_receive_mail_status leaves that state.
    /// </summary>
    private enum State
    {
        None,               ///< 無効状態
        CommMailStatus,     ///< メール状態通信
        UpdateMenu,         ///< メニュー更新中
        ChangeMenu,         ///< メニュー切り替え中
        UpdateComm,         ///< コミュニティ通信中
        Close,              ///< 終了中
        CloseImmediate,     ///< 終了中（即時）
    }

    /// <summary>
    /// For example, an update stamped at Time.time 100 allows the next one once Time.time passes
    /// 110, unless the current child needs one sooner.
    /// </summary>
    private const float ENABLE_UPDATE_COMM_TIME_SPAN_SEC = 10.0f;   ///< 更新ボタンを有効化する時間

    [SerializeField]
    private AttachLabel    title_label;                     ///< タイトルラベル
    [SerializeField]
    private CommonButton   close_button;                    ///< クローズボタン（共通パーツ
    [SerializeField]
    private CommonButton   update_button;                   ///< 更新ボタン（通常のボタンの為、SetResponseCallback, SetMaterial 命令にて動作制御）

    [SerializeField]
    private PopUpWindow    popup_window;                    ///< ポップアップウィンドウ（アニメーション管理コンポーネントを所持）
    [SerializeField]
    private RadioCommonButton radio_button;                 ///< ラジオボタンコンポーネント

    // メール用
    [SerializeField]
    private MailListSelector mail_list_selector;              ///< メールリストセレクタ

    [SerializeField]
    private AttachPrefabCreator mail_window_prefab_creator;     ///< メールウインドウ生成コンポーネント　

    // フレンド用
    [SerializeField]
    private PlayerListSelector friend_list_selector = null;      ///< フレンドリストセレクタ

    [SerializeField]
    private AttachPrefabCreator friend_window_prefab_creator = null;   ///< フレンドウインドウ生成コンポーネント

    // 過去一緒にプレイした人用
    [SerializeField]
    private PlayerListSelector played_history_list_selector;    ///< リストセレクタ

    [SerializeField]
    private PlayedHistoryWindow played_history_window;          ///< ウインドウ

    [SerializeField]
	private CommunityFooterMenu footer_menu;                    ///< フッターメニュー

    [SerializeField]
    private Transform                       category_select_effect;                 ///< フレンド／メールなどを示すエフェクト表示 アニメーション再生
    [SerializeField]
    private SimpleBlinkUIAnimation          category_select_effect_animation;       ///< 点滅アニメーション用
    
    [SerializeField]
    private List<CommunityCategoryObject>   category_objects = null;               ///< カテゴリオブジェクトのリスト

    private MailWindow mail_window = null;
    private FriendWindow friend_window = null;
    
    /// <summary>
    /// Blink parameters passed to StartBlink in initialize: scale and colour alternate between each
    /// pair over anim_time.
    /// </summary>
    private Vector2 anim_scale1 = new Vector2( 1.1f, 1.1f );
    private Vector2 anim_scale2 = new Vector2( 0.7f, 0.7f );
    private Color   anim_color1 = Color.white;
    private Color   anim_color2 = Color.yellow;
    private const float anim_time = 0.8f;
    
    /// <summary>
    /// May hold several handlers; it receives true for an immediate close and false for an animated
    /// one.
    /// </summary>
    private Action<bool> close_action = null;                                  ///< 表示を切り替えた際のコールバック
    
    /// <summary>
    /// The menu now on screen; update_change_menu swaps in reserve_child_menu only after this one
    /// reports isFinishedMenu.
    /// </summary>
    private ICommunityChildMenu current_child_menu = null;                    ///< 現在表示しているメニュー
    private ICommunityChildMenu reserve_child_menu = null;                    ///< 予約しているメニュー
    /// <summary>
    /// Starts at 0, so on first open an update is allowed once Time.time exceeds 10 seconds.
    /// </summary>
    private float last_update_comm_time = default(float);                     ///< 最後に更新を行った時間
    private bool is_enable_update_comm { get {
		    if( current_child_menu != null && current_child_menu.hasNeedUpdateComm ) {
			    return true;
		    }
		    if( Time.time - last_update_comm_time > ENABLE_UPDATE_COMM_TIME_SPAN_SEC ) {
			    return true;
		    }
		    return false;
	    } }
    

    /// <summary>
    /// Holds only categories that got a child menu; BlackList and unknown types are absent, so
    /// selecting them reserves nothing.
    /// </summary>
    private Dictionary<string,ICommunityChildMenu> child_menu_dictionary = new Dictionary<string, ICommunityChildMenu>();       ///< ラジオボタンから参照されるコンポーネントのリスト

    /// <summary>
    /// Mirrors the last OnChangeButtonState call and is read each frame when the update button is
    /// re-enabled.
    /// </summary>
    private bool is_enable_button = false;         ///< ボタンなどの操作が有効か

    private State  current_state = State.None;

    //##############################################################################################################
    /// @name MonoBehaviour method
    //@{
    private void Awake()
    {

        //---------------------------------------------------
        // タイトルラベル
        title_label.LabelSetting();
        title_label.LabelText.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.CommunityMenuTitle );

        //---------------------------------------------------
        // ウインドウ類の生成と必要情報の登録
        mail_window = mail_window_prefab_creator.InstantiatePrefab<MailWindow>();
        // Windows are created once and shared by the child menus built below.
        friend_window = friend_window_prefab_creator.InstantiatePrefab<FriendWindow>();
        mail_list_selector.SetMailWindow( mail_window );

        //---------------------------------------------------
        // ラジオボタン

        // カテゴリオブジェクトの解析して存在しないクラスを初期化する
        for( int i = 0; i < category_objects.Count; ++i )
        {
            CommunityCategoryObject category_object = category_objects[ i ];
			string object_name = category_object.objectName;
            // The first category object with a given name wins, and later duplicates are skipped.
            if( child_menu_dictionary.ContainsKey( object_name ) )
            {
                continue;
            }
            ICommunityChildMenu child_menu = null;
            switch( category_object.menuType )
            {
                case CommunityChildMenuType.FriendList:
                child_menu = new FriendListMenu( friend_list_selector, friend_window, footer_menu, mail_window, this, category_object );
                category_object.SetButtonText( Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.FriendList ) );
                break;

                case CommunityChildMenuType.PlayedTogatherList:
                child_menu = new PlayedHistoryMenu( played_history_list_selector, played_history_window, mail_window, this );
                category_object.SetButtonText( Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.PlayedTogather ) );
                break;

                case CommunityChildMenuType.BlackList:
                // BlackList gets only its label; continue skips the dictionary entry and the Hide
                // call.
                category_object.SetButtonText( Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.BlackList ) );
                continue;

                case CommunityChildMenuType.ReceivedMailList:
                child_menu = new MailInboxMenu( MailInboxMenu.MailInboxMenuType.ReceivedPlayer, mail_list_selector, footer_menu, category_object, this );
                category_object.SetButtonText( Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ReceivedMail ) );
                break;

                case CommunityChildMenuType.SentMailList:
                child_menu = new MailOutBoxMenu( mail_list_selector, footer_menu, category_object, this );
                category_object.SetButtonText( Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.SentMail ) );
                break;

                case CommunityChildMenuType.AdminMailList:      // 管理人メール
                // The same inbox class serves admin mail, set apart by its MailInboxMenuType.
                child_menu = new MailInboxMenu( MailInboxMenu.MailInboxMenuType.Admin, mail_list_selector, footer_menu, category_object, this );
                category_object.SetButtonText( Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.AdminMail ) );
                break;

                default:
                continue;
            }
            child_menu_dictionary[ object_name ] = child_menu;
            // New menus start hidden so that none shows until update_change_menu selects one.
            child_menu.Hide();
        }

        radio_button.SetResponce( on_select_radio_button );
    }

	/// <summary>
	/// キャッシュデータの初期化
	/// </summary>
	public void InitializeCacheData() {
		// Passes the reset on to each built child menu.
		foreach( var child_menu in child_menu_dictionary ) {
			child_menu.Value.InitializeCacheData();
		}
	}


    //##############################################################################################################
    
    /// <summary>
    /// 自身の有効状態を操作する
    /// </summary>
    private void set_state( State _state )
    {
        // Only records the state; Update acts on it from the next frame.
        current_state = _state;
    }
    
    /// <summary>
    /// 終了時の挙動を登録する
    /// </summary>
    public void RegisterCloseEvent( Action<bool> _close_action )
    {
        // 多重登録に
        close_action += _close_action;
    }
    
    /// <summary>
    /// グラフィック上の初期化
    /// </summary>
    private void initialize( CommunityChildMenuType _menu_type )
    {
        // Resets the mail list and windows on each open, so nothing from a previous session stays
        // visible.
        mail_list_selector.CommunityMenuInitialize();
        mail_window.HideImmediate();
        
        friend_window.Initialize();
        played_history_window.Initialize();
        

        // エフェクトの移動
        category_select_effect_animation.StartBlink( anim_scale1, anim_scale2, anim_color1, anim_color2, anim_time );
        
        // 閉じるボタン
        close_button.SetResponse( on_close_button );
        close_button.SetDestinationColor();
        update_button.SetResponse( on_update_button );
        update_button.SetDestinationColor();

        radio_button.SetEnable( true );
        
        string object_name = string.Empty;
        // No break is used, so the last category object of the type wins; no match leaves the name
        // empty and clears the radio selection.
        for( int i = 0; i < category_objects.Count; ++i ) {
            if( category_objects[ i ].menuType == _menu_type ) {
                object_name = category_objects[ i ].objectName;
            }
        }

        if( string.IsNullOrEmpty( object_name ) ) {
            radio_button.DeselectImmediateAll();
        } else {
            radio_button.SelectImmediate( object_name );
        }

        // Hides the old menu at once, without waiting for it to finish, and clears any
        // reservation, so on_select_radio_button starts from a clean pair.
        if( current_child_menu != null )
        {
            current_child_menu.Hide();
            current_child_menu = null;
        }
        reserve_child_menu = null;
        // Reserves the chosen menu if it is known and enters ChangeMenu.
        on_select_radio_button( object_name );

        // current_child_menu was just cleared, so only the 10-second rule applies here; badges are
        // zeroed and then refilled from the next mail status response.
        if( is_enable_update_comm == true ) {
            for( int i = 0; i < category_objects.Count; ++i ) {
                category_objects[ i ].SetNewCount( 0 );
            }
        }
    }

    private void finalize()
    {
        set_state( State.None );

        // Sums every category's badge; for example, counts of 2 and 0 give 2, so the sub menu
        // shows its news mark.
        int new_count = 0;
        for( int i = 0; i < category_objects.Count; ++i ) {
            new_count += category_objects[ i ].newCount;
        }
        bool has_new = ( new_count > 0 );
        SingletonMonoBehaviour<SubMenuManager>.Instance.SetActiveNews( SubMenuManager.SubMenu.Community, has_new );
    }

    //##############################################################################################################
    /// @name 更新
    //@{

    private void Update()
    {
        // None and CommMailStatus do nothing here; the latter waits for the mail callback.
        switch( current_state )
        {
            case State.ChangeMenu:
				update_change_menu();
            break;

            case State.UpdateMenu:
				update_menu();
            break;

            case State.UpdateComm:
				update_comm();
            break;

            case State.Close:
            case State.CloseImmediate:
                update_close();
            break;
            default:
            break;
        }

        // 内部通信を行わない場合、タイムスパン経過後に更新を行えるようになる
        update_enable_check_update_comm_button();
	}


    /// <summary>
    /// 切り替え前
    /// </summary>
    private void update_menu()
    {
        // Idle state: only a child's own close request moves the menu on.
        if( current_child_menu == null )
        {
            return;
        }

        // 自身のメニューが終了を要求するのなら終了
		if( current_child_menu.isCloseOwnerMenuRequest == true )
        {
            // Close waits in update_close until the child reports that it has finished.
            current_child_menu.FinalizeMenu();
            set_state( State.Close );
        }
    }

    private void update_change_menu()
    {
        if( current_child_menu != null )
        {
            // Keeps waiting until the outgoing menu finishes; only then is it hidden.
            if( current_child_menu.isFinishedMenu == false )
            {
                return;
            }
            current_child_menu.Hide();
            current_child_menu = null;
        }

        // Buttons come back before the new menu shows, even if no menu is reserved.
        OnChangeButtonState( true );
        if( reserve_child_menu != null )
        {
            current_child_menu = reserve_child_menu;
            reserve_child_menu = null;

            // The new child's hasNeedUpdateComm counts here; when an update is allowed, the menu
            // gets false and the timer restarts, so the update button stays off for the next 10
            // seconds unless the child needs one.
            bool is_auto_update = !is_enable_update_comm;
            if( is_auto_update == false ) {
                last_update_comm_time = Time.time;
            }
            current_child_menu.Show( is_auto_update );
        }
        set_state( State.UpdateMenu );
    }

    private void update_close()
    {
        // A close waits for the child to finish, like a menu change does.
        if( current_child_menu != null && current_child_menu.isFinishedMenu == false )
        {
            return;
        }

        // CloseImmediate skips the hide animation; Close goes through SetActive(false).
        if( current_state == State.CloseImmediate ) {
            close_immediate();
        } else {
		    SetActive( false );
        }
    }

    private void update_comm()
    {
        // The update request is sent only after the child finishes; a successful send moves the
        // state to CommMailStatus inside send_mail_status_request.
        if( current_child_menu != null && current_child_menu.isFinishedMenu == false )
        {
            return;
        }
		bool is_send_mail = send_mail_status_request();
		if( is_send_mail == false ) {
			// 通信失敗時にレスポンスが止まるので戻す
			update_button.SetResponse( on_update_button );
            set_state( State.UpdateMenu );
		}
    }

    private void update_enable_check_update_comm_button() {
        // Acts only while the button is deactivated, so a responsive or non-responsive button is
        // left unchanged every frame.
        if( update_button.isDeactive == false ) {
            return;
        }

        // Once the time span passes, the button becomes responsive or just non-responsive,
        // depending on the last OnChangeButtonState call.
        if( is_enable_update_comm ) {
            if( is_enable_button ) {
                update_button.SetResponse( on_update_button );
            } else {
                update_button.SetNonResponse();
            }
        }
    }

    //@}
    #region ICommunityMenuStateNotifier interface
    /// <summary>
    /// ボタンが操作可能かどうか操作する
    /// </summary>
    /// <param name="_is_enable_button">true=操作可能</param>
    public void OnChangeButtonState( bool _is_enable_button )
    {
        // The update button has three looks: responsive when allowed and enabled, non-responsive
        // when allowed but disabled, and deactivated when not yet allowed.
        if( _is_enable_button == true ) {
            close_button.SetResponse( on_close_button );
            if( is_enable_update_comm ) {
                update_button.SetResponse( on_update_button );
            } else {
                update_button.SetDeactive();
            }
            update_button.SetDestinationColor();
        } else {
            close_button.SetNonResponse();
            if( is_enable_update_comm ) {
                update_button.SetNonResponse();
            } else {
                update_button.SetDeactive();
                update_button.SetDestinationColor();
            }
        }
        // The category buttons follow the same enable flag as the close button.
        radio_button.SetEnable( _is_enable_button );

        is_enable_button = _is_enable_button;
    }

    #endregion

    /// <summary>
    /// 終了ボタン
    /// </summary>
    private void on_close_button()
    {
        // With a child menu, closing waits for it to finish through State.Close; without one, the
        // popup closes at once.
        play_se_enter();

        // 終了処理の呼び出し
        if( current_child_menu != null )
        {
            current_child_menu.FinalizeMenu();
            set_state( State.Close );
        }
        else
        {
            SetActive( false );
        }
    }

    /// <summary>
    /// 更新ボタン
    /// </summary>
    private void on_update_button()
    {
        play_se_enter();

        // The child is finalized here, and update_comm waits for it before sending.
        if( current_child_menu != null )
        {
            current_child_menu.FinalizeMenu();
        }
        // Stamping the time here blocks further updates for 10 seconds unless the child needs one.
        last_update_comm_time = Time.time;
		
        set_state( State.UpdateComm );
    }

    /// <summary>
    /// メール送信用
    /// </summary>
    public void ShowMail( CommunityChildMenuType _menu_type, int _mail_id )
    {
        // For mail categories the popup opens on that category and reserves the mail to show; any
        // other type falls back to SetActive(true), which opens the friend list.
        switch( _menu_type ) {
        case CommunityChildMenuType.ReceivedMailList:
        case CommunityChildMenuType.SentMailList:
        case CommunityChildMenuType.AdminMailList:
            popup_window.Show();
            initialize( _menu_type );
            mail_list_selector.ReserveShowMailWindow( _mail_id );

			// メールメニュー時は即座に通信を行うので必ず行う
			send_mail_status_request();
			
			break;
		default:
			SetActive( true );
			return;
        }
    }

    //##############################################################################################################
    /// <summary>
    /// コミュニティメニューを起動する
    /// </summary>
    /// <param name="_active">true: 表示する false: 破棄する</param>
    public void SetActive( bool _active )
    {
        // Opening always starts on the friend list category.
        if( _active == true )
        {
            popup_window.Show();
            initialize( CommunityChildMenuType.FriendList );

			// current_child_menu was cleared in initialize, so this is purely the 10-second check;
			// if the request fails, the state stays ChangeMenu from initialize.
			if( is_enable_update_comm ) {
				// リスト情報を取得しておく
				send_mail_status_request();
			} else {
				// カテゴリ選択時の起動を行う
				set_state( State.ChangeMenu );
			}

            // Registers with the focus manager so OnEscape and Priority take effect.
            Singleton< WindowFocusManager >.Instance.OpenWindow( this );
        }
        else
        {
            // The animated close reports false to close_action, then finalize resets the state and
            // updates the news mark.
            popup_window.Hide();
            if( close_action != null )
            {
                close_action( false );
            }
            finalize();

            Singleton< WindowFocusManager >.Instance.CloseWindow( this );
        }
    }
    
	/// <summary>
	/// 即時終了用
	/// </summary>
	public void OnCloseImmediate () {
        // When idle, the child gets to finish through CloseImmediate; otherwise the popup closes
        // at once without waiting, and either way focus is released now.
        if( SingletonMonoBehaviour<SceneManager>.Instance.isIdle == true ) {
            // Idle状態なら閉じる動作
            if( current_child_menu != null ) {
                current_child_menu.FinalizeMenu();
            }
            set_state( State.CloseImmediate );
        } else {
            // ロケーション遷移による強制クローズ
            close_immediate();
        }
        Singleton< WindowFocusManager >.Instance.CloseWindow( this );
	}
    /// <summary>
    /// Shared by the immediate paths; it reports true to close_action.
    /// </summary>
    private void close_immediate() {
        // アニメーションは行わない
        popup_window.HideImmediately();

        if( close_action != null ) {
            close_action( true );
        }

        finalize();
    }
    //@}


    public void SetCategoryNewCount( CommunityChildMenuType _type, int _new_count )
    {
        // Updates only the first category object of the type.
        for( int i = 0; i < category_objects.Count; ++i ) {
            if( category_objects[i].menuType == _type ) {
                category_objects[i].SetNewCount( _new_count );
                break;
            }
        }
    }

    //##############################################################################################################
    /// @name Private Method
    //@{
    /// <summary>
    /// カテゴリボタンを選んだ際の挙動
    /// </summary>
    private void on_select_radio_button( string _name )
    {
        // Finalizes but does not hide the current menu; update_change_menu hides it once it
        // finishes.
        if( current_child_menu != null )
        {
            current_child_menu.FinalizeMenu();
        }
        
        // エフェクトの移動
        {
            GameObject label = radio_button.FindGameObject( _name );
            if( null != label ) {
                // Keeps the effect's x position and moves it to the label's y position.
                category_select_effect.transform.position = new Vector2( category_select_effect.transform.position.x, label.transform.position.y );
            }
        }

        

		// Only names with a child menu replace the reservation.
		if( child_menu_dictionary.ContainsKey( _name ) ) {
       	    reserve_child_menu = child_menu_dictionary[ _name ];
        }
        
        play_se_select();
        set_state( State.ChangeMenu );
    }

    /// <summary>
    /// メール通信を行う
    /// </summary>
	private bool send_mail_status_request() {
        // On success the state becomes CommMailStatus and all buttons are disabled until the
        // response; the bool lets callers fall back on failure.
        bool is_success = SingletonDeletable<MailCommManager>.Instance.MailStatusRequest( on_receive_mail_status );
        if( is_success == true ) {
            set_state( State.CommMailStatus );

            // 操作不能にする
            OnChangeButtonState( false );
        }

        return is_success;
	}

    /// <summary>
    /// メール情報を受け取った際の挙動
    /// </summary>
	private void on_receive_mail_status( MailRes _res_packet ) {
        // With no pending menu change, the current list refreshes in place; otherwise ChangeMenu
        // shows the reserved menu.
        if( reserve_child_menu == null && current_child_menu != null ) {
            // 子メニューを変更しない場合、即時更新をかける
            OnChangeButtonState( true );
            current_child_menu.ListUpdate();
            set_state( State.UpdateMenu );
        } else {
            // 子メニュー変更時は子メニュー変更ステートに戻す
            set_state( State.ChangeMenu );
        }

		// 受信パケットに内容が含まれるかどうか
		if( _res_packet == null ) {
			return;
		}
		MailStatusRes res_packet = _res_packet.CreateMailPacket<MailStatusRes>();
		if( res_packet == null ) {
			return;
		}

		// 新規メッセージがあるかどうか情報を更新する
        for( int i = 0; i < category_objects.Count; ++i ) {
            CommunityCategoryObject category_object = category_objects[i];

            // Only the received and admin mail categories take counts from the response; other
            // badges keep their values.
            switch( category_object.menuType ) {
            case CommunityChildMenuType.ReceivedMailList:       // プレイヤーのみ
                category_object.SetNewCount( res_packet.InboxNewPlayerMailCount );
                break;
            case CommunityChildMenuType.AdminMailList:          // アドミンのみ
                category_object.SetNewCount( res_packet.InboxNewAdminMailCount );
                break;
            default:
                break;
            }
        }
	}

    /// <summary>
    /// メニュー決定
    /// </summary>
    private void play_se_enter()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
    }

    /// <summary>
    /// メニュー決定
    /// </summary>
    private void play_se_select()
    {
        // Played when a category is selected, as opposed to the enter sound used by the close and
        // update buttons.
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
    }

	#region IWindow 実装
	public WindowPriority Priority{ get{ return WindowPriority.CommunityMenuRoot; } }
	/// <summary>
	/// Input is accepted only while the popup is showing.
	/// </summary>
	public bool IsEnableControll { get { return popup_window.isShow; } }	// ポップアップが表示されているかと同じ
	/// <summary>
	/// Escape takes the same path as the close button, including waiting for the child menu.
	/// </summary>
	public void OnEscape() {
		on_close_button ();
	}
	#endregion
}
