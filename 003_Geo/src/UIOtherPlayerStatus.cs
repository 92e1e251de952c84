/*
 * Builds a panel about another player from an OtherPlayerInfoRes packet: base stats, placeholder
 * guild, class and skill text, and a vertical column of action buttons chosen by MenuType.
 * SetBaseStatus stores the player's id and name and the two callbacks. Then button_setting fills
 * the attached button slots from one of three parameter lists and centers them vertically. A press
 * comes back through on_button_select with the ButtonType as an int. Friend request and party
 * invite open a confirmation box and send a request, and tell opens a chat. Each flow calls
 * set_button_response at its end to register the response again, and the outside select callback
 * is told of every press.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using WordsAndText;
using Photon;
using Geo.Common.Packet;

public class UIOtherPlayerStatus : PageObjectBase
{
    /// <summary>
    /// Slot count the spacing is scaled against: lists shorter than this get wider gaps.
    /// </summary>
    private const int MAX_BUTTON_COUNT = 5;
    private const float BUTTON_VERTICAL_SPACE = 12f;

    [System.Serializable]
    public class AttachObject
    {
        public AttachLabel LabelGuild;
        public AttachLabel LabelClass;
        public AttachLabel LabelSkill;
        public Text GuildName;
        public Text ClassName;
        public Text SkillName;
        public UIOtherPlayerBaseStatus BaseStatus;
        public AttachCommonButtonWithText[] Buttons;
    }

    public enum ButtonType
    {
        /// <summary>
        /// Values are passed to SetResponse as an int and cast back in on_button_select, so each
        /// value must stay distinct.
        /// </summary>
        FriendRequest = 0,
        Tell,
        GuildInvite,
        PartyInvite,
        Block,
        Mail,
        Kick,
    }

    public enum MenuType
    {
        Default = 0,
        PartyLeader,
        PartyGuest,
    }

    [SerializeField] private AttachObject attach_object = null;

    /// <summary>
    /// Invoked by on_tell after a chat is started. When it is null, the Tell button's response is
    /// registered again instead.
    /// </summary>
    private System.Action close_request_callback = null;
    private System.Action<ButtonType> select_button_callback = null;
    /// <summary>
    /// Filled by button_setting with only the types currently shown. set_button_response skips any
    /// type that is not in it.
    /// </summary>
    private Dictionary<ButtonType, CommonButton> buttons = new Dictionary<ButtonType, CommonButton>();
    public int playerId { get; private set; }
    public string playerName { get; private set; }

    void Awake()
    {
        attach_object.LabelClass.LabelSetting();
        attach_object.LabelGuild.LabelSetting();
        attach_object.LabelSkill.LabelSetting();
    }

    public void SetBaseStatus(MenuType _menu_type, OtherPlayerInfoRes _packet, System.Action _close_request_callback, System.Action<ButtonType> _select_button_callback)
    {
        this.close_request_callback = _close_request_callback;
        this.select_button_callback = _select_button_callback;
        this.playerId = _packet.PlayerId;
        this.playerName = _packet.Name;

        // Guild, class and skill are not read from the packet; all three show the same NonCategory
        // text.
        string non_category = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.NonCategory);
        attach_object.GuildName.text = non_category;
        attach_object.ClassName.text = non_category;
        attach_object.SkillName.text = non_category;

        // The buttons are rebuilt on every call, dropping the mappings from any previous menu
        // type.
        button_setting(_menu_type);

        attach_object.BaseStatus.SetStatus(
            _packet.Power.Base,
            _packet.Technique.Base,
            _packet.Mind.Base,
            _packet.Vitality.Base,
            _packet.Intelligence.Base,
            _packet.Luck.Base,
            _packet.CurrentLevel
        );
    }

    private void button_setting(MenuType _menu_type)
    {
        List<ButtonParameter> parameter = null;

        // Cleared first so that types from a previous menu do not stay mapped to reused slots.
        buttons.Clear();

        switch (_menu_type)
        {
            case MenuType.Default:      parameter = default_button_parameters();        break;
            case MenuType.PartyLeader:  parameter = party_leader_button_parameters();   break;
            case MenuType.PartyGuest:   parameter = party_guest_button_parameters();    break;
        }

        // Slots past the list length, or every slot when the menu type matched no case, are
        // hidden.
        for (int i = 0; i < attach_object.Buttons.Length; ++i)
        {
            if (parameter == null)
            {
                attach_object.Buttons[i].Button.gameObject.SetActive(false);
                continue;
            }

            if (i >= parameter.Count)
            {
                attach_object.Buttons[i].Button.gameObject.SetActive(false);
                continue;
            }

            buttons[parameter[i].ButtonType] = attach_object.Buttons[i].Button;
            attach_object.Buttons[i].Button.gameObject.SetActive(true);
            attach_object.Buttons[i].Text.text = parameter[i].ButtonName;

            if (parameter[i].IsEnable)
            {
                // Only enabled entries get on_button_select. Every list below passes true.
                attach_object.Buttons[i].Button.SetResponse(on_button_select, (int)parameter[i].ButtonType);
            }
            else
            {
                attach_object.Buttons[i].Button.SetDeactive();
            }

            attach_object.Buttons[i].Button.SetDestinationColor();

            RectTransform rect = attach_object.Buttons[i].Button.GetComponent<RectTransform>();

            Vector2 pos = rect.anchoredPosition;
            // Because i is below parameter.Count, i % Count equals i. Subtracting the middle index
            // centers the column: three buttons give -1, 0, 1 and four give -1.5, -0.5, 0.5, 1.5.
            float vertical_num = (i % parameter.Count) - ((parameter.Count - 1) / 2f);
            float vertical_space = rect.sizeDelta.y + BUTTON_VERTICAL_SPACE;
            // Example with a button 60 units tall: three buttons give 60 + 12 + 2*12 = 96, so y is
            // 96, 0, -96. Four buttons give 84, so y is 126, 42, -42, -126.
            vertical_space += (MAX_BUTTON_COUNT - parameter.Count) * BUTTON_VERTICAL_SPACE;
            // Negated so the first entry in the list sits highest.
            pos.y = vertical_space * vertical_num * -1;

            rect.anchoredPosition = pos;
        }
    }

    private struct ButtonParameter
    {
        public string ButtonName;
        public ButtonType ButtonType;
        public bool IsEnable;

        public ButtonParameter(string _button_name, ButtonType _type, bool _is_enable = true)
        {
            this.ButtonName = _button_name;
            this.ButtonType = _type;
            this.IsEnable = _is_enable;
        }
    }

    private List<ButtonParameter> default_button_parameters()
    {
        List<ButtonParameter> parameters = new List<ButtonParameter>();

        // The order of these entries is the top-to-bottom order of the slots.
        parameters.Add(new ButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.FriendRequest), ButtonType.FriendRequest, true));
        parameters.Add(new ButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.SendTell), ButtonType.Tell, true));
        parameters.Add(new ButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.InviteParty), ButtonType.PartyInvite, true));

        return parameters;
    }

    private List<ButtonParameter> party_leader_button_parameters()
    {
        List<ButtonParameter> parameters = new List<ButtonParameter>();

        parameters.Add(new ButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.FriendRequest), ButtonType.FriendRequest, true));
        parameters.Add(new ButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.SendTell), ButtonType.Tell, true));
        // The leader menu replaces party invite with kick and adds mail, for four entries.
        parameters.Add(new ButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Kick), ButtonType.Kick, true));
        parameters.Add(new ButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.SendMail), ButtonType.Mail, true));

        return parameters;
    }

    private List<ButtonParameter> party_guest_button_parameters()
    {
        List<ButtonParameter> parameters = new List<ButtonParameter>();

        parameters.Add(new ButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.FriendRequest), ButtonType.FriendRequest, true));
        parameters.Add(new ButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.SendTell), ButtonType.Tell, true));
        // The guest menu has mail where the default menu has party invite.
        parameters.Add(new ButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.SendMail), ButtonType.Mail, true));

        return parameters;
    }

    public override void OnChangePageNotifier(bool _is_active)
    {
        
    }

    private void set_button_response(ButtonType _button_type)
    {
        // Types not shown in the current menu are ignored.
        if (!buttons.ContainsKey(_button_type)) return;
        buttons[_button_type].SetResponse(on_button_select, (int)_button_type);
    }

    private void on_button_select(int _button_number)
    {
        ButtonType type = (ButtonType)_button_number;

        switch (type)
        {
            case ButtonType.FriendRequest:      on_friend_request();            break;
            case ButtonType.Tell:               on_tell();                      break;
            // Guild invite and block only reach the outside callback. No local action or response
            // registration happens for them.
            case ButtonType.GuildInvite:        break;
            case ButtonType.PartyInvite:        on_party_invite();              break;
            case ButtonType.Block:              break;
            // Mail and kick have no local flow, so the response is registered again at once and
            // the outside callback handles the rest.
            case ButtonType.Mail:
            case ButtonType.Kick:
                set_button_response(type);
                break;
        }

        // Runs after the local handler returns, so for friend request and party invite it fires
        // once the confirmation box has been requested, not after the player answers it.
        if (select_button_callback != null)
        {
            select_button_callback(type);
        }
    }

    private void on_finish_friend_request()
    {
        play_se_enter();
        set_button_response(ButtonType.FriendRequest);
    }

    private void on_tell()
    {
        play_se_enter();
        SingletonMonoBehaviour<UICommonChatWindow>.Instance.ForceSelectTellStartChat(this.playerId, this.playerName);

        // Either the panel is asked to close, or the Tell button is made to respond again.
        if (close_request_callback != null)
        {
            close_request_callback();
        }
        else
        {
            set_button_response(ButtonType.Tell);
        }
    }

    private void on_guild_invite()
    {
        play_se_enter();
        set_button_response(ButtonType.GuildInvite);
    }

    private void on_party_invite()
    {
        play_se_enter();
        PartyMessageBox.ShowInviteRequest(this.playerName,
            () =>
            {
                // Sent only on confirmation. The answer is delivered to
                // on_response_party_invite_request.
                SingletonDeletable<PartyCommManager>.Instance.RequestInviteRequest(this.playerId, on_response_party_invite_request, true);
            },
            () =>
            {
                // Cancelling registers the button again and plays the cancel sound.
                set_button_response(ButtonType.PartyInvite);
                on_message_box_cancel();
            }
        );
    }

    private void on_response_party_invite_request(PartyRes _res_packet)
    {
        // A null packet or a failed conversion ends the flow here, with no result box.
        if (_res_packet == null) return;
        PartyInviteRes response = _res_packet.CreatePartyPacket<PartyInviteRes>();
        if (response == null) return;

        // The result box is given on_finish_party_invite_request as its finishing callback, which
        // plays the enter sound and registers the button again.
        PartyMessageBox.ShowReceiveCommon(response.Result, on_finish_party_invite_request, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(PartyMenuID.MessageBoxInviteSuccess));
    }

    private void on_finish_party_invite_request()
    {
        play_se_enter();
        set_button_response(ButtonType.PartyInvite);
    }

    private void on_user_block()
    {
        play_se_enter();
        set_button_response(ButtonType.Block);
    }

    private void on_friend_request()
    {
        play_se_enter();
        CommunityMessageBox.ShowFriendRequest(
            this.playerName,
            () =>
            {
                // Sent only on confirmation. The answer is delivered to
                // on_response_friend_request.
                SingletonDeletable<FriendCommManager>.Instance.RequestFriendRequest(this.playerId, on_response_friend_request);
            },
            () =>
            {
                set_button_response(ButtonType.FriendRequest);
                on_message_box_cancel();
            }
        );
    }

    private void on_response_friend_request(CommunityRes _res_packet)
    {
        if (_res_packet == null) return;
        RequestFriendRes response = _res_packet.CreateCommunityPacket<RequestFriendRes>();
        if (response == null) return;

        // on_finish_friend_request is passed as the finishing callback; it plays the enter sound
        // and registers the button again.
        CommunityMessageBox.ShowReceiveFrinedRequest(response.Result, on_finish_friend_request);
    }

    private void show_select_message_box(string _message, System.Action _yes_callback)
    {
        ParamMessageBox param = new ParamMessageBox();

        // Two-choice box. No is added first and plays the cancel sound, and Yes calls
        // _yes_callback.
        param.SetParameters(MessageBoxType.Selections2, _message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
        param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.No), true, on_message_box_cancel, false);
        param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Yes), true, () => { _yes_callback(); }, false);
        param.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);

        SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param);
    }

    private void show_finish_message_box(string _message, System.Action _finish_callback)
    {
        ParamMessageBox param = new ParamMessageBox();

        // One-choice box whose Close button calls _finish_callback.
        param.SetParameters(MessageBoxType.Selections1, _message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
        param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Close), true, () => { _finish_callback(); }, false);
        param.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);

        SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param);
    }

    private void on_message_box_cancel()
    {
        play_se_cancel();
    }

    private void play_se_enter()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
    }

    private void play_se_cancel()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
    }
}
