/*
 * Describes what one slot should display, and is built only through the static Create methods
 * because the constructor is private. Each factory sets the button, a page type from which
 * iconType is derived, and a display Name resolved through text managers. It also fills the fields
 * its kind needs: action type, gun data, item id, icon and bag amount, emotion id, or talk type.
 * SlotIcon, SlotListObject and SlotMessage read these values to draw and describe a slot, and
 * IsEqual compares two parameters by button.
 */
using Geo.Common.GameParameter;
using UnityEngine;
using WordsAndText;

//=================================================
// 
//=================================================
public class SlotIconParameter
{
    //-----------
    // コンストラクタ
    private SlotIconParameter()
    {
        //----------------
        // 初期化
        Name = string.Empty;
        // Defaults that every factory starts from: an empty name, the invalid item icon and zero
        // amount, with pageType, gunParam and the ids left at their C# default values.
        itemIconParam = ItemIconParam.INVALID_PARAM;
        itemAmount = 0;
    }

    //-----------
    /// <summary>
    /// 名前
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// アクションボタン
    /// </summary>
    public ActionButtons.ACTION_BUTTONS actionButtons;

    /// <summary>
    /// アクションタイプ
    /// </summary>
    public UIBtlSpritesManager.ActionType actionType;

    /// <summary>
    /// ステータスが変化した時に使用（スキルパネルのみ）
    /// </summary>
    public UIBtlSpritesManager.PageType pageType { get; private set; }

    /// <summary>
    /// スキルパネル背景色(Color)
    /// </summary>
    public Color baseColor { get; private set; }

    /// <summary>
    /// 
    /// </summary>
    public UIBtlSpritesManager.IconType iconType
    {
        // Mapping example: a parameter from CreateForEmotion has the CITY page and so reports
        // EMOTION.
        get
        {
            switch (pageType)
            {
                case UIBtlSpritesManager.PageType.BLADE:
                    return UIBtlSpritesManager.IconType.ACTION;

                case UIBtlSpritesManager.PageType.GUN:
                    return UIBtlSpritesManager.IconType.BULLETES;

                case UIBtlSpritesManager.PageType.CITY:
                    return UIBtlSpritesManager.IconType.EMOTION;

                default:
                    // MAX is the no-match value: SlotIcon and SlotListObject draw nothing
                    // type-specific for it, and IsEqual returns false.
                    return UIBtlSpritesManager.IconType.MAX; // ダメ
            }
        }
    }

    /// <summary>
    /// 銃情報（銃以外は null）
    /// </summary>
    public GunParam gunParam { get; private set; }

    /// <summary>
    /// 
    /// </summary>
    public ItemIconParam itemIconParam { get; private set; }

    /// <summary>
    /// アイテムマスターID
    /// </summary>
    public int itemMasterID
    {
        get
        {
            // Read-only from outside; CreateForItem writes the backing field directly.
            return item_master_id;
        }
    }
    private int item_master_id;

    /// <summary>
    /// ※アイテムアイコンの時のみ有効
    /// </summary>
    public int itemAmount { get; private set; }

    /// <summary>
    /// エモーションID
    /// </summary>
    public int emotionId { get; private set; }

    /// <summary>
    /// 会話ボタン種類
    /// </summary>
    public UIBtlSpritesManager.TalkType talkType { get; private set; }

    //------------------------------------------------
    /// <summary>
    /// 攻撃ボタン
    /// </summary>
    /// <param name="_buttons"></param>
    /// <param name="_action_type"></param>
    /// <param name="_page_type"></param>
    /// <returns></returns>
    public static SlotIconParameter CreateForAction(ActionButtons.ACTION_BUTTONS _buttons, UIBtlSpritesManager.ActionType _action_type, UIBtlSpritesManager.PageType _page_type)
    {
        // The page type comes from the caller, so passing GUN or CITY here sends the icon down the
        // bullet or emotion path instead of the action path.
        return new SlotIconParameter()
        {
            pageType = _page_type,
            actionButtons = _buttons,
            Name = Singleton<TextDataManager>.Instance.GetActionNameText(_buttons),
            actionType = _action_type
        };
    }

    //------------------------------------------------
    /// <summary>
    /// 銃
    /// </summary>
    /// <param name="_buttons"></param>
    /// <param name="_gun_param"></param>
    /// <returns></returns>
    public static SlotIconParameter CreateForGun(ActionButtons.ACTION_BUTTONS _buttons, GunParam _gun_param)
    {
        SlotIconParameter instance = new SlotIconParameter();

        // The GUN page is set even when gun data is null, so SlotIcon takes the bullet path and
        // then falls back to the action icon.
        instance.pageType = UIBtlSpritesManager.PageType.GUN;
        instance.actionButtons = _buttons;

        instance.gunParam = _gun_param;

        // An unset slot keeps the empty name from the constructor.
        if (instance.gunParam == null)
        {
            // スロット未設定
            return instance;
        }

        // The main and sub shot buttons are named after the bullet currently equipped in the
        // matching part, and other buttons use their action name.
        switch (_buttons)
        {
            case ActionButtons.ACTION_BUTTONS.ShotNormalMain:
                instance.set_bullet_name(GameManager.Instance.GetEquipMasterID(EquipPartsType.BulletMain));
                break;

            case ActionButtons.ACTION_BUTTONS.ShotNormalSub:
                instance.set_bullet_name(GameManager.Instance.GetEquipMasterID(EquipPartsType.BulletSub));
                break;

            default:
                instance.Name = Singleton<TextDataManager>.Instance.GetActionNameText(_buttons);
                break;
        }

        return instance;
    }

    //------------------------------------
    /// <summary>
    /// 弾名設定
    /// </summary>
    /// <param name="_master_id"></param>
    private void set_bullet_name(int _master_id)
    {
        // A master ID of zero or below means nothing is equipped, and the name becomes the menu's
        // unselected text.
        if (_master_id <= 0)
        {
            Name = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.NonCategory); // 未選択
            return;
        }

        ItemMasterData master = Singleton<ItemMasterDataManager>.Instance.Find(_master_id);

        if (master == null)
        {
            // An unknown master ID leaves Name as it was, which is empty when reached from
            // CreateForGun.
            return;
        }

        Name = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Bullet, master.NameID);
    }

    //-----------------------------------------------
    /// <summary>
    /// アイテム. 所持数は鞄の中の数. マスターIDが0以下は「なし」.
    /// </summary>
    /// <param name="_buttons"></param>
    /// <param name="_item_master_id"></param>
    /// <returns></returns>
    public static SlotIconParameter CreateForItem(ActionButtons.ACTION_BUTTONS _buttons, int _item_master_id)
    {
        SlotIconParameter instance = new SlotIconParameter();

        instance.actionButtons = _buttons;
        // No pageType is set for items, so iconType depends on which member the enum's default
        // value is.
        instance.item_master_id = _item_master_id;

        // Zero or negative IDs return with the unselected name, the invalid icon and an amount of
        // 0.
        if (_item_master_id <= 0)
        {
            instance.Name = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.NonCategory); // 未選択
            return instance;
        }

        ItemMasterData master = Singleton<ItemMasterDataManager>.Instance.Find(_item_master_id);

        // An unknown ID keeps the empty name and the invalid icon set in the constructor.
        if (master == null)
        {
            return instance;
        }

        instance.Name = Singleton<TextDataManager>.Instance.GetItemNameText(master);
        instance.itemIconParam = Singleton<ItemIconMasterDataManager>.Instance.CreateAndGetItemIconParam(master);
        // itemAmount counts only the Bag inventory, and SlotListObject compares it against 99 to
        // choose the amount color.
        instance.itemAmount = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount(InventoryType.Bag, _item_master_id);

        return instance;
    }

    //-----------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_buttons"></param>
    /// <param name="_emotion_id"></param>
    /// <returns></returns>
    public static SlotIconParameter CreateForEmotion(ActionButtons.ACTION_BUTTONS _buttons, int _emotion_id)
    {
        SlotIconParameter instance = new SlotIconParameter();

        instance.pageType = UIBtlSpritesManager.PageType.CITY;

        instance.actionButtons = _buttons;

        // The name is found in two steps: the emotion id gives a name text id, which gives the
        // text.
        int name_id = Singleton<EmotionDataManager>.Instance.GetNameTextId(_emotion_id);
        instance.Name = Singleton<TextDataManager>.Instance.GetEmotionNameText(name_id);
        instance.emotionId = _emotion_id;
        // MAX marks that this parameter has no talk variant.
        instance.talkType = UIBtlSpritesManager.TalkType.MAX;

        return instance;
    }

    //-------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_buttons"></param>
    /// <param name="_talk_type"></param>
    /// <returns></returns>
    public static SlotIconParameter CreateForTalk(ActionButtons.ACTION_BUTTONS _buttons, UIBtlSpritesManager.TalkType _talk_type)
    {
        return new SlotIconParameter()
        {
            pageType = UIBtlSpritesManager.PageType.CITY,
            actionButtons = _buttons,
            talkType = _talk_type,
            Name = Singleton<TextDataManager>.Instance.GetActionNameText(ActionButtons.ACTION_BUTTONS.TalkOn)
        };
    }

    //-------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_parameter"></param>
    /// <returns></returns>
    public bool IsEqual(SlotIconParameter _parameter)
    {
        if (_parameter == null)
        {
            return false;
        }

        // The switch checks the argument's iconType, not this instance's. For example, a BLADE
        // action and a CITY emotion on the same button compare equal, while anything compared
        // against an item parameter with a MAX type is false.
        switch (_parameter.iconType)
        {
            case UIBtlSpritesManager.IconType.ACTION:
            case UIBtlSpritesManager.IconType.BULLETES:
            case UIBtlSpritesManager.IconType.EMOTION:
                if (actionButtons == _parameter.actionButtons)
                {
                    return true;
                }

                break;

            default:
                return false;
        }

        return false;
    }
}
