/*
 * Drives the title screen's server switcher. It polls server load every ten seconds and rebuilds a
 * scrolling list of up to 32 pre-made buttons, sorted by server ID. It keeps the cursor on the
 * server the client is connected to. When the player taps a server, a Yes/No box opens, and Yes
 * sends a move request. The enabled_update_server_state flag pauses polling while a state or move
 * request is in flight. Each reply path sets it back, except a move failure that ends in the
 * forced-disconnect dialog. Polling, scrolling and taps all stop while a SubMenuManager popup is
 * open.
 */
using System.Collections.Generic;
using Geo.Client.Comm;
using Geo.Common.LoadBalancing;
using Geo.Common.Packet;
using UnityEngine;
using WordsAndText;

/// <summary>
/// タイトルで使用する、サーバー切り替えUI表示
/// </summary>
public class ServerViewManager : SingletonDeletableMonoBehaviour<ServerViewManager>
{
    // --------------------------------------------------
    // オブジェクトパス文字列
    // --------------------------------------------------

    /// <summary>UIのルートオブジェクト</summary>
    const string path_root_obj = "ServerScrollView";
    /// <summary>可視領域オブジェクト</summary>
    const string path_mask = "MaskBase";
    /// <summary>コンテンツオブジェクトへの接頭オブジェクト</summary>
    const string path_contents = "Content_";
    /// <summary>上向き矢印オブジェクトへのパス</summary>
    const string path_arrow_up = "ArrowUp";
    /// <summary>下向き矢印オブジェクトへのパス</summary>
    const string path_arrow_down = "ArrowDown";
    /// <summary>アイコンの枠オブジェクトへのパス</summary>
    const string path_frame = "SelectFrame";
    /// <summary>アイコンの背景オブジェクトへのパス</summary>
    const string path_back_line = "SelectLine";
    /// <summary>スライドバーのスライド領域オブジェクトへのパス</summary>
    const string path_slide_icon = "SlideBar/SlideIcon";
    // --------------------------------------------------
    // 定数
    // --------------------------------------------------

    /// <summary>可視領域の高さ</summary>
    const float scroll_height = 448f;
    /// <summary>表示するサーバー数</summary>
    const int scroll_num = 4;
    /// <summary>サーバー列スライドバーのスライド高さ</summary>
    const float slide_height = 360f;
    /// <summary>演出時間</summary>
    const float animation_time = 0.14f;
    /// <summary>アニメーション開始位置調整値</summary>
    const float animation_start_horizon_pos = -360f;
    /// <summary>サーバー状態要求の間隔(秒)</summary>
    const float RequestSpan = 10f;

    // --------------------------------------------------
    // 定数
    // --------------------------------------------------

    /// <summary>
    /// サーバー切り替え可能数
    /// </summary>
    public static int SERVER_MAX = 32;


    // --------------------------------------------------
    // 変数
    // --------------------------------------------------

    /// <summary>UIのルートオブジェクト</summary>
    GameObject obj_root;
    /// <summary>スクロールに対応するボタン情報</summary>
    ServerViewButton[] a_buttons;
    /// <summary>サーバー列のスクロール管理</summary>
    UIScroll scroll = new UIScroll();
    /// <summary>サーバーボタンの初期生成データ</summary>
    ServerViewButton[] a_init_buttons;
    /// <summary>選択候補のフレーム情報</summary>
    RectTransform rect_frame;
    /// <summary>選択候補の背景情報</summary>
    RectTransform rect_line;
    /// <summary>スライドバーのスライド情報</summary>
    RectTransform rect_slide_icon;
    /// <summary>上向き矢印オブジェクト</summary>
    GameObject arrow_up;
    /// <summary>下向き矢印オブジェクト</summary>
    GameObject arrow_down;
    /// <summary>演出パラメータ</summary>
    ParamUIAnimation param_anim = new ParamUIAnimation();
    /// <summary>オブジェクト演出管理</summary>
    UIAnimationController ctr_anim;
    /// <summary>カーソルによる選択中のサーバーインデックス</summary>
    int current_select = -1;
    /// <summary>サーバーウィンドウを開いているか</summary>
    public bool isOpenWindow { get; private set; }
    /// <summary>イベントを受け付けるか</summary>
    bool is_enable_touch_event = true;
    /// <summary>画面が表示中か</summary>
    bool is_active_window = true;
    /// <summary>前回のサーバー状態要求からの経過時間</summary>
    float passed_time_from_latest_update = float.PositiveInfinity;
    /// <summary>サーバー状態の更新を行うか</summary>
    bool enabled_update_server_state = true;

    /// <summary>ウィンドウ切り替え時に保存するサーバーインデックス</summary>
    int temp_current_select;

    // --------------------------------------------------
    // 関数
    // --------------------------------------------------

    /// <summary>
    /// 有効状態設定
    /// </summary>
    /// <param name="_is_active">有効フラグ</param>
    public void SetActiveWindow(bool _is_active)
    {
        // The flag is kept even when the root is missing, because update_servers_state applies it
        // later when it shows the rebuilt list.
        is_active_window = _is_active;
        if (null == obj_root)
        {
            return;
        }
        obj_root.SetActive(is_active_window);
    }

    /// <summary>
    /// タッチイベントの有効状態を設定する
    /// </summary>
    /// <param name="_is_enable">有効化するか</param>
    public void SetTouchEnable(bool _is_enable)
    {
        is_enable_touch_event = _is_enable;
    }

    /// <summary>
    /// 初回更新前処理
    /// </summary>
    void Awake()
    {
        // Awake stops at the first missing child object. In that case the touch handler is never
        // registered and the root is not hidden, so the later steps depend on every earlier lookup
        // succeeding.
        SetParent("MainMenuManager");

        obj_root = UIManager.FindChildObject("MainMenu/" + path_root_obj);
        if (null == obj_root)
        {
            return;
        }

        // The root is pinned to the bottom-left anchor. That resting position becomes the end
        // point of the slide-in, which starts 360 units further left and decelerates over 0.14
        // seconds.
        obj_root.GetComponent<RectTransform>().anchoredPosition =
            UIManager.AnchorPosition(AnchorHoriz.Left, AnchorVert.Bottom);

        ctr_anim = obj_root.GetComponentWithAdd<UIAnimationController>();
        param_anim.SetAnimationTime(animation_time);
        var base_pos = obj_root.GetComponent<RectTransform>().anchoredPosition;
        var start_pos = base_pos;
        start_pos.x += animation_start_horizon_pos;
        param_anim.SetTranslateAnimation(
            start_pos, base_pos,
            InterpolationType.Decelerate);


        // サーバーのボタンを初期生成しておく
        a_init_buttons = new ServerViewButton[SERVER_MAX];
        // All 32 buttons are bound to Content_0 to Content_31 under MaskBase and hidden up front.
        // update_servers_state then reuses them by index instead of creating objects per reply.
        for (int i = 0; i < a_init_buttons.Length; i++)
        {
            a_init_buttons[i] = new ServerViewButton();
            var button_object = get_child_object(path_mask + "/" + path_contents + i);
            a_init_buttons[i].Initialize(button_object);
            a_init_buttons[i].Hide();
        }

        var obj_temp = get_child_object(path_arrow_up);
        if (null == obj_temp)
        {
            return;
        }
        UIManager.Instance.AddButton(obj_temp);
        arrow_up = obj_temp;

        obj_temp = get_child_object(path_arrow_down);
        if (null == obj_temp)
        {
            return;
        }
        UIManager.Instance.AddButton(obj_temp);
        arrow_down = obj_temp;

        obj_temp = get_child_object(path_frame);
        if (null == obj_temp)
        {
            return;
        }
        rect_frame = obj_temp.GetComponent<RectTransform>();

        obj_temp = get_child_object(path_back_line);
        if (null == obj_temp)
        {
            return;
        }
        rect_line = obj_temp.GetComponent<RectTransform>();

        obj_temp = get_child_object(path_slide_icon);
        if (null == obj_temp)
        {
            return;
        }
        rect_slide_icon = obj_temp.GetComponent<RectTransform>();

        // The root starts hidden and is only shown when update_servers_state first builds a list.
        UIManager.Instance.AddButtonEvent(on_touch_up);
        obj_root.SetActive(false);
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        // Polling also pauses here, because the elapsed-time counter only advances inside
        // update_server_state.
        if (SubMenuManager.Instance.isOpen)
        {
            // ポップアップが開いていたら更新停止
            return;
        }

        // Polling still runs when no list exists yet, so the first reply can create one.
        if (null == a_buttons)
        {
            update_server_state();
            return;
        }

        // With four or fewer rows everything fits in the visible area, so the scroll and the slide
        // bar are left untouched.
        if (a_buttons.Length <= scroll_num)
        {
            // スクロールさせるべきもの存在していなかったら止める
            update_server_state();
            return;
        }

        scroll.Update();
        update_slidebar();
        update_server_state();
    }

    /// <summary>
    /// 子供を取得する処理
    /// </summary>
    /// <returns></returns>
    GameObject get_child_object(string _path_child)
    {
        if (null == obj_root)
        {
            return null;
        }
        // Returns null when either the root or the named descendant is missing, so every caller
        // checks the result before using it.
        var child_t = obj_root.transform.FindChild(_path_child);

        if (null == child_t)
        {
            return null;
        }
        return child_t.gameObject;
    }

    /// <summary>
    /// 選択中のサーバーを切り替える
    /// </summary>
    /// <param name="_select_target"></param>
    void change_selected_server(int _select_target)
    {
        if (null == rect_frame)
        {
            return;
        }
        if (null == rect_line)
        {
            return;
        }
        if (null == a_buttons)
        {
            return;
        }
        if (a_buttons.Length <= _select_target)
        {
            return;
        }
        // Moves the shared frame and line objects next to the chosen button before recording the
        // index. Both are needed for the cursor to show on that row.
        a_buttons[_select_target].SetSiblingAsSelect(rect_frame, rect_line);
        current_select = _select_target;
    }

    /// <summary>
    /// ボタンイベント処理
    /// </summary>
    /// <param name="_state"></param>
    /// <param name="_gameobj"></param>
    /// <param name="_id"></param>
    void on_touch_up(ButtonEventState _state, GameObject _gameobj, int _id)
    {
        if (!is_enable_touch_event)
        {
            return;
        }

        if (SubMenuManager.Instance.isOpen)
        {
            return;
        }

        // Cancel is handled like Select, so an arrow counts as pressed even when the release is
        // not treated as a click.
        if (
            _state == ButtonEventState.Select ||
            _state == ButtonEventState.Cancel
            )
        {
            // The up and down arrows are compared against the tapped object. A match nudges the
            // scroll one step in that direction.
            if (arrow_down == _gameobj)
            {
                scroll.TouchTo(false);
            }
            if (arrow_up == _gameobj)
            {
                scroll.TouchTo(true);
            }
        }

    }

    /// <summary>
    /// スライドバーの更新
    /// </summary>
    void update_slidebar()
    {
        if (null != rect_slide_icon)
        {
            // The scroll offset is normalised to 0–1 and mapped onto the 360-unit bar. For
            // example, 0 gives y=180 (the top), 0.5 gives y=0 and 1 gives y=-180 (the bottom).
            var ap = rect_slide_icon.anchoredPosition;
            var delta = scroll.movedHeight;
            delta = calc_loop(delta, 0f, scroll.movedMax);
            delta = delta / scroll.movedMax;
            ap.y = slide_height * delta;
            ap.y -= slide_height * 0.5f;
            ap.y = -ap.y;
            rect_slide_icon.anchoredPosition = ap;
        }

    }
    /// <summary>
    /// ループしているときの値計算
    /// </summary>
    /// <param name="_current"></param>
    /// <param name="_min"></param>
    /// <param name="_max"></param>
    /// <returns></returns>
    float calc_loop(float _current, float _min, float _max)
    {
        // Wraps a value that has run past either end back in from the other end. With min 0 and
        // max 10, 12 becomes 2 and -3 becomes 7. Values in range are returned unchanged.
        var ret = _current;
        if (_current > _max)
        {
            ret = _min + (_current - _max);
        }
        if (_current < _min)
        {
            ret = _max + (_current - _min);
        }
        return ret;
    }

    /// <summary>
    /// サーバータッチイベント
    /// </summary>
    /// <param name="_select"></param>
    void server_touch_event(int _select)
    {
        if (!is_enable_touch_event)
        {
            return;
        }

        if (SubMenuManager.Instance.isOpen)
        {
            return;
        }

        if (null == a_buttons)
        {
            return;
        }

        if (a_buttons.Length <= _select)
        {
            return;
        }

        // The confirm box only opens for a server that is not stopped and not already selected.
        // Placeholder rows are set to Stop, so tapping them does nothing.
        if (a_buttons[_select].serverState != ServerState.Stop &&
            current_select != _select)
        {
            activate_window(_select);
        }
    }


    void activate_window(int _select)
    {
        if (null == a_buttons || a_buttons.Length <= _select) { return; }

        // Nothing happens while another message box is up. The index is kept in
        // temp_current_select because the Yes callback receives no arguments.
        if (SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake == false) {

            isOpenWindow = true;
            temp_current_select = _select;

            int serverId = a_buttons[_select].gameServerStatePacket.ServerId;

            GeneralWindowButtonManager.OnGeneralWindowButton onClickButtonOne = null;
            // The Yes button runs a combined delegate: first the move request, then the enter
            // sound, which also clears isOpenWindow. No only plays the cancel sound and clears the
            // flag.
            onClickButtonOne += change_server;
            onClickButtonOne += play_se_enter;

            ParamMessageBox param_messagebox = new ParamMessageBox();
            param_messagebox.AddButtonParamater(
                Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.No),
                true, play_se_cancel, true);

            param_messagebox.AddButtonParamater(
                Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Yes),
                true, onClickButtonOne, false);

            param_messagebox.SetParameters(
                MessageBoxType.Selections2,
                string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.MainServerText_Message),
                Singleton<TextDataManager>.Instance.GetServerName(serverId)), true);

            SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param_messagebox);
        }
    }

    //サーバー変更
    void change_server() {
        send_request_server_change(temp_current_select);
    }

    void play_se_enter() {
        isOpenWindow = false;
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1); //SE2
    }

    void play_se_cancel() {
        isOpenWindow = false;
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1); //SE3
    }

    /// <summary>
    /// 演出開始
    /// </summary>
    public void StartCutIn()
    {
        ctr_anim.RunAnimation(param_anim);
    }

    /// <summary>
    /// 演出終了取得
    /// </summary>
    /// <returns></returns>
    public bool IsAnimationend()
    {
        return ctr_anim.is_end;
    }

    /// <summary>
    /// コールバックの削除
    /// </summary>
    public void RemoveEventCallBack()
    {
        UIManager.Instance.DelButtonEvent(on_touch_up);
        scroll.DelCallBack();
    }

    /// <summary>
    /// サーバー状態表示の更新
    /// </summary>
    /// <param name="_a_packet"></param>
    void update_servers_state(GameServerStatePacket[] _a_packet)
    {
        // 再生成が必要かの判断
        var is_need_create = false;
        // A null packet array counts as zero servers. That is what the state-request error path
        // passes, so a failed poll empties the list.
        var packet_size = (null == _a_packet) ? 0 : _a_packet.Length;
        if (null == a_buttons || a_buttons.Length != packet_size)
        {
            is_need_create = true;
        }
        if (is_need_create)
        {
            a_buttons = new ServerViewButton[packet_size];
        }
        var a_packet = (null != _a_packet) ?
            new List<GameServerStatePacket>(_a_packet) :
            new List<GameServerStatePacket>();

        // ID順に並び変える
        a_packet.Sort((a, b) => { return a.ServerId - b.ServerId; });

        // パケットの数(=所持サーバー数)
        for (int i = 0; i < a_buttons.Length; i++)
        {
            // Button i is always the pre-made button i. Refreshing with the same count only
            // updates state and text, while the scroll keeps its contents and position.
            var packet = a_packet[i];
            // 生成しておいたボタンを入れる
            a_buttons[i] = a_init_buttons[i];
            var server_state = convert_to_ServerState(packet.LoadLevel);
            a_buttons[i].ChangeServerState(server_state);
            a_buttons[i].Disp(packet);
        }

        // When the count changes, the old scroll callbacks are removed and a new clamped scroll is
        // built. It is 448 high, shows 4 rows, takes flicks from MaskBase and reports row taps to
        // server_touch_event.
        if (is_need_create)
        {
            // スクロールの初期化
            scroll.DelCallBack();
            scroll = new UIScroll();
            scroll.SetScrollRect(scroll_height, scroll_num);
            scroll.AddFlickCastObject(get_child_object(path_mask));
            scroll.SetCallBack(server_touch_event);
            scroll.SetScrollType(UIScroll.ScrollType.Clamp);

            for (int i = 0; i < a_buttons.Length; i++)
            {
                scroll.AddContaint(a_buttons[i].rectRoot);
            }

            // 使用しないボタンを非表示にする
            for (int i = a_buttons.Length; i < SERVER_MAX; i++)
            {
                a_init_buttons[i].Hide();
            }

            // 表示数に足りない部分を迷子用初期化しておく処理
            for (int i = a_buttons.Length; i < scroll_num; i++)
            {
                a_init_buttons[i].ChangeServerState(ServerState.Stop);
                a_init_buttons[i].Disp(0);
                scroll.AddContaint(a_init_buttons[i].rectRoot);
            }

            // カーソル有効状態設定
            if (a_buttons.Length > 0)
            {
                cursol_visible(true);
            }
            else
            {
                cursol_visible(false);
            }

            obj_root.SetActive(is_active_window);
            // Each rebuild replays the slide-in, so a change in server count makes the panel
            // animate in again.
            SingletonDeletableMonoBehaviour<ServerViewManager>.Instance.StartCutIn();
        }

    }

    /// <summary>
    /// サーバー状態の更新
    /// </summary>
    void update_server_state()
    {
        if (!enabled_update_server_state)
        {
            return;
        }
        var is_request = check_send_request();
        if (is_request)
        {
            send_request_server_state();
        }
    }

    /// <summary>
    /// 通信の要求すべきかを判断
    /// </summary>
    /// <returns>true:要求</returns>
    bool check_send_request()
    {
        // The counter starts at infinity, so the first call requests at once. After that, a
        // request goes out once more than ten seconds have built up. While a request is in flight
        // the counter does not advance, so the wait starts only after the reply.
        if (passed_time_from_latest_update > RequestSpan)
        {
            passed_time_from_latest_update = 0f;
            return true;
        }
        passed_time_from_latest_update += Time.deltaTime;
        return false;
    }
    /// <summary>
    /// サーバー状態要求送信
    /// </summary>
    void send_request_server_state()
    {
        // Polling is paused until one of the callbacks below turns it back on. This stops
        // overlapping requests from being sent every frame.
        enabled_update_server_state = false;
        ServerStateCommManager.Instance.SendServerState(() =>
        {
            on_reserve_server_state(ServerStateCommManager.Instance.gameServerStatePacket,
            ServerStateCommManager.Instance.dictServerId);
        },
        (_error_code) =>
        {
            enabled_update_server_state = true;
            update_servers_state(null);
        }
        );
    }

    /// <summary>
    /// サーバー状態要求送信の受け取り
    /// </summary>
    /// <param name="_game_server_state_packet"></param>
    /// <param name="_dict_server_id"></param>
    void on_reserve_server_state(GameServerStatePacket[] _game_server_state_packet, Dictionary<string, int> _dict_server_id)
    {
        // An empty reply re-enables polling and returns without changing the list.
        if (_game_server_state_packet.Length <= 0)
        {
            enabled_update_server_state = true;
            return;
        }
        update_servers_state(_game_server_state_packet);
        enabled_update_server_state = true;

        // The current connection address is mapped to a server ID through the reply's dictionary.
        // If the address is unknown, the cursor stays where it is.
        var current_comm_server = CommunicationBehaviour.Instance.CurrentGameServerAddress;
        if (!_dict_server_id.ContainsKey(current_comm_server))
        {
            return;
        }
        var current_server_id = _dict_server_id[current_comm_server];
        var new_current_select = -1;
        // The loop does not break, so if several rows share the ID, the last one wins. The cursor
        // and scroll only move when the index actually changes, so polling does not fight the
        // user's scrolling.
        for (int i = 0; i < a_buttons.Length; i++)
        {
            if (a_buttons[i].gameServerStatePacket.ServerId == current_server_id)
            {
                new_current_select = i;
            }
        }
        if (new_current_select >= 0 && current_select != new_current_select)
        {
            current_select = new_current_select;
            change_selected_server(current_select);
            scroll.SetIndexPosition(current_select);
        }

    }

    /// <summary>
    /// カーソルの表示状態設定
    /// </summary>
    /// <param name="_visible"></param>
    void cursol_visible(bool _visible)
    {
        if (null != rect_line)
        {
            rect_line.gameObject.SetActive(_visible);
        }
        if (null != rect_frame)
        {
            rect_frame.gameObject.SetActive(_visible);
        }
    }

    /// <summary>
    /// サーバーの負荷情報のステート取得
    /// </summary>
    /// <param name="_feedback_level"></param>
    /// <returns></returns>
    ServerState convert_to_ServerState(FeedbackLevel _feedback_level)
    {
        // Maps load feedback to the row display. High shows Full, Normal shows Busy, Low and
        // Lowest show Comfortable, and any other level shows Stop, which also blocks selection.
        switch (_feedback_level)
        {
            case FeedbackLevel.High:
                return ServerState.Full;
            case FeedbackLevel.Normal:
                return ServerState.Busy;
            case FeedbackLevel.Lowest:
            case FeedbackLevel.Low:
                return ServerState.Comfortable;
            default:
                return ServerState.Stop;
        }
    }

    /// <summary>
    /// サーバー変更対象のサーバーリクエスト送信
    /// </summary>
    /// <param name="_select"></param>
    void send_request_server_change(int _select)
    {
        if (a_buttons.Length <= _select)
        {
            return;
        }
        var server_id = a_buttons[_select].gameServerStatePacket.ServerId;
        // Polling is paused during the move, so a state reply cannot move the cursor before the
        // move result arrives.
        enabled_update_server_state = false;
        ServerMoveCommManager.Instance.SendServerMove(server_id, res_server_change_success, res_server_change_failed);
    }

    /// <summary>
    /// サーバー変更成功
    /// </summary>
    /// <param name="_result_server_id"></param>
    void res_server_change_success(int _result_server_id)
    {
        // The cursor and scroll follow the server ID that the reply reports, which is then treated
        // as the current server.
        SetUiServerSelect(_result_server_id);
        enabled_update_server_state = true;
    }
    /// <summary>
    /// サーバー変更失敗
    /// </summary>
    /// <param name="_error_code"></param>
    void res_server_change_failed(ServerMoveCommManager.ErrorCode _error_code)
    {
        switch (_error_code)
        {
            // A full server shows a popup, and polling resumes only when that popup is closed.
            case ServerMoveCommManager.ErrorCode.SelectServerFull:
                // 満員であるエラーだった場合のポップアップ表示
                PartyMessageBox.ShowCommon(
                    Singleton<TextDataManager>.Instance.GetErrorText(ErrorTextID.FilledServerErrorMessageOnBriefing),
                    () =>
                    {
                        enabled_update_server_state = true;
                    });

                break;

            // These two codes resume polling at once, with no message.
            case ServerMoveCommManager.ErrorCode.Execution:
            case ServerMoveCommManager.ErrorCode.SelectServerOperation:
                // 何もしない
                enabled_update_server_state = true;
                break;
            default:
                // Any other error hides the loading indicator and shows a forced-disconnect box
                // that overwrites others. Its Close button returns to the title, and polling is
                // not resumed.
                SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
                var param_messagebox = new ParamMessageBox();
                param_messagebox.SetParameters(MessageBoxType.Selections1,
                    Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.DisconnectForceTitle),
                    true, ParamMessageBox.AlphaStrength.MIDDLE);
                param_messagebox.AddButtonParamater(
                    Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Close),
                    true, go_to_title, false);
                param_messagebox.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);
                SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param_messagebox);

                break;
        }
    }

    /// <summary>
    /// タイトルへ戻る処理
    /// </summary>
    void go_to_title()
    {
        SubMenuManager.Instance.GoToTitleExec();
    }

    /// <summary>
    /// 指定サーバーカーソル選択位置設定
    /// </summary>
    /// <param name="_server_id"></param>
    public void SetUiServerSelect(int _server_id)
    {
        // Does nothing if no row has that ID. Otherwise it stops at the first match, moving the
        // cursor and scrolling it into view.
        for (int i = 0; i < a_buttons.Length; i++)
        {
            if (a_buttons[i].gameServerStatePacket.ServerId == _server_id)
            {
                change_selected_server(i);
                scroll.SetIndexPosition(i);
                return;
            }
        }
    }

    /// <summary>
    /// サーバーの状態
    /// </summary>
    public enum ServerState
    {
        /// <summary>
        /// Stop is the fallback for unknown load levels and for placeholder rows, and it is the
        /// only state that blocks a tap.
        /// </summary>
        Comfortable,
        Busy,
        Full,
        Stop,
    }
}
