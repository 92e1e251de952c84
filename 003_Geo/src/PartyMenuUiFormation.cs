/*
 * Drives the party formation panel: the constructor fills the fixed labels, sets every member slot
 * to the empty text, registers the buttons and finds the FriendListWindow beside the panel.
 * AllShow and UpdateMember both rebuild the four member slots through the static PartyMemberList.
 * They pass true as its second argument when PartyManager reports the local position as Leader or
 * when recruiting. PartyMemberList reads PartyManager's partyMemberMyTop and partyMember lists and
 * may hand back the Text of one empty slot, which the instance keeps in empty_button_text.
 * UpdateEmptyText then switches that Text between the empty and invite wording on each call,
 * storing the step in empty_text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using WordsAndText;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.MasterData;

/// <summary>
/// ロビー編成UIの制御
/// </summary>
public class PartyMenuUiFormation : PartyMenuUiBase
{

    /// <summary>
    /// パネルのパス
    /// </summary>
    public override string PATH
    {
        get
        {
            return "PanelFormation";
        }
    }


    /// <summary>
    /// 空の文字列の変遷
    /// </summary>
    public enum EmptyText
    {
        Empty,
        Invite,
        /// <summary>
        /// Max counts the real states and serves as the modulus in UpdateEmptyText, so it must stay
        /// last; a new wording needs a member placed before it and a matching case in that switch.
        /// </summary>
        Max,
    }

    /// <summary>
    /// 編成チームの色
    /// </summary>
    private static readonly Color COLOR_LEADER_BG = new Color32(120, 35, 35, 255);
    private static readonly Color COLOR_GUEST1_BG = new Color32(15, 70, 100, 255);
    private static readonly Color COLOR_GUEST2_BG = new Color32(70, 60, 10, 255);
    private static readonly Color COLOR_GUEST3_BG = new Color32(75, 75, 25, 255);
    /// <summary>
    /// Icon colours follow the same order as the background colours: PartyMemberList picks both by
    /// a player's index in partyMember, where index 0 gets the leader entries and 1 to 3 the guest
    /// entries.
    /// </summary>
    private static readonly Color COLOR_LEADER_ICON = new Color32(255, 85, 85, 255);
    private static readonly Color COLOR_GUEST1_ICON = new Color32(60, 180, 245, 255);
    private static readonly Color COLOR_GUEST2_ICON = new Color32(235, 200, 55, 255);
    private static readonly Color COLOR_GUEST3_ICON = new Color32(95, 190, 40, 255);

    private const string PATH_TITLE_TEXT = "Title/Text";

    private const string PATH_LEADERSKILL_ROOT = "LeaderSkill";

    private const string PATH_LEADERSKILL_LABEL_TEXT = "LeaderSkill/Label/Text";
    private const string PATH_LEADERSKILL_VALUE_TEXT = "LeaderSkill/Value/Text";

    private const string PATH_PASSWORD_ROOT = "Password";

    private const string PATH_PASSWORD_LABEL_TEXT = "Password/Label/Text";
    private const string PATH_PASSWORD_VALUE_TEXT = "Password/Value/Text";

    /// <summary>
    /// The Member_0 to Member_3 paths describe four fixed slots; PartyMemberList loops exactly four
    /// times over arrays built from these constants, so the panel must hold all four children.
    /// </summary>
    private const string PATH_MEMBER_0_POSITION_TEXT = "MemberList/Member_0/Position/Text";
    private const string PATH_MEMBER_0_NAME_TEXT = "MemberList/Member_0/Name/Text";
    private const string PATH_MEMBER_1_POSITION_TEXT = "MemberList/Member_1/Position/Text";
    private const string PATH_MEMBER_1_NAME_TEXT = "MemberList/Member_1/Name/Text";
    private const string PATH_MEMBER_2_POSITION_TEXT = "MemberList/Member_2/Position/Text";
    private const string PATH_MEMBER_2_NAME_TEXT = "MemberList/Member_2/Name/Text";
    private const string PATH_MEMBER_3_POSITION_TEXT = "MemberList/Member_3/Position/Text";
    private const string PATH_MEMBER_3_NAME_TEXT = "MemberList/Member_3/Name/Text";

    private const string PATH_MEMBER_0_POSITION_BG = "MemberList/Member_0/Position/BG";
    private const string PATH_MEMBER_0_POSITION_ICON = "MemberList/Member_0/Position/Icon";
    private const string PATH_MEMBER_0_NAME_FRIEND_ICON = "MemberList/Member_0/Name/IconFriend";
    private const string PATH_MEMBER_0_NAME_FRIEND_ICON2 = "MemberList/Member_0/Name/IconFriend2";
    private const string PATH_MEMBER_1_POSITION_BG = "MemberList/Member_1/Position/BG";
    private const string PATH_MEMBER_1_POSITION_ICON = "MemberList/Member_1/Position/Icon";
    private const string PATH_MEMBER_1_NAME_FRIEND_ICON = "MemberList/Member_1/Name/IconFriend";
    private const string PATH_MEMBER_1_NAME_FRIEND_ICON2 = "MemberList/Member_1/Name/IconFriend2";
    private const string PATH_MEMBER_2_POSITION_BG = "MemberList/Member_2/Position/BG";
    private const string PATH_MEMBER_2_POSITION_ICON = "MemberList/Member_2/Position/Icon";
    private const string PATH_MEMBER_2_NAME_FRIEND_ICON = "MemberList/Member_2/Name/IconFriend";
    private const string PATH_MEMBER_2_NAME_FRIEND_ICON2 = "MemberList/Member_2/Name/IconFriend2";
    private const string PATH_MEMBER_3_POSITION_BG = "MemberList/Member_3/Position/BG";
    private const string PATH_MEMBER_3_POSITION_ICON = "MemberList/Member_3/Position/Icon";
    private const string PATH_MEMBER_3_NAME_FRIEND_ICON = "MemberList/Member_3/Name/IconFriend";
    private const string PATH_MEMBER_3_NAME_FRIEND_ICON2 = "MemberList/Member_3/Name/IconFriend2";

    public const string NAME_BUTTON_RELEASE = "ButtonRelease";
    public const string NAME_BUTTON_EXIT = "ButtonExit";
    /// <summary>
    /// Buttons exist on the name roots of slots 1 to 3 only, matching PartyMemberList, whose empty
    /// slot always follows at least one listed member or is slot 1, so slot 0 never becomes the
    /// empty slot.
    /// </summary>
    public const string NAME_MEMBER_1_NAME_ROOT = "MemberList/Member_1/Name";
    public const string NAME_MEMBER_2_NAME_ROOT = "MemberList/Member_2/Name";
    public const string NAME_MEMBER_3_NAME_ROOT = "MemberList/Member_3/Name";
    public const string NAME_BUTTON_UPDATE = "ButtonUpdate";

    private const string PATH_MEMBER_0_ROOT = "MemberList/Member_0";
    private const string PATH_MEMBER_1_ROOT = "MemberList/Member_1";
    private const string PATH_MEMBER_2_ROOT = "MemberList/Member_2";
    private const string PATH_MEMBER_3_ROOT = "MemberList/Member_3";

    /// <summary>
    /// Looked up once in the constructor; ShowInviteFieldListWindow checks it for null before use.
    /// </summary>
    private FriendListWindow friend_list_window;
    public static float EMPTY_TEXT_CHANGE_TIME = 1.0f;
    /// <summary>
    /// Current step of the empty-slot wording cycle; only UpdateEmptyText advances it, and
    /// rebuilding the slot list does not reset it.
    /// </summary>
    private EmptyText empty_text = EmptyText.Empty;
    /// <summary>
    /// Text of the slot now showing the empty or invite wording, or null when no such slot is
    /// drawn; PartyMemberList sets it through set_empty_button_text.
    /// </summary>
    private Text empty_button_text = null;

    /// <summary>
    /// 初期化
    /// </summary>
    public PartyMenuUiFormation(GameObject _parent_gameobject)
        : base(_parent_gameobject)
    {
        //編成
        set_text(
            PATH_TITLE_TEXT,
            TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.MenuPartyFormation));

        // TGS 2016 出展版ではリーダースキルを非表示
        if (PartyOption.PARTY_TGS_2016)
        {
            Hide(PATH_LEADERSKILL_ROOT);
        }
        else
        {
            //リーダースキル効果
            set_text(
                PATH_LEADERSKILL_LABEL_TEXT,
                TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.MenuLeaderSkillEffect));
            
        }

        //合言葉
        set_text(
            PATH_PASSWORD_LABEL_TEXT,
            TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.MenuPartyNoEnglish));
        // The password value and position labels start as TextNull; AllShow fills the password,
        // and PartyMemberList fills the labels.
        set_text(PATH_PASSWORD_VALUE_TEXT, TextNull);

        //ポジション
        set_text(PATH_MEMBER_0_POSITION_TEXT, TextNull);
        set_text(PATH_MEMBER_1_POSITION_TEXT, TextNull);
        set_text(PATH_MEMBER_2_POSITION_TEXT, TextNull);
        set_text(PATH_MEMBER_3_POSITION_TEXT, TextNull);

        //リーダー
        set_text(PATH_MEMBER_0_NAME_TEXT, TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.CommonEmpty));
        // All four name fields show the empty text until the first AllShow or UpdateMember
        // rebuilds the slots.
        set_text(PATH_MEMBER_1_NAME_TEXT, TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.CommonEmpty));
        set_text(PATH_MEMBER_2_NAME_TEXT, TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.CommonEmpty));
        set_text(PATH_MEMBER_3_NAME_TEXT, TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.CommonEmpty));


        make_button(NAME_BUTTON_RELEASE, string.Empty, "Text");
        make_button(NAME_BUTTON_EXIT, string.Empty, "Text");
        make_button(NAME_MEMBER_1_NAME_ROOT, string.Empty, "Text");
        make_button(NAME_MEMBER_2_NAME_ROOT, string.Empty, "Text");
        make_button(NAME_MEMBER_3_NAME_ROOT, string.Empty, "Text");
        make_button(NAME_BUTTON_UPDATE, string.Empty, "Text");

        // Transform.Find returns null when no sibling named FriendListWindow exists under the
        // panel's parent, and the chained gameObject access then throws, so that sibling must be
        // present when the panel is built.
        friend_list_window = root_object.transform.parent.Find("FriendListWindow").gameObject.GetComponent<FriendListWindow>();
    }

    /// <summary>
    /// 全表示
    /// </summary>
    public void AllShow(bool _recruit)
    {
        base.AllShow();

        // Being the leader or recruiting picks the branch that, when partyMemberMyTop is empty,
        // still draws the local player as leader plus one empty slot; both calls pass
        // set_empty_button_text so the empty slot's Text is captured.
        if (SingletonMonoBehaviour<PartyManager>.Instance.GetMyPosition() == PartyManager.Position.Leader
            || (_recruit))
        {
            PartyMemberList(
                 root_object,
                 true,
                 set_empty_button_text);
        }
        else
        {
            PartyMemberList(
                            root_object,
                            false,
                            set_empty_button_text);
        }

        // The password row is shown only when recruiting; if PartyManager.Password is null, a
        // placeholder line from the menu text data is shown instead.
        if (_recruit)
        {
            get_gameobject(PATH_PASSWORD_ROOT).SetActive(true);
            if (SingletonMonoBehaviour<PartyManager>.Instance.Password != null)
            {
                set_text(
                        PATH_PASSWORD_VALUE_TEXT,
                        SingletonMonoBehaviour<PartyManager>.Instance.Password);
            }
            else
            {
                set_text(
                        PATH_PASSWORD_VALUE_TEXT,
                        TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.MenuDefaultLine5));
            }
        }
        else
        {
            get_gameobject(PATH_PASSWORD_ROOT).SetActive(false);
        }
    }

    /// <summary>
    /// 全表示
    /// </summary>
    public override void AllShow()
    {
        // The parameterless form never recruits, so the password row ends up hidden.
        this.AllShow(false);
    }

    /// <summary>
    /// フレンドウィンドウを表示
    /// </summary>
	public void ShowInviteFieldListWindow()
    {
        // Does nothing if the FriendListWindow component was not found in the constructor.
        if (null != friend_list_window)
        {
            friend_list_window.ShowFriendRequest(FriendListWindow.MenuType.PartyInvite);
        }
    }

    /// <summary>
    /// 空ボタンのテキストを変える
    /// </summary>
	public void UpdateEmptyText()
    {
        // Passes the field by ref so the static overload can store the advanced step back into
        // this instance.
        UpdateEmptyText(empty_button_text, ref empty_text);
    }

    /// <summary>
    /// 空ボタンのテキストを変える
    /// </summary>
    public static void UpdateEmptyText(Text _empty_button_text, ref EmptyText empty_text)
    {
        // With no empty slot on screen the step is not advanced, so the cycle carries on from
        // where it stopped once a slot appears again.
        if (null == (_empty_button_text))
        {
            return;
        }

        // Example: Empty (0) + 1 = 1, 1 % 2 = 1 gives Invite; Invite (1) + 1 = 2, 2 % 2 = 0 gives
        // Empty again, so the two wordings alternate on each call.
        empty_text = (EmptyText)(((int)empty_text + 1) % (int)EmptyText.Max);

        // The modulus keeps Max out of reach, so these two cases cover every value the switch can
        // see.
        switch (empty_text)
        {
            case EmptyText.Empty:
                _empty_button_text.text = TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.CommonEmpty);
                break;
            case EmptyText.Invite:
                _empty_button_text.text = TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.MenuEmptyInvite);
                break;
        }
    }

    /// <summary>
    /// 空ボタンのテキスト参照を受け取る
    /// </summary>
    /// <param name="_empty_button_text"></param>
    private void set_empty_button_text(Text _empty_button_text)
    {
        // PartyMemberList calls this with null at the start of each rebuild and then with at most
        // one slot's Text, so the field always refers to the latest build.
        this.empty_button_text = _empty_button_text;
    }

    /// <summary>
    /// パーティメンバ情報を更新
    /// </summary>
    /// <param name="_gameobject_root">メンバーリストのルートオブジェクト</param>
    /// <param name="_is_reader">リーダーかどうか</param>
    /// <param name="_set_empty_button_text">空ボタンのテキスト参照を受け取る処理</param>
    public static void PartyMemberList(GameObject _gameobject_root, bool _is_reader, System.Action<UnityEngine.UI.Text> _set_empty_button_text = null)
    {
        // Parallel tables in which index k refers to the Member_k slot, while position_name_list,
        // member_bg and member_icon are indexed by a player's place in partyMember, not by slot.
        string[] position_text = {    
                              PATH_MEMBER_0_POSITION_TEXT,
                              PATH_MEMBER_1_POSITION_TEXT,
                              PATH_MEMBER_2_POSITION_TEXT,
                              PATH_MEMBER_3_POSITION_TEXT       
                             };
        string[] name_text =
                                 {
                                PATH_MEMBER_0_NAME_TEXT,
                                PATH_MEMBER_1_NAME_TEXT,
                                PATH_MEMBER_2_NAME_TEXT,
                                PATH_MEMBER_3_NAME_TEXT
                            };
        // Each guest label uses the same format text with 1, 2 or 3 passed as its first argument.
        string[] position_name_list = 
                                 {
                                TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.MenuLeaderEnglish),
                                string.Format(TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.MenuGuestEnglishNum), 1),
                                string.Format(TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.MenuGuestEnglishNum), 2),
                                string.Format(TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.MenuGuestEnglishNum), 3)
                            };
        string[] position_bg =
                                { 
                                PATH_MEMBER_0_POSITION_BG,
                                PATH_MEMBER_1_POSITION_BG,
                                PATH_MEMBER_2_POSITION_BG,
                                PATH_MEMBER_3_POSITION_BG
                             };
        string[] position_icon =
                                { 
                                PATH_MEMBER_0_POSITION_ICON,
                                PATH_MEMBER_1_POSITION_ICON,
                                PATH_MEMBER_2_POSITION_ICON,
                                PATH_MEMBER_3_POSITION_ICON
                             };
        string[] friend_icon =
                                { 
                                PATH_MEMBER_0_NAME_FRIEND_ICON,
                                PATH_MEMBER_1_NAME_FRIEND_ICON,
                                PATH_MEMBER_2_NAME_FRIEND_ICON,
                                PATH_MEMBER_3_NAME_FRIEND_ICON
                             };
        string[] friend_icon2 =
                                { 
                                PATH_MEMBER_0_NAME_FRIEND_ICON2,
                                PATH_MEMBER_1_NAME_FRIEND_ICON2,
                                PATH_MEMBER_2_NAME_FRIEND_ICON2,
                                PATH_MEMBER_3_NAME_FRIEND_ICON2
                             };
        Color[] member_bg =
                             {
                             COLOR_LEADER_BG,
                             COLOR_GUEST1_BG,
                             COLOR_GUEST2_BG,
                             COLOR_GUEST3_BG,
                         };
        Color[] member_icon =
                             {
                             COLOR_LEADER_ICON,
                             COLOR_GUEST1_ICON,
                             COLOR_GUEST2_ICON,
                             COLOR_GUEST3_ICON,
                         };
        string[] root =
                             {
                             PATH_MEMBER_0_ROOT,
                             PATH_MEMBER_1_ROOT,
                             PATH_MEMBER_2_ROOT,
                             PATH_MEMBER_3_ROOT,
                         };

        // partyMemberMyTop decides which slot a player is drawn in, and partyMember decides which
        // position label and colours that player gets; the two are matched by PlayerId.
        List<IPartyMember> party_member_my_top = SingletonMonoBehaviour<PartyManager>.Instance.partyMemberMyTop;
        List<IPartyMember> party_member = SingletonMonoBehaviour<PartyManager>.Instance.partyMember;

        // Clears the previously captured Text first, so UpdateEmptyText stops changing a slot that
        // is no longer empty.
        if (null != _set_empty_button_text)
        {
            _set_empty_button_text(null);
        }
        if (0 < party_member_my_top.Count)
        {
            bool is_show = false;
            // An empty slot is offered only when the first entries of both lists are the same
            // player, recruiting is not locked and no tutorial order is active; is_show is cleared
            // after the first empty slot, so at most one appears.
            if (party_member[0].PlayerId == party_member_my_top[0].PlayerId
                && false == SingletonMonoBehaviour<PartyManager>.Instance.isLockRecruit
                && false == OrderCommon.isOrderTutorial
                )
            {
                is_show = true;
            }

            // Example: with three players listed and is_show true, slots 0 to 2 show players and
            // slot 3 becomes the empty slot; with two players, slot 2 is the empty slot and slot 3
            // is hidden.
            for (int i = 0; i < 4; i++)
            {
                if (i < party_member_my_top.Count)
                {
                    // 各キャラ表示
                    GameObject target = GetGameObject(_gameobject_root, root[i]);
                    target.SetActive(true);
                    GetGameObject(_gameobject_root, position_icon[i]).SetActive(true);
                    GetGameObject(_gameobject_root, position_bg[i]).SetActive(true);
                    GetGameObject(_gameobject_root, position_text[i]).SetActive(true);
                    //名前
                    SetText(_gameobject_root, name_text[i], party_member_my_top[i].PlayerName);

                    // j becomes the position index, so a player found second in partyMember gets
                    // the first guest label and colours in whichever slot they occupy.
                    for (int j = 0; j < party_member.Count; j++)
                    {
                        if (party_member[j].PlayerId == party_member_my_top[i].PlayerId)
                        {
                            //ポジション名
                            SetText(_gameobject_root, position_text[i], position_name_list[j]);
                            //ポジションアイコン色
                            SetColor(_gameobject_root, position_icon[i], member_icon[j]);
                            //ポジション背景色
                            SetColor(_gameobject_root, position_bg[i], member_bg[j]);
                            break;
                        }
                    }

                    // Friend shows the first friend icon and REQUEST_RECEIVED the second;
                    // REQUEST_SENT and every other relation hide both.
                    switch(party_member_my_top[i].Relation)
                    {
                        case MemberRelation.Friend:
                            GetGameObject(_gameobject_root, friend_icon[i]).SetActive(true);
                            GetGameObject(_gameobject_root, friend_icon2[i]).SetActive(false);
                            break;
                        case MemberRelation.REQUEST_SENT:
                        default:
                            GetGameObject(_gameobject_root, friend_icon[i]).SetActive(false);
                            GetGameObject(_gameobject_root, friend_icon2[i]).SetActive(false);
                            break;
                        case MemberRelation.REQUEST_RECEIVED:
                            GetGameObject(_gameobject_root, friend_icon[i]).SetActive(false);
                            GetGameObject(_gameobject_root, friend_icon2[i]).SetActive(true);
                            break;
                    }
                }
                else if (is_show)
                {
                    // 各キャラ表示
                    GameObject target = GetGameObject(_gameobject_root, root[i]);
                    // The empty slot keeps its root active but hides the position and friend
                    // visuals, leaving only the name with the empty text; that Text is handed back
                    // through the callback.
                    target.SetActive(true);
                    //名前
                    SetText(_gameobject_root, name_text[i], TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.CommonEmpty));
                    if (null != _set_empty_button_text)
                    {
                        _set_empty_button_text(GetGameObject(_gameobject_root, name_text[i]).GetComponent<Text>());
                    }

                    GetGameObject(_gameobject_root, position_icon[i]).SetActive(false);
                    GetGameObject(_gameobject_root, position_bg[i]).SetActive(false);
                    GetGameObject(_gameobject_root, position_text[i]).SetActive(false);
                    GetGameObject(_gameobject_root, friend_icon[i]).SetActive(false);
                    GetGameObject(_gameobject_root, friend_icon[i]).SetActive(false);
                    GetGameObject(_gameobject_root, friend_icon2[i]).SetActive(false);

                    is_show = false;
                }
                else
                {
                    // Slots after the listed members and after the single empty slot are hidden.
                    GetGameObject(_gameobject_root, root[i]).SetActive(false);
                }
            }
        }
        else
        {
            //キャラを全部無効化
            for (int i = 0; i < 4; i++)
            {
                GetGameObject(_gameobject_root, root[i]).SetActive(false);
            }

            // With nobody listed all four slots are hidden first; only when _is_reader is true is
            // slot 0 redrawn for the local player, with GameManager.PlayerName and the leader
            // label and colours.
            if (_is_reader)
            {
                // リーダーのキャラ表示
                GetGameObject(_gameobject_root, root[0]).SetActive(true);
                GetGameObject(_gameobject_root, position_icon[0]).SetActive(true);
                GetGameObject(_gameobject_root, position_bg[0]).SetActive(true);
                GetGameObject(_gameobject_root, position_text[0]).SetActive(true);
                //名前
                SetText(_gameobject_root, name_text[0], GameManager.PlayerName);

                //ポジション
                SetText(_gameobject_root, position_text[0], position_name_list[0]);
                //ポジションアイコン色
                SetColor(_gameobject_root, position_icon[0], member_icon[0]);
                //ポジション背景色
                SetColor(_gameobject_root, position_bg[0], member_bg[0]);

                GetGameObject(_gameobject_root, friend_icon[0]).SetActive(false);
                GetGameObject(_gameobject_root, friend_icon2[0]).SetActive(false);

                // Slot 1 becomes the empty slot under the same lock and tutorial checks that set
                // is_show, but without the PlayerId comparison because there is no list to
                // compare.
                if (!SingletonMonoBehaviour<PartyManager>.Instance.isLockRecruit
                    && false == OrderCommon.isOrderTutorial
                    )
                {
                    // 各キャラ表示
                    GameObject target = GetGameObject(_gameobject_root, root[1]);
                    target.SetActive(true);
                    //名前
                    SetText(_gameobject_root, name_text[1], TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.CommonEmpty));
                    if (null != _set_empty_button_text)
                    {
                        _set_empty_button_text(GetGameObject(_gameobject_root, name_text[1]).GetComponent<Text>());
                    }

                    GetGameObject(_gameobject_root, position_icon[1]).SetActive(false);
                    GetGameObject(_gameobject_root, position_bg[1]).SetActive(false);
                    GetGameObject(_gameobject_root, position_text[1]).SetActive(false);
                    GetGameObject(_gameobject_root, friend_icon[1]).SetActive(false);
                    GetGameObject(_gameobject_root, friend_icon[1]).SetActive(false);
                    GetGameObject(_gameobject_root, friend_icon2[1]).SetActive(false);
                }

            }

        }
    }

    /// <summary>
    /// メンバーを更新
    /// </summary>
    public void UpdateMember(bool _recruit)
    {
        // Rebuilds the slots with the same choice as AllShow(bool), but leaves the password row
        // and other panel content untouched.
        if (SingletonMonoBehaviour<PartyManager>.Instance.GetMyPosition() == PartyManager.Position.Leader
            || (_recruit))
        {
            PartyMemberList(
                 root_object,
                 true,
                 set_empty_button_text);
        }
        else
        {
            PartyMemberList(
                            root_object,
                            false,
                            set_empty_button_text);
        }
    }
}
