/*
 * Starts and runs NPC conversations in the field. SetTalkMode looks up an NPC's master data and
 * text, picks a fixed choice list from the NPC's choice id, hides the HUD, locks camera rotation
 * and the virtual stick, then hands a TalkData to UITalkMessage with talk_setting_off as the
 * callback that restores them. TalkData turns each ChoiceType into a ChoiceData that holds a
 * label, a sound id and a callback. Most callbacks hide the talk window while a garage, shop,
 * forge or order menu is open, and the menu's end callback then swaps in the NPC's closing texts.
 */
using Geo.MasterData;

// トーク管理.
public class TalkManager : SingletonDeletableMonoBehaviour<TalkManager>
{
    //------------------------------------------------------------------------------

    private readonly ChoiceData.ChoiceType[] choice_terminal = new ChoiceData.ChoiceType[]
    {
        ChoiceData.ChoiceType.GarageDeposit,
        ChoiceData.ChoiceType.GaragePickUp,
        ChoiceData.ChoiceType.Close,
    };

    /// <summary>
    /// Shop choices, in display order. Close is always last in every list here, so the leave option
    /// sits at the end of the buttons.
    /// </summary>
    private readonly ChoiceData.ChoiceType[] choice_shop_assistant = new ChoiceData.ChoiceType[]
    {
        ChoiceData.ChoiceType.ShopBuyToBag,
        ChoiceData.ChoiceType.ShopBuyToGarage,
        ChoiceData.ChoiceType.ShopSellFromBag,
        ChoiceData.ChoiceType.Close,
    };

    /// <summary>
    /// Forge choices used for the ENGINEER choice id. Each entry becomes a button that opens
    /// ForgeManager in one of its modes.
    /// </summary>
    private readonly ChoiceData.ChoiceType[] choice_engineer = new ChoiceData.ChoiceType[]
    {
        ChoiceData.ChoiceType.ForgeGradeUp,
        ChoiceData.ChoiceType.ForgeCraft,
        ChoiceData.ChoiceType.ForgeImprove,
        ChoiceData.ChoiceType.ForgeDismantle,
        ChoiceData.ChoiceType.ForgeRepair,
        ChoiceData.ChoiceType.Close,
    };

    /// <summary>
    /// Tutorial version of the shop list, with the same four slots. Only buying to the bag is
    /// active. The other three use Deactive types, which show the same label text but are built
    /// with a null callback.
    /// </summary>
    private readonly ChoiceData.ChoiceType[] choice_shop_assistant_tutorial = new ChoiceData.ChoiceType[]
    {
        ChoiceData.ChoiceType.ShopBuyToBag,
        ChoiceData.ChoiceType.DeactiveShopBuyToGarage,
        ChoiceData.ChoiceType.DeactiveShopSellFromBag,
        ChoiceData.ChoiceType.DeactiveClose,
    };

    /// <summary>
    /// Used for the TERMINAL_No2 choice id. The only choice besides Close opens the battle order
    /// menu.
    /// </summary>
    private readonly ChoiceData.ChoiceType[] choice_operator = new ChoiceData.ChoiceType[]
    {
        ChoiceData.ChoiceType.OrderReceive,
        ChoiceData.ChoiceType.Close,
    };

    //------------------------------------------------------------------------------

    void Awake()
    {
        SetParent("FieldManager");
    }

    void Start()
    {

    }

    public void PreDeleteInstance()
    {

    }

    void Update()
    {

    }

    public void SetTalkMode(int _npc_id)
    {
        // A talk cannot start until NPC text has loaded. The call simply returns, and nothing
        // retries it later.
        if (false == Singleton<TextDataManager>.Instance.IsFinishedLoadNpcText())
        {
            return;
        }

        NpcData npc_data = Singleton<FieldDataManager>.Instance.GetNpcData(_npc_id);
        // An unknown NPC id starts no talk and leaves the UI untouched.
        if (null == npc_data)
        {
            return;
        }

        // While the order manager reports ready, a terminal NPC only shows a notice box with an
        // empty close action. This check runs before talk_setting_on, so the HUD stays as it was.
        if (SingletonMonoBehaviour<OrderManager>.Instance.isMyReady &&
            npc_data.NpcChoiceId == (int)NpcData.NPC_CHOICE.TERMINAL)
        {
            OrderMessageBox.ShowCommon(Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.MessageBoxReadyNotOpenTerminal),
                                       () => {});
            return;
        }

        string npc_name = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName, npc_data.NpcNameId);
        NpcText[] npc_texts = Singleton<TextDataManager>.Instance.GetNpcTexts(NpcTextCategory.Talk, npc_data.NpcBeginTextId);
        // This is null for NONE or any unmapped choice id, and TalkData then keeps choices null,
        // so the talk has no buttons.
        ChoiceData.ChoiceType[] choice_types = get_choice(npc_data.NpcChoiceId);

        // This must run before Begin. The matching talk_setting_off is passed to Begin as its end
        // callback, so everything hidden here is restored when the talk window finishes.
        talk_setting_on();
        
        // トークメッセージ開始.
        SingletonMonoBehaviour<UITalkMessage>.Instance.Begin(
            new TalkData(
                _npc_id,
                npc_name,
                npc_texts,
                choice_types),
            talk_setting_off);
    }

    /// <summary>
    /// Hides the common and battle HUD, locks camera rotation on both axes and disables the virtual
    /// stick. talk_setting_off reverses each change one for one, so any change added here needs its
    /// counterpart there.
    /// </summary>
    private void talk_setting_on()
    {
        // ゲージやボタン類を全て非表示で保存.
        SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(false, UI_VIEW_TYPES.All);
        SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(false, UI_VIEW_TYPES.All);

        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotY = true;
        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotX = true;

        SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive( false );
    }

    /// <summary>
    /// Exact inverse of talk_setting_on. It is run as UITalkMessage's end callback for both real
    /// and debug talks.
    /// </summary>
    private void talk_setting_off()
    {
        // ゲージやボタン類を表示へ戻す.
        SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(true, UI_VIEW_TYPES.All);
        SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(true, UI_VIEW_TYPES.All);

        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotY = false;
        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotX = false;

        SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive( true );
    }

    /// <summary>
    /// Returns one of the shared readonly arrays, the same instance on every call. TalkData only
    /// reads it to build fresh ChoiceData objects, so the arrays are never modified.
    /// </summary>
    private ChoiceData.ChoiceType[] get_choice(int _npc_choice_id)
    {
        switch (_npc_choice_id)
        {
        case (int)NpcData.NPC_CHOICE.TERMINAL:          return choice_terminal;
        case (int)NpcData.NPC_CHOICE.SHOP_ASSISTANT:    return choice_shop_assistant;
        case (int)NpcData.NPC_CHOICE.ENGINEER:          return choice_engineer;
        case (int)NpcData.NPC_CHOICE.TUTORIAL:          return choice_shop_assistant_tutorial;
        case (int)NpcData.NPC_CHOICE.TERMINAL_No2:      return choice_operator;

        default: // NpcData.NPC_CHOICE.NONE
            break;
        }

        return null;
    }

    //------------------------------------------------------------------------------

    public static DebugMenuItem CreateDebugMenu()
    {
        // Debug menu node named Talk with two buttons. The number 2 is passed to DebugMenuItem as
        // given.
        DebugMenuItem root = new DebugMenuItem("Talk", 2);
        {
            root.Add(new DebugMenuItem.ButtonItem("TalkModeOn", talk_mode_on));
            root.Add(new DebugMenuItem.ButtonItem("TalkModeOff", talk_mode_off));
        }
        return root;
    }

    /// <summary>
    /// Debug path that skips SetTalkMode's checks. It opens a talk for NPC id 1 with a fixed name,
    /// one test line and no choices, and uses the same hide and restore pair as a real talk.
    /// </summary>
    private static void talk_mode_on(DebugMenuItem _ownerItem, DebugMenuItem.ButtonItem _Self)
    {
        string npc_name = "name";
        NpcText[] npc_texts = new NpcText[]
        {
            new NpcText("test", 0),
        };

        SingletonDeletableMonoBehaviour<TalkManager>.Instance.talk_setting_on();

        // トークメッセージ開始.
        SingletonMonoBehaviour<UITalkMessage>.Instance.Begin(
            new TalkData(
                1,
                npc_name,
                npc_texts,
                null),
            SingletonDeletableMonoBehaviour<TalkManager>.Instance.talk_setting_off);
    }

    private static void talk_mode_off(DebugMenuItem _ownerItem, DebugMenuItem.ButtonItem _Self)
    {
        // Ends whatever talk message is currently shown.
        SingletonMonoBehaviour<UITalkMessage>.Instance.End();
    }
}


// トーク情報.
public class TalkData
{
    // 話したNPCのID.
    public int npc_id { get; private set; }

    // NPC名.
    public string name { get; private set; }

    // 話す内容.
    public NpcText[] texts { get; private set; }

    // 選択肢.
    public ChoiceData[] choices { get; private set; }

    // コンストラクタ.
    public TalkData(int _npc_id, string _name, NpcText[] _texts, ChoiceData.ChoiceType[] _choice_types)
    {
        npc_id = _npc_id;

        name = _name;
        texts = _texts;
        // Null choice types leave choices null, not empty. For example, the terminal list
        // {GarageDeposit, GaragePickUp, Close} gives three ChoiceData in that same order.
        if (null != _choice_types)
        {
            choices = new ChoiceData[_choice_types.Length];
            for (int i = 0; i < choices.Length; ++i)
            {
                // A value outside the enum gets null from CreateChoiceData and leaves a null slot
                // in the array.
                choices[i] = ChoiceData.CreateChoiceData(_choice_types[i]);
            }
        }
    }
}

// 選択肢情報.
public class ChoiceData
{
    // 選択肢の種別.
    public enum ChoiceType : int
    {
        Close                       = 0,    // 閉じる.
        GarageDeposit               = 1,    // ガレージ預け.
        GaragePickUp                = 2,    // ガレージ引き取り.
        ShopBuyToBag                = 3,    // ショップ 購入→鞄へ.
        ShopBuyToGarage             = 4,    // ショップ 購入→ガレージへ.
        ShopSellFromBag             = 5,    // ショップ 鞄から売却.
        ForgeGradeUp                = 6,    // 鍛冶 等級アップ.
        ForgeCraft                  = 7,    // 鍛冶 クラフト.
        ForgeImprove                = 8,    // 鍛冶 エンチャント.
        ForgeDismantle              = 9,    // 鍛冶 分解.
        ForgeRepair                 = 10,   // 鍛冶 修復.
        OrderReceive                = 11,   // オペレーター　O型担当ニューロン.
        DeactiveClose               = 12,   // 非有効 閉じる.
        DeactiveShopBuyToGarage     = 13,   // 非有効 ショップ 購入→ガレージへ.
        DeactiveShopSellFromBag     = 14,   // 非有効 ショップ 鞄から売却.
    };

    // コンストラクタ.
    private ChoiceData(NpcText _label, int _se_id, CommonButton.CallbackWithInteger _callback)
    {
        // The label text is copied into a new ChatText rendered with the black filter color. Only
        // the NpcText's Text is used.
        label = new ChatText();
        label.SetText(_label.Text, ChatText.FILTER_COLOR.black);
        SeId = _se_id;
        callback = _callback;
    }

    // ボタンテキスト.
    public ChatText label { get; private set; }

    // SEID.
    public int SeId { get; private set; }

    // 入力のコールバック.
    public CommonButton.CallbackWithInteger callback { get; private set; }

    // TalkManagerで定義された条件から、選択肢情報を生成して返す.
    public static ChoiceData CreateChoiceData(ChoiceType _choice_type)
    {
        // Each case reads the label from the Choice text category by a fixed id, wraps it as an
        // NpcText and pairs it with an SE id and a callback. Close alone uses SE 30003, and every
        // other case uses 30002.
        NpcText label = null;
        int se_id = 0;

        string choice = string.Empty;

        switch (_choice_type)
        {
        case ChoiceType.Close:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 5);
            label = new NpcText(choice, 0);
            se_id = 30003;
            return new ChoiceData(label, se_id, callback_close);

        case ChoiceType.GarageDeposit:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 56);
            label = new NpcText(choice, 0);
            se_id = 30002;
            return new ChoiceData(label, se_id, callback_garage_deposit);

        case ChoiceType.GaragePickUp:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 57);
            label = new NpcText(choice, 0);
            se_id = 30002;
            return new ChoiceData(label, se_id, callback_garage_pick_up);

        case ChoiceType.ShopBuyToBag:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 58);
            label = new NpcText(choice, 0);
            se_id = 30002;
            return new ChoiceData(label, se_id, callback_shop_buy_to_bag);

        case ChoiceType.ShopBuyToGarage:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 59);
            label = new NpcText(choice, 0);
            se_id = 30002;
            return new ChoiceData(label, se_id, callback_shop_buy_to_garage);

        case ChoiceType.ShopSellFromBag:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 60);
            label = new NpcText(choice, 0);
            se_id = 30002;
            return new ChoiceData(label, se_id, callback_shop_sell_from_bag);

        case ChoiceType.ForgeGradeUp:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 61);
            label = new NpcText(choice, 0);
            se_id = 30002;
            return new ChoiceData(label, se_id, callback_forge_grade_up);

        case ChoiceType.ForgeCraft:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 62);
            label = new NpcText(choice, 0);
            se_id = 30002;
            return new ChoiceData(label, se_id, callback_forge_craft);

        case ChoiceType.ForgeImprove:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 65);
            label = new NpcText(choice, 0);
            se_id = 30002;
            return new ChoiceData(label, se_id, callback_forge_improve);

        case ChoiceType.ForgeDismantle:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 66);
            label = new NpcText(choice, 0);
            se_id = 30002;
            return new ChoiceData(label, se_id, callback_forge_dismantle);

        case ChoiceType.ForgeRepair:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 63);
            label = new NpcText(choice, 0);
            se_id = 30002;
            return new ChoiceData(label, se_id, callback_forge_enchant);

        case ChoiceType.OrderReceive:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 64);
            label = new NpcText(choice, 0);
            se_id = 30002;
            return new ChoiceData(label, se_id, callback_order_receive );

        // Deactive cases reuse the label id of their active counterpart (5, 59, 60) but pass a
        // null callback, so the button has no action attached.
        case ChoiceType.DeactiveClose:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 5);
            label = new NpcText(choice, 0);
            se_id = 30002;
            return new ChoiceData(label, se_id, null);

        case ChoiceType.DeactiveShopBuyToGarage:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 59);
            label = new NpcText(choice, 0);
            se_id = 30002;
            return new ChoiceData(label, se_id, null);

        case ChoiceType.DeactiveShopSellFromBag:
            choice = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Choice, 60);
            label = new NpcText(choice, 0);
            se_id = 30002;
            return new ChoiceData(label, se_id, null);
        }

        // Reached only for values outside the enum, because every named ChoiceType has a case
        // above.
        return null;
    }

    /// <summary>
    /// Keeps the talk window open and replaces its content with the NPC's end texts and no choices,
    /// so leaving plays a closing line. The npc_data is used without a null check, so the id must
    /// resolve to NPC data.
    /// </summary>
    private static void callback_close(int _npc_id)
    {
        NpcData npc_data = Singleton<FieldDataManager>.Instance.GetNpcData(_npc_id);
        string npc_name = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName, npc_data.NpcNameId);
        NpcText[] npc_texts = Singleton<TextDataManager>.Instance.GetNpcTexts(NpcTextCategory.Talk, npc_data.NpcEndTextId);

        SingletonMonoBehaviour<UITalkMessage>.Instance.ContinueTalk();
        SingletonMonoBehaviour<UITalkMessage>.Instance.SetTalkData(new TalkData(_npc_id, npc_name, npc_texts, null));
    }

    private static void callback_garage_deposit(int _npc_id)
    {
        // Hides the talk window without ending it. When the garage menu finishes,
        // callback_garage_end refills the window.
        SingletonMonoBehaviour<UITalkMessage>.Instance.ContinueTalkWithHide();
        SingletonMonoBehaviour<GarageMenuManager>.Instance.ShowReq(GarageType.Deposit, callback_garage_end);
    }

    private static void callback_garage_pick_up(int _npc_id)
    {
        SingletonMonoBehaviour<UITalkMessage>.Instance.ContinueTalkWithHide();
        SingletonMonoBehaviour<GarageMenuManager>.Instance.ShowReq(GarageType.PickUp, callback_garage_end);
    }

    private static void callback_garage_end()
    {
        // Ignores which NPC was talked to and always reloads the end texts of NPC id 3, with no
        // choices.
        int c_garage_npc_id = 3;    // 暫定対応.
        NpcData npc_data = Singleton<FieldDataManager>.Instance.GetNpcData(c_garage_npc_id);
        string npc_name = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName, npc_data.NpcNameId);
        NpcText[] npc_texts = Singleton<TextDataManager>.Instance.GetNpcTexts(NpcTextCategory.Talk, npc_data.NpcEndTextId);
        SingletonMonoBehaviour<UITalkMessage>.Instance.SetTalkData(new TalkData(c_garage_npc_id, npc_name, npc_texts, null));
    }

    private static void callback_shop_buy_to_bag(int _npc_id)
    {
        SingletonMonoBehaviour<UITalkMessage>.Instance.ContinueTalkWithHide();
        // The shop id comes from the NPC through get_shop_id. The window is restored by
        // callback_shop_end.
        SingletonMonoBehaviour<ShopMenuManager>.Instance.ShowReq(ShopType.BuyToBag, get_shop_id(_npc_id), callback_shop_end);
    }

    private static void callback_shop_buy_to_garage(int _npc_id)
    {
        SingletonMonoBehaviour<UITalkMessage>.Instance.ContinueTalkWithHide();
        SingletonMonoBehaviour<ShopMenuManager>.Instance.ShowReq(ShopType.BuyToGarage, get_shop_id(_npc_id), callback_shop_end);
    }

    private static void callback_shop_sell_from_bag(int _npc_id)
    {
        SingletonMonoBehaviour<UITalkMessage>.Instance.ContinueTalkWithHide();
        SingletonMonoBehaviour<ShopMenuManager>.Instance.ShowReq(ShopType.SellFromBag, get_shop_id(_npc_id), callback_shop_end);
    }

    /// <summary>
    /// Unlike the garage and forge end callbacks, this one takes the NPC id from the talk data
    /// UITalkMessage still holds. If none is held, nothing is shown.
    /// </summary>
    private static void callback_shop_end()
    {
        TalkData talk_data;
        if (false==SingletonMonoBehaviour<UITalkMessage>.Instance.GetCurrentTalkData(out talk_data))
        {
            return;
        }
        int npc_id = talk_data.npc_id;

        NpcData npc_data = Singleton<FieldDataManager>.Instance.GetNpcData(npc_id);
        string npc_name = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName, npc_data.NpcNameId);
        NpcText[] npc_texts = Singleton<TextDataManager>.Instance.GetNpcTexts(NpcTextCategory.Talk, npc_data.NpcEndTextId);
        SingletonMonoBehaviour<UITalkMessage>.Instance.SetTalkData(new TalkData(npc_id, npc_name, npc_texts, null));
    }

    private static void callback_forge_grade_up(int _npc_id)
    {
        SingletonMonoBehaviour<UITalkMessage>.Instance.ContinueTalkWithHide();
        // Every forge callback follows the same pattern: hide the talk window, open ForgeManager
        // in one mode, and return through callback_forge_end.
        SingletonMonoBehaviour<ForgeManager>.Instance.Show(ForgeManager.ForgeType.GradeUp, callback_forge_end);
    }

    private static void callback_forge_craft(int _npc_id)
    {
        SingletonMonoBehaviour<UITalkMessage>.Instance.ContinueTalkWithHide();
        SingletonMonoBehaviour<ForgeManager>.Instance.Show(ForgeManager.ForgeType.Craft, callback_forge_end);
    }

    private static void callback_forge_improve(int _npc_id)
    {
        SingletonMonoBehaviour<UITalkMessage>.Instance.ContinueTalkWithHide();
        SingletonMonoBehaviour<ForgeManager>.Instance.Show(ForgeManager.ForgeType.Improve, callback_forge_end);
    }

    private static void callback_forge_dismantle(int _npc_id)
    {
        SingletonMonoBehaviour<UITalkMessage>.Instance.ContinueTalkWithHide();
        SingletonMonoBehaviour<ForgeManager>.Instance.Show(ForgeManager.ForgeType.Dismantle, callback_forge_end);
    }

    private static void callback_forge_enchant(int _npc_id)
    {
        SingletonMonoBehaviour<UITalkMessage>.Instance.ContinueTalkWithHide();
        SingletonMonoBehaviour<ForgeManager>.Instance.Show(ForgeManager.ForgeType.Enchant, callback_forge_end);
    }

    private static void callback_forge_end()
    {
        // Like the garage end, this uses a fixed NPC id, here 6, instead of the NPC that opened
        // the forge.
        int c_forge_npc_id = 6;    // 暫定対応.
        NpcData npc_data = Singleton<FieldDataManager>.Instance.GetNpcData(c_forge_npc_id);
        string npc_name = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName, npc_data.NpcNameId);
        NpcText[] npc_texts = Singleton<TextDataManager>.Instance.GetNpcTexts(NpcTextCategory.Talk, npc_data.NpcEndTextId);
        SingletonMonoBehaviour<UITalkMessage>.Instance.SetTalkData(new TalkData(c_forge_npc_id, npc_name, npc_texts, null));
    }

    /// <summary>
    /// The order menu manager is created before Open is called. When the menu finishes, its
    /// callback ends the talk message outright instead of showing end texts.
    /// </summary>
    private static void callback_order_receive(int _npc_id)
    {
        // 会話メッセージをバトル受注画面へ切り替え.
        SingletonMonoBehaviour<UITalkMessage>.Instance.ContinueTalkWithHide();

        // バトル受注.
        SingletonDeletableMonoBehaviour<OrderReceiveMenuManager>.CreateInstance();
        SingletonDeletableMonoBehaviour<OrderReceiveMenuManager>.Instance.Open(() =>
        {
            // バトル受注終了 会話メッセージ終了.
            SingletonMonoBehaviour<UITalkMessage>.Instance.End();
        });
    }

    /// <summary>
    /// NPC 11 gets shop 2. Every other id, unknown ones included, gets shop 1.
    /// </summary>
    private static int get_shop_id(int _npc_id)
    {
        switch (_npc_id)
        {
        case 11:
            {
                return 2;
            }
        }

        return 1;
    }
}
