/*
 * Drives the recently-played list in the community menu: it fetches the list from the server or
 * reuses a cached copy, shows it in the shared PlayerListSelector, and opens PlayedHistoryWindow
 * when an entry is picked. From that window it can open the mail window, or send a friend request
 * after a confirmation box. A small state machine in set_state turns list input and the owner's
 * buttons on or off: Select enables both, while Window and Connection disable them until the
 * dialog or request in progress finishes. FinalizeMenu copies the selector's list into the cache
 * so a later Show(true) can redisplay it without a request.
 */
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.GameParameter;

/// <summary>
/// 最近遊んだ人メニュークラス
/// </summary>
public class PlayedHistoryMenu : ICommunityChildMenu, IPlayerListSelectorNotifier
{
    // ********************************************************************************
    // 列挙宣言
    // ********************************************************************************

    /// <summary>
    /// メニュータイプ
    /// </summary>
    private enum MenuState
    {
        /// <summary>
        /// None is only the starting value; set_state sends it to its default branch, which
        /// disables the list without notifying the owner.
        /// </summary>
        None, 
        Select, 
        Window,
        Connection, 
        Finalize
    }

    // ********************************************************************************
    // 変数宣言
    // ********************************************************************************

    /// <summary>
    /// プレイヤーリストセレクター
    /// </summary>
    private PlayerListSelector             player_list_selector;

    /// <summary>
    /// 最近遊んだ人ウィンドウ
    /// </summary>
    private PlayedHistoryWindow            played_history_window;

    /// <summary>
    /// メールウィンドウ
    /// </summary>
    private MailWindow                     mail_window;

    /// <summary>
    /// コミュニティメニューステート通知
    /// </summary>
    private ICommunityMenuStateNotifier    menu_state_notifier;

    /// <summary>
    /// プレイヤーリストデータ配列
    /// </summary>
    private PlayerListData[]               cache_list_datas;

    /// <summary>
    /// 選択した選択肢のリストデータ
    /// </summary>
    private PlayerListData                 select_list_data;

    /// <summary>
    /// 現在のメニュー状態
    /// </summary>
    private MenuState                      current_state = MenuState.None;

    // ********************************************************************************
    // プロパティ宣言
    // ********************************************************************************

    /// <summary>
    /// キャッシュデータを持っているかどうか
    /// 
    /// true : あり
    /// false : なし
    /// </summary>
    private bool has_cache_datas
    {
        get { return cache_list_datas != null && cache_list_datas.Length > 0; }
    }

    /// <summary>
    /// 更新を必要とするかどうか
    /// 
    /// true : いる
    /// false : いない
    /// </summary>
    public bool hasNeedUpdateComm
    {
        get
        {
            // キャッシュが残っていない場合は必要
            if ( cache_list_datas == null ) {
                // Only null counts as missing, so an empty array received from the server still
                // counts as cached and no new request is asked for.
                return true;
            }

            // ここまできた場合は存在しているので、もう更新は必要ない
            return false;
        }
    }

    /// <summary>
    /// 終了メニューかどうか
    /// 
    /// true : 終了メニュー
    /// false : 終了メニューでない
    /// </summary>
    public bool isFinishedMenu{ get; private set; }

    /// <summary>
    /// オーナーメニューを閉じるリクエストを出すか否か
    /// </summary>
    public bool isCloseOwnerMenuRequest { get; private set; }

    // ********************************************************************************
    // プログラム
    // ********************************************************************************

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_selector">フレンドリストセレクター</param>
    /// <param name="_window">フレンドウィンドウ</param>
    /// <param name="_mail_window">メールウィンドウ</param>
    /// <param name="_menu_state_notifier">メニューステート通知</param>
    public PlayedHistoryMenu(
        PlayerListSelector _selector, 
        PlayedHistoryWindow _window,
        MailWindow _mail_window,
        ICommunityMenuStateNotifier _menu_state_notifier)
    {
        player_list_selector = _selector;
        played_history_window = _window;
        mail_window = _mail_window;
        menu_state_notifier = _menu_state_notifier;
    }

    /// <summary>
    /// キャッシュデータの初期化
    /// </summary>
    public void InitializeCacheData()
    {
        // After this, hasNeedUpdateComm reports true and no entry is selected.
        cache_list_datas = null;
        select_list_data = null;
    }

    /// <summary>
    /// ステートを設定する
    /// </summary>
    /// <param name="_state">メニューのステート</param>
    private void set_state(MenuState _state)
    {
        // 同じステートなら何もしない
        if (current_state == _state) {
            // Repeating the current state is a no-op, so the selector and owner are not told
            // twice; since current_state starts as None, the first switch to Select always
            // applies.
            return;
        }

        // ステート事に振り分ける
        switch (_state)
        {
        // 通常選択
        case MenuState.Select:

            // リストの切り替えを有効にする
            player_list_selector.SetEnable (true); 

            // ボタン呼び出しを有効にする
            if (menu_state_notifier != null) {
                // true hands the owner's buttons back to the player.
                menu_state_notifier.OnChangeButtonState(true);
            }
            break;

        // 他ウィンドウ出現選択
        case MenuState.Window:

        // サーバー通信中
        case MenuState.Connection:

        // 廃棄時
        case MenuState.Finalize:

            // リストの切り替えを無効にする
            player_list_selector.SetEnable (false);

            // ボタン呼び出しをホームオンリーにする
            if (menu_state_notifier != null) {
                // While a window is open or a request is pending, false is sent so the owner's
                // buttons are held back.
                menu_state_notifier.OnChangeButtonState(false);
            }
            break;

        // None lands here: the list is disabled but the owner is not notified.
        default:

            // リストの切り替えを無効にする
            player_list_selector.SetEnable(false);
            break;
        }

        // ステートを設定する
        current_state = _state;
    }

    /// <summary>
    /// 最近遊んだ人メニュー表示
    /// </summary>
    /// <param name="_use_cache_data">キャッシュデータを使用するかどうか</param>
    public void Show(bool _use_cache_data)
    {
        isFinishedMenu = false;

        player_list_selector.RegisterNotifier(this);
        // The window keeps a single finish callback, so registering here on every Show makes this
        // menu its receiver.
        played_history_window.RegisterFinishEvent(on_finish_played_history_window);

        // With the cache, the list appears at once in Select; otherwise the state moves to
        // Connection until the reply arrives.
        if (_use_cache_data) {
            show_use_cache_data();
        } else {
            request_played_history_list();
        }
    }

    /// <summary>
    /// キャッシュデータを使用して、表示を行う
    /// </summary>
    /// <returns>常にtrue</returns>
    private bool show_use_cache_data()
    {
        // Returns true unconditionally; the caller here ignores the value.
        player_list_selector.ShowFriendList (cache_list_datas);
        set_state (MenuState.Select);
        return true;
    }

    /// <summary>
    /// 非表示
    /// </summary>
    public void Hide()
    {
        player_list_selector.Hide ();
        // Clearing the selection makes later mail or friend-request actions return early until a
        // new entry is picked.
        select_list_data = null;
    }

    /// <summary>
    /// 最近遊んだ人リストを全部更新
    /// </summary>
    public void ListUpdate()
    {
        isFinishedMenu = false;
        // Always fetches from the server, ignoring any cache; the cache is replaced when the reply
        // is shown.
        request_played_history_list ();
    }

    /// <summary>
    /// メニューの終了処理
    /// </summary>
    public void FinalizeMenu()
    {
        set_cache_list_datas ();
        isFinishedMenu = true;
    }

    /// <summary>
    /// キャッシュデータを設定する
    /// </summary>
    private void set_cache_list_datas()
    {
        // Takes whatever array the selector currently exposes as the cache.
        cache_list_datas = player_list_selector.playerListDatas;
    }
    
    /// <summary>
    /// プレイ済みプレイヤーのリストを表示
    /// </summary>
    /// <param name="_element">通信リスト要素</param>
    private void set_friend_list(IPlayedElement[] _element)
    {
        // プレイヤーリストデータを作成
        PlayerListData[] _datas = new PlayerListData[_element.Length];

        // One PlayerListData is built per element, in the order received; an empty reply gives an
        // empty list and still moves to Select.
        for (int _i = 0; _i < _element.Length; ++_i)
        {
            // プレイ済み詳細データ作成
            PlayedHistoryDetailData _details = new PlayedHistoryDetailData(_element[_i]);
            _datas[_i] = new PlayerListData(_details);
        }

        // リストを表示する
        player_list_selector.ShowFriendList (_datas);
        // Caching right after showing lets Show(true) redisplay this list without a new request.
        set_cache_list_datas ();

        set_state (MenuState.Select);
    }

    /// <summary>
    /// ウィンドウ終了時に呼ばれるメソッド
    /// </summary>
    /// <param name="_button_type">押されたボタンのタイプ</param>
    private void on_finish_played_history_window(PlayedHistoryWindow.ButtonType _button_type)
    {
        // Close and any other value, such as GuildInvite or Block, just return to Select; Mail and
        // FriendRequest leave the state alone until their own flow finishes.
        switch (_button_type)
        {
        case PlayedHistoryWindow.ButtonType.Close:
            set_state (MenuState.Select);
            break;

        case PlayedHistoryWindow.ButtonType.Mail:
            show_send_mail_window ();
            break;

        case PlayedHistoryWindow.ButtonType.FriendRequest:
            on_friend_request ();
            break;
            
		default:
			set_state (MenuState.Select);
			break;
        }
    }

    /// <summary>
    /// メール送信ウィンドウを表示する
    /// </summary>
    private void show_send_mail_window()
    {
        // 選択データが存在しなければ抜ける
        if ( select_list_data == null ) {
            return;
        }

        // メール送信ウィンドウを表示する
        mail_window.ShowSendMail (select_list_data.playerId, select_list_data.playerName, on_finish_send_mail_window);
        // Uses the id and name stored by OnSelectContentEvent; the list is re-enabled when the
        // mail window reports it has closed.
        set_state (MenuState.Window);
    }

    /// <summary>
    /// メール送信ウィンドウが終了した時の処理
    /// </summary>
    private void on_finish_send_mail_window()
    {
        set_state (MenuState.Select);
    }

    /// <summary>
    /// フレンドリクエスト
    /// </summary>
    private void on_friend_request()
    {
        // The sound plays even when no entry is selected.
        play_se_enter();

        // 選択データが存在しない場合は抜ける
        if ( select_list_data == null ) {
            return;
        }

        // Name and id are copied into locals, so the confirmation lambda uses the values from this
        // moment even if Hide clears select_list_data before the player confirms.
        string _name = select_list_data.playerName;

        // プレイヤーIDをキャッシュ
        int _player_id = select_list_data.playerId;

        // メッセージボックスを表示する
        CommunityMessageBox.ShowFriendRequest ( _name, 
                                                () => { 
														            // On confirm the request is sent; the state stays
														            // Window, set when the detail window opened, until
														            // the response arrives or the box is cancelled.
														            SingletonDeletable<FriendCommManager>
                                                                        .Instance
                                                                        .RequestFriendRequest(
                                                                            _player_id, 
                                                                            on_response_friend_request); }, 
                                                () => { on_message_box_cancel(); });
    }

    /// <summary>
    /// フレンドリクエストのレスポンス
    /// </summary>
    /// <param name="_res_packet">レスポンスパケット</param>
    private void on_response_friend_request(CommunityRes _res_packet)
    {
        // On a null response the state returns to Select so the list is usable again.
        if ( _res_packet == null ) {
            set_state (MenuState.Select);
            return;
        }

        // The generic response is converted to the friend-request packet; a failed conversion also
        // returns to Select.
        var _packet = _res_packet.CreateCommunityPacket<RequestFriendRes>();

        if ( _packet == null ) {
            set_state (MenuState.Select);
            return;
        }

        // Shows the server's result; the list is re-enabled only after that box is closed.
        CommunityMessageBox.ShowReceiveFrinedRequest ( _packet.Result, on_finish_friend_request );
    }

    /// <summary>
    /// フレンドリクエスト終了
    /// </summary>
    private void on_finish_friend_request()
    {
        play_se_enter ();
        set_state (MenuState.Select);
    }

    /// <summary>
    /// メッセージボックスキャンセル
    /// </summary>
    private void on_message_box_cancel()
    {
        play_se_cancel ();
        set_state (MenuState.Select);
    }

    /// <summary>
    /// チェックボックスが切り替わった時のイベント
    /// </summary>
    public void OnCheckBoxChangeEvent()
    {
    }

    /// <summary>
    /// コンテンツを選択した時のイベント
    /// </summary>
    /// <param name="_data">プレイヤーリストデータ</param>
	public void OnSelectContentEvent(PlayerListData _data)
    {
        // データがなければ抜ける
        if (_data == null || _data.playedHistoryDetailData == null) {
            // Entries without played-history details, such as friend entries, are ignored.
            return;
        }

        // 選択。ウィンドウ表示
        select_list_data = _data;
        played_history_window.Show (_data.playedHistoryDetailData);
        set_state (MenuState.Window);
    }

    /// <summary>
    /// プレイヤーカウント数が変化した時のイベント
    /// </summary>
    /// <param name="_player_count">プレイヤーカウント数</param>
    public void OnPlayerCountChangeEvent(int _player_count)
    {
    }

    /// <summary>
    /// 最近遊んだ人リスト通信・リクエスト
    /// </summary>
    private void request_played_history_list()
    {
        // 最近遊んだ人リストをリクエストする
        bool _success = Singleton<PlayedHistoryCommManager>.
        	Instance.PlayedHistoryRequest(
                on_received_played_history_list);

        // If the request could not be started, the state is left unchanged.
        if (_success) {
            set_state (MenuState.Connection);
        }
    }

    /// <summary>
    /// サーバーから返信されたパケットを受信する
    /// </summary>
    /// <param name="_packet">返信されたパケット</param>
    private void on_received_played_history_list(PlayedHistoryRes _packet)
    {
        if ( _packet == null ) {
            // A missing reply keeps the old list and cache but makes the list usable again.
            set_state (MenuState.Select);
            return;
        }

        set_friend_list (_packet.CreatePlayedHistory ());
    }

    /// <summary>
    /// 決定音
    /// </summary>
    protected void play_se_enter()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE (30002);
    }
    
    /// <summary>
    /// キャンセル音
    /// </summary>
    protected void play_se_cancel()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE (30003);
    }
}
