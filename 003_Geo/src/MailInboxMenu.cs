/*
 * Drives one inbox screen of the mail menu, showing either player mail or admin mail depending on
 * the type fixed at construction. Show sets up the footer buttons, then either restores cached
 * list data or asks MailCommManager for the inbox. The reply callback fills the list selector,
 * caches the list, updates the footer count and check button, and returns to Select unless a
 * notification box opens. The footer read button opens a Yes/No box: for player mail Yes changes
 * read status locally, and for admin mail it leads to an item-get request, with a second
 * confirmation first when the selector reports an overflow. Menu state moves between Select,
 * Window and ConnectionMail around these steps.
 */
using Geo.Common;
using Geo.Common.Packet;
using WordsAndText;

public class MailInboxMenu : MailBoxMenuBase
{
    public enum MailInboxMenuType
    {
        ReceivedPlayer,//受信済み(プレイヤー)
        Admin,         //受信済み（運営）
    }

    /// <summary>
    /// Fixed at construction; it chooses the footer button slots and texts, the inbox type sent to
    /// the server, and what the read button does.
    /// </summary>
    private readonly MailInboxMenuType menu_type;

    public MailInboxMenu(
        MailInboxMenuType        _menu_type,
        MailListSelector         _mail_list_selector,
        CommunityFooterMenu      _footer_menu,
        ICommunityCategoryObject _category_object,
        ICommunityMenuStateNotifier _menu_state_notifier)
        : base(
            _mail_list_selector,
            _footer_menu,
            _category_object,
            _menu_state_notifier)
    {
        this.menu_type = _menu_type;
    }

    public override void Show(bool _use_cache_data)
    {
        base.Show(_use_cache_data);

        // The footer is initialized for a two-button layout before any button parameters are set,
        // so the calls below fill that layout.
        this.footerMenu.Initialize(CommunityFooterMenu.ButtonType.Two, true);

        // The read button goes in the Main slot for player mail and in Button1 for admin mail; its
        // label is the admin-mail read text for Admin and the already-read text otherwise.
        CommunityFooterMenu.ButtonType button_type =
            (this.menu_type == MailInboxMenuType.ReceivedPlayer)
                ? CommunityFooterMenu.ButtonType.Main
                : CommunityFooterMenu.ButtonType.Button1;

        string button_text =
            Singleton<TextDataManager>.Instance.GetChoiceText(
                (this.menu_type == MailInboxMenuType.Admin) 
                ? ChoiceTextID.ReadAdminMail : ChoiceTextID.AreadyRead);

        this.footerMenu.SetMainButtonParameter(button_type, button_text, this.on_select_footer_already_read, false);
        this.footerMenu.SetMainMessage(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.DoCheckMail));

        // The delete button's slot comes from casting an integer to ButtonType: player mail gets
        // the slot whose value is 1, admin mail the slot whose value is 0.
        int index = this.menu_type == MailInboxMenuType.ReceivedPlayer ? 1 : 0;
        CommunityFooterMenu.ButtonType type = (CommunityFooterMenu.ButtonType)index;

        this.footerMenu.SetMainButtonParameter(
            type,
            Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Delete),
            this.on_select_footer_delete, 
            false);

        this.footerMenu.SetCheckButtonParameter(this.on_select_footer_check, false);

        // Sets a starting footer count before any list data exists; set_mail_elements overwrites
        // it with the selector's total once a reply arrives.
        set_footer_mail_count(0, 50);

        // With cache data the list is restored locally for the Inbox mail box type and no request
        // is sent; otherwise a fresh inbox request is made.
        if (_use_cache_data)
        {
            this.set_mail_list_cache_data(Geo.Common.GameParameter.MailBoxType.Inbox);
        }
        else
        {
            this.request_mail_inbox_list();
        }
    }

    public override void ListUpdate()
    {
        base.ListUpdate();

        // Always asks the server again rather than using cached data.
        this.request_mail_inbox_list();
    }

    public override void FinalizeMenu() 
    {
        base.FinalizeMenu();
    }

    //------------------------------------------------
    private void set_mail_elements(GameParameter.MailElement[] _mail_elements)
    {
        // Reached only from a successful inbox reply; the list is shown and then cached before the
        // footer is updated from the selector's totals.
        this.mailListSelector.ShowMailInbox(_mail_elements);

        this.set_caceh_mail_box_data();

        this.set_footer_mail_count( this.mailListSelector.mailTotalCount );

        // The check button is active only when at least one unlocked mail exists, which matches
        // MailListObject refusing to toggle locked rows.
        if( this.mailListSelector.hasNotLockedMails )
        {
            this.footerMenu.SetCheckButtonStatus(true);
        }
        else
        {
            this.footerMenu.SetCheckButtonStatusDeactive();
        }

        // If a notification box opens, the state is left unchanged here; otherwise the menu
        // returns to Select.
        bool window_state = this.show_mail_notification_message_box();

        if( !window_state )
        {
            this.set_state(MenuState.Select);
        }
    }

    private void on_select_footer_already_read()
    {
        this.play_se_enter();

        // Window state is set before the box is created, so the menu is not in Select while the
        // dialog is open.
        this.set_state(MenuState.Window);

        ParamMessageBox messageBoxParam = new ParamMessageBox();

        MenuTextID menu_text_id
            = (this.menu_type == MailInboxMenuType.Admin) 
                ? MenuTextID.GetMailAlertMessage : MenuTextID.DoMarkAtReadMailMessage;

        string message
            = Singleton<TextDataManager>.Instance.GetMenuTextData(menu_text_id);

        messageBoxParam.SetParameters(MessageBoxType.Selections2, message, true, ParamMessageBox.AlphaStrength.MIDDLE, UnityEngine.TextAnchor.MiddleCenter);

        // No runs the shared cancel handler; Yes runs on_select_already_read.
        messageBoxParam.AddButtonParamater(
            Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.No),
            true,
            this.on_select_footer_cancel, true);
        messageBoxParam.AddButtonParamater(
            Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Yes),
            true,
            this.on_select_already_read, false);

        SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(messageBoxParam);
    }

    private void on_select_already_read()
    {
        this.play_se_enter();

        // Admin mail shows a second confirmation when the selector reports the overflow condition
        // and otherwise sends the item-get request directly; player mail calls
        // CheckMailChangeAlreadyReadStatus and returns to Select at once, with no request sent
        // here.
        if( this.menu_type == MailInboxMenuType.Admin )
        {
            if( this.mailListSelector.IsGetItemOverflowTaldavexCredit() )
            {
                this.show_fenfir_credit_overflow();
            }
            else
            {
                this.get_item_mails_request();
            }
        }
        else
        {
            this.mailListSelector.CheckMailChangeAlreadyReadStatus();
            this.set_state(MenuState.Select);
        }
    }

    private void show_fenfir_credit_overflow()
    {
        ParamMessageBox messageBoxParam = new ParamMessageBox();

        MenuTextID menu_text_id = MenuTextID.GetItemOverflowFCMessage;

        string message = Singleton<TextDataManager>.Instance.GetMenuTextData(menu_text_id);

        messageBoxParam.SetParameters(MessageBoxType.Selections2, message, true, ParamMessageBox.AlphaStrength.MIDDLE, UnityEngine.TextAnchor.MiddleCenter);

        messageBoxParam.AddButtonParamater(
            Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.No),
            true,
            this.on_select_footer_cancel, true);

        messageBoxParam.AddButtonParamater(
            Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Yes),
            true,
            this.on_select_yes_overflow_fenfir_credit, false);

        // This confirmation is created with overwrite enabled while the menu is still in the
        // Window state set for the first box.
        messageBoxParam.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);

        SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(messageBoxParam);
    }

    private void on_select_yes_overflow_fenfir_credit()
    {
        // Yes on the overflow box continues with the same request as the path without overflow.
        this.play_se_enter();

        this.get_item_mails_request();
    }

    private void get_item_mails_request()
    {
        // If the request cannot be sent the menu goes back to Select; on success the state is left
        // as it is.
        bool result = this.mailListSelector.SendGetItemMailsRequest();

        if( !result )
        {
            this.set_state(MenuState.Select);
        }
    }

    //------------------------------------------------
    // 通信（リスト取得）
    //------------------------------------------------
    private void request_mail_inbox_list()
    {
        // Maps the menu type to the request's inbox type; an unmatched value returns without
        // sending anything.
        MailInboxReq.InboxType type;
        switch( this.menu_type )
        {
        case MailInboxMenuType.ReceivedPlayer:
            type = MailInboxReq.InboxType.Player;
            break;
        case MailInboxMenuType.Admin:
            type = MailInboxReq.InboxType.Admin;
            break;
        default:
            return;
        }

        bool result = SingletonDeletable<MailCommManager>.Instance.MailInboxRequest(type, this.on_received_mail_inbox_list);

        // ConnectionMail is set only when the request was accepted; otherwise the state is
        // unchanged.
        if( result )
        {
            // 通信中
            this.set_state(MenuState.ConnectionMail);
        }
    }

    private void on_received_mail_inbox_list(MailRes _res_packet)
    {
        // A null packet, a failed conversion or a non-Success result code each return without
        // touching the list or the menu state.
        if( _res_packet == null )
        {
            return;
        }

        MailInboxRes res = _res_packet.CreateMailPacket<MailInboxRes>();

        if( res == null )
        {
            return;
        }

        if( res.Result != MailInboxRes.ResultCode.Success )
        {
            return;
        }

        this.set_mail_elements(res.GetMails());
    }

}
