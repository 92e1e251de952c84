/*
 * Runs the friend tab of the community menu as a small state machine. Show either reuses the
 * cached list or requests it from the server, and replies fill the list selector and the footer
 * count. set_state unlocks or locks the list and footer for Select, Window, Connection and
 * Finalize. Choosing a friend opens a friend window whose buttons lead to mail, tell chat or a
 * party invite, while the footer button confirms and sends removal of the checked friends. Window,
 * message box and reply callbacks are where the state returns to Select, and FinalizeMenu saves
 * the shown list as the cache.
 */
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.GameParameter;

/// <summary>
/// フレンドリストメニュークラス. フレンド一覧の表示、選択したフレンドへのメール・Tell・パーティ招待、
/// チェックしたフレンドの解除を行う. フッターは解除ボタン1つ.
/// </summary>
public class FriendListMenu : ICommunityChildMenu, IPlayerListSelectorNotifier
{
    // ********************************************************************************
    // 列挙宣言
    // ********************************************************************************

    private enum MenuState
    {
        /// <summary>
        /// The starting value and the state after Hide.
        /// </summary>
        None,
        Select,
        /// <summary>
        /// Used while any dialog opened from this menu is up: friend window, confirm box, result
        /// box, mail or invite.
        /// </summary>
        Window,
        /// <summary>
        /// A server request is pending.
        /// </summary>
        Connection,
        /// <summary>
        /// Closing; a list reply arriving in this state marks the menu finished instead of
        /// unlocking it.
        /// </summary>
        Finalize
    }

    // ********************************************************************************
    // 変数宣言
    // ********************************************************************************

    private PlayerListSelector          player_list_selector;
    private FriendWindow                friend_window;
    private CommunityFooterMenu         footer_menu;
    private MailWindow                  mail_window;
    private ICommunityMenuStateNotifier menu_state_notifier;
    private ICommunityCategoryObject    category_object;

    /// <summary> キャッシュ（最後に表示したリスト） </summary>
    private PlayerListData[]            cache_list_datas;

    /// <summary> ウィンドウを開いたフレンド </summary>
    private PlayerListData              select_list_data;

    /// <summary>
    /// Starting at None means the first set_state to any other state runs its body, since an equal
    /// state returns early.
    /// </summary>
    private MenuState                   current_state = MenuState.None;

    // ********************************************************************************
    // プロパティ宣言
    // ********************************************************************************

    /// <summary>
    /// Only a cleared cache asks for an update, as in the played history menu.
    /// </summary>
    public bool hasNeedUpdateComm
    {
        get { return cache_list_datas == null; }
    }

    /// <summary>
    /// Cleared by Show and ListUpdate; set when FinalizeMenu runs or when a list reply arrives
    /// during Finalize.
    /// </summary>
    public bool isFinishedMenu { get; private set; }

    /// <summary>
    /// Tell を始めた時は、チャットを出すためにコミュニティメニューを閉じてもらう.
    /// </summary>
    public bool isCloseOwnerMenuRequest { get; private set; }

    // ********************************************************************************
    // プログラム
    // ********************************************************************************

    public FriendListMenu(
        PlayerListSelector _selector,
        FriendWindow _window,
        CommunityFooterMenu _footer_menu,
        MailWindow _mail_window,
        ICommunityMenuStateNotifier _menu_state_notifier,
        ICommunityCategoryObject _category_object)
    {
        player_list_selector = _selector;
        friend_window = _window;
        footer_menu = _footer_menu;
        mail_window = _mail_window;
        menu_state_notifier = _menu_state_notifier;
        category_object = _category_object;
    }

    /// <summary>
    /// Clearing the cache makes hasNeedUpdateComm true, and it makes the next Show request the list
    /// even when it asks for cached data.
    /// </summary>
    public void InitializeCacheData()
    {
        cache_list_datas = null;
        select_list_data = null;
    }

    /// <summary>
    /// Select では一覧と解除ボタン（チェックがある時だけ）を有効にし、それ以外では止める.
    /// None は通知しない.
    /// </summary>
    private void set_state(MenuState _state)
    {
        // An unchanged state returns early, so repeat calls neither notify again nor reset the
        // footer button.
        if (current_state == _state) {
            return;
        }

        switch (_state)
        {
        case MenuState.Select:
            player_list_selector.SetEnable(true);
            if (player_list_selector.hasCheckData) {
                footer_menu.SetMainButtonStatus(true);
            } else {
                footer_menu.SetMainButtonStatusDeactive();
            }
            if (menu_state_notifier != null) {
                menu_state_notifier.OnChangeButtonState(true);
            }
            break;

        case MenuState.Window:
        case MenuState.Connection:
        case MenuState.Finalize:
            player_list_selector.SetEnable(false);
            footer_menu.SetMainButtonStatus(false);
            if (menu_state_notifier != null) {
                menu_state_notifier.OnChangeButtonState(false);
            }
            break;

        default:
            player_list_selector.SetEnable(false);
            footer_menu.SetMainButtonStatus(false);
            break;
        }

        current_state = _state;
    }

    public void Show(bool _use_cache_data)
    {
        isFinishedMenu = false;
        isCloseOwnerMenuRequest = false;

        footer_menu.SetActive(true);
        // The footer is rebuilt as a single Delete button on every Show, wired to the removal
        // confirm, and the count starts at 0 until a list is known.
        footer_menu.Initialize(CommunityFooterMenu.ButtonType.One, false);
        footer_menu.SetMainButtonParameter(CommunityFooterMenu.ButtonType.One,
            Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Delete), on_select_footer_delete, false);
        footer_menu.SetMainMessage(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.DoCheckFriend));
        set_footer_friend_count(0);

        // Re-registered on each Show so that check, select and count events from the selector and
        // results from the friend window come to this menu.
        player_list_selector.RegisterNotifier(this);
        friend_window.RegisterFinishEvent(on_finish_friend_window);

        // The cache is used only when the caller asks for it and a list was saved; otherwise a
        // request goes out.
        if (_use_cache_data && cache_list_datas != null) {
            player_list_selector.ShowFriendList(cache_list_datas);
            set_footer_friend_count(player_list_selector.playerListCount);
            set_state(MenuState.Select);
        } else {
            // If the request is not accepted, the state stays as it was, which is None on a first
            // Show.
            request_friend_list();
        }
    }

    public void Hide()
    {
        footer_menu.SetActive(false);
        player_list_selector.Hide();
        // Forgets the friend whose window was opened, so a later window result finds no selection.
        select_list_data = null;
        set_state(MenuState.None);
    }

    public void ListUpdate()
    {
        isFinishedMenu = false;
        request_friend_list();
    }

    public void FinalizeMenu()
    {
        set_state(MenuState.Finalize);
        // Saves what the selector currently shows, so the next cached Show skips the request.
        cache_list_datas = player_list_selector.playerListDatas;
        isFinishedMenu = true;
    }

    // ------------------------------------------------
    // 通信
    // ------------------------------------------------

    private void request_friend_list()
    {
        // Connection is entered only when the request was accepted; a false return leaves the
        // state unchanged.
        bool _success = SingletonDeletable<FriendCommManager>.Instance.FriendListRequest(on_received_friend_list);
        if (_success) {
            set_state(MenuState.Connection);
        }
    }

    private void on_received_friend_list(CommunityRes _res_packet)
    {
        // A null reply, or one that yields no friend-list packet, unlocks the list with its old
        // contents.
        FriendListRes _packet = (_res_packet == null) ? null : _res_packet.CreateCommunityPacket<FriendListRes>();
        if (_packet == null) {
            set_state(MenuState.Select);
            return;
        }

        IFriend[] _friends = _packet.CreateFriendList();
        SingletonDeletable<FriendCommManager>.Instance.RegisterRetainResFriend(_friends);

        player_list_selector.ShowFriendList(_friends);
        // Re-cached right after showing, so the cache matches the screen.
        cache_list_datas = player_list_selector.playerListDatas;
        set_footer_friend_count(player_list_selector.playerListCount);

        // The reply is the end of a finalize update too.
        if (current_state == MenuState.Finalize) {
            // Returns without set_state, so the menu stays locked in Finalize.
            isFinishedMenu = true;
            return;
        }
        set_state(MenuState.Select);
    }

    private void set_footer_friend_count(int _count)
    {
        // Shows the count against the cap; for example, 12 friends with a FriendListMax of 50 give
        // 12/50.
        footer_menu.SetSubMessage(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.FriendCount),
            string.Format("{0}/{1}", _count, FriendParameter.FriendListMax));
    }

    // ------------------------------------------------
    // フッター
    // ------------------------------------------------

    private void on_select_footer_delete()
    {
        // Locks the list and footer before the confirm box, so checks cannot change while it is
        // open.
        set_state(MenuState.Window);
        play_se_enter();

        ParamMessageBox _param = new ParamMessageBox();
        _param.SetParameters(MessageBoxType.Selections2, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.CheckFriendDeleteMessage),
            true, ParamMessageBox.AlphaStrength.MIDDLE, UnityEngine.TextAnchor.MiddleCenter);
        _param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No), true, on_message_box_cancel, true);
        _param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes), true, on_select_yes_remove, false);
        _param.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);
        MessageBoxManager.Instance.CreateMessageBox(_param);
    }

    private void on_select_yes_remove()
    {
        play_se_enter();

        // The ids are read when Yes is chosen, not when the footer button was pressed.
        int[] _player_ids = player_list_selector.GetCheckPlayerIds();
        bool _success = SingletonDeletable<FriendCommManager>.Instance.FriendRemoveRequest(_player_ids, on_response_remove_friend);
        // A rejected request goes straight back to Select and leaves the checks in place.
        set_state(_success ? MenuState.Connection : MenuState.Select);
    }

    private void on_response_remove_friend(CommunityRes _res_packet)
    {
        RemoveFriendRes _packet = (_res_packet == null) ? null : _res_packet.CreateCommunityPacket<RemoveFriendRes>();
        if (_packet == null) {
            set_state(MenuState.Select);
            return;
        }

        // Only a Success result removes the checked rows and re-caches; any other result leaves
        // the list as it was.
        if (_packet.Result == RemoveFriendRes.ResultCode.Success) {
            player_list_selector.CheckPlayerDelete();
            cache_list_datas = player_list_selector.playerListDatas;
        }
        // Stays in Window while the result box is up; the callback given to the box is what
        // returns to Select.
        set_state(MenuState.Window);
        CommunityMessageBox.ShowReceivedRemoveFriend(_packet.Result, () => { set_state(MenuState.Select); });
    }

    // ------------------------------------------------
    // フレンドウィンドウ
    // ------------------------------------------------

    private void on_finish_friend_window(FriendWindow.ButtonType _button_type)
    {
        // Mail and Party open further dialogs whose callbacks later return to Select; Tell and any
        // other button return at once.
        switch (_button_type)
        {
        case FriendWindow.ButtonType.Mail:
            show_send_mail_window();
            break;

        case FriendWindow.ButtonType.Tell:
            if (select_list_data != null) {
                SingletonMonoBehaviour<UICommonChatWindow>.Instance.ForceSelectTellStartChat(select_list_data.playerId, select_list_data.playerName);
                // Set only when a friend is selected; with no selection, Tell just returns to
                // Select.
                isCloseOwnerMenuRequest = true;
            }
            set_state(MenuState.Select);
            break;

        case FriendWindow.ButtonType.Party:
            on_party_invite();
            break;

        default:
            set_state(MenuState.Select);
            break;
        }
    }

    private void show_send_mail_window()
    {
        if (select_list_data == null) {
            set_state(MenuState.Select);
            return;
        }
        // The callback passed here returns to Select when the mail window finishes; until then the
        // state is Window.
        mail_window.ShowSendMail(select_list_data.playerId, select_list_data.playerName, () => { set_state(MenuState.Select); });
        set_state(MenuState.Window);
    }

    private void on_party_invite()
    {
        if (select_list_data == null) {
            set_state(MenuState.Select);
            return;
        }
        // Copied to a local before the box opens, so the Yes callback still invites the same
        // player even if Hide clears select_list_data meanwhile.
        int _player_id = select_list_data.playerId;
        PartyMessageBox.ShowInviteRequest(select_list_data.playerName,
            () => {
                // The state stays Window until the reply arrives, and the reply handler returns to
                // Select.
                SingletonDeletable<PartyCommManager>.Instance.RequestInviteRequest(_player_id, on_response_party_invite_request, false);
            },
            () => { on_message_box_cancel(); });
    }

    private void on_response_party_invite_request(PartyRes _res_packet)
    {
        // A null reply returns to Select at once; otherwise the result box returns to Select from
        // its callback, and it is given the invite-success text.
        PartyInviteRes _packet = (_res_packet == null) ? null : _res_packet.CreatePartyPacket<PartyInviteRes>();
        if (_packet == null) {
            set_state(MenuState.Select);
            return;
        }
        PartyMessageBox.ShowReceiveCommon(_packet.Result, () => { set_state(MenuState.Select); },
            Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxInviteSuccess));
    }

    private void on_message_box_cancel()
    {
        play_se_cancel();
        set_state(MenuState.Select);
    }

    // ------------------------------------------------
    // IPlayerListSelectorNotifier
    // ------------------------------------------------

    public void OnCheckBoxChangeEvent()
    {
        // Check changes during a dialog, request or finalize are ignored, because
        // set_state(Select) reads hasCheckData again when the list unlocks.
        if (current_state != MenuState.Select) {
            return;
        }
        if (player_list_selector.hasCheckData) {
            footer_menu.SetMainButtonStatus(true);
        } else {
            footer_menu.SetMainButtonStatusDeactive();
        }
    }

    public void OnSelectContentEvent(PlayerListData _data)
    {
        // Entries without detail data cannot open the friend window, so selecting them does
        // nothing.
        if (_data == null || _data.friendDetailData == null) {
            return;
        }
        // Kept for the Mail, Tell and Party buttons of the window opened next.
        select_list_data = _data;
        friend_window.Show(_data.friendDetailData, FriendWindow.WindowType.Default);
        set_state(MenuState.Window);
    }

    public void OnPlayerCountChangeEvent(int _player_count)
    {
        // Keeps the footer count in step with the count the selector reports.
        set_footer_friend_count(_player_count);
    }

    // ------------------------------------------------
    // 効果音
    // ------------------------------------------------

    private void play_se_enter()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
    }

    private void play_se_cancel()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
    }
}
