/*
 * Drives one item-list button built from a prefab GameObject, whose child parts are looked up once
 * by path in the constructor and are mostly optional. The current ItemListType decides which parts
 * are shown and where the name text sits, both at construction and through ChangeViewType.
 * ChangeButtonData fills the parts from an ItemButtonData. For shop-buy and repair lists it also
 * records money and material shortages in short_of_type. Play and Stop then recolour the texts for
 * the selected and deselected states. They read that shortage state, as does
 * ChangeAnimationSignTextMessage, so data should be set before those calls.
 */
using Geo.Common;
using UnityEngine;
using UnityEngine.UI;

public class ItemButton {
    public const string NAME_MESSAGE = "text_message";

    private const string PATH_ICON = "Icon";
    private const string PATH_EQUIP_ICON = "EquipIcon";
    private const string NAME_TEXT_NAME = "text_name";
    private const string NAME_TEXT_AMOUNT = "text_amount";
    private const string NAME_LOCK = "image_lock";
    private const string NAME_TEXT_FC = "text_fc";

    private const string PATH_IMAGE = "/image";
    private const string PATH_CENTER_BAR = "image_bar";
    private const string PATH_ICON_FC = "image_fc";

    private const string PATH_LEVEL_ROOT = "LV";
    private const string PATH_LEVEL_LABEL = "LV/lv_text";
    private const string PATH_LEVEL_VALUE = "LV/text";

    private const int SIZE_OUTLINE = 2;

    /// <summary>
    /// Shared text colours: SELECT and DESELECT are applied by Play and Stop, while AMOUNT_MAX
    /// overrides both for full stacks and for unaffordable prices.
    /// </summary>
    private static Color COLOR_SELECT = new Color32( 110, 50, 10, 255 );
    private static Color COLOR_DESELECT = new Color32( 255, 245, 210, 255 );
    private static Color COLOR_AMOUNT_MAX = new Color32( 240, 0, 0, 255 );

    private static Color COLOR_INHERITSKILL = new Color32( 255 , 165 , 125 , 255 );
    private static Color COLTR_INHERITSKILL_SELECT = new Color32( 180 , 50 , 40 , 255 );

    /// <summary>
    /// Anchored positions for the name text: CENTER is used for plain lists, TOP for lists that
    /// show a second row beneath the name, and REPAIR for the repair layout.
    /// </summary>
    private readonly Vector2 POS_NAME_TEXT_CENTER = new Vector2( 45 , 0 );
    private readonly Vector2 POS_NAME_TEXT_TOP = new Vector2( 45 , 30 );
    private readonly Vector2 POS_NAME_TEXT_REPAIR = new Vector2( -320 , 30 );

    private static Color COLOR_MESSAGE_OUTLINE = new Color32( 255 , 40 , 40 , 255 );
    private static Color COLOR_MESSAGE_TEXT_EMPTY = new Color32( 255 , 230 , 140 , 255 );

    public string gameObjectName => game_object.name;
    public ItemButtonData buttonData { get; private set; }

    /// <summary>
    /// Child part references below stay null when the prefab lacks that child, and every optional
    /// use checks for null first.
    /// </summary>
    private GameObject game_object;
    private Text text_name = null;
    private Text text_amount;
    private Text text_fc = null;

    private Text text_message = null;
    private Outline outline_message = null;

    private Text text_level = null;
    private GameObject obj_level = null;

    private ItemIcon item_icon = null;
    private GameObject gobj_equip_icon = null;

    private GameObject gobj_lock_icon = null;
    private GameObject gobj_center_bar = null;

    private GameObject gobj_image_fc = null;

    /// <summary>
    /// Last view type applied; Play, Stop and ChangeButtonData branch on it.
    /// </summary>
    private ItemListType item_list_type;

    public ItemButton( GameObject _game_object, ItemListType _item_list_type ) {
        // With a null object the constructor returns before any lookup, so every part reference
        // stays null and no view type is applied.
        if ( null == _game_object ) {
            return;
        }

        game_object = _game_object;

        // Unlike the other parts, the name text is read without a null check, so the object must
        // have this child.
        var text_obj = find_gameobject( NAME_TEXT_NAME );
        text_name = text_obj.GetComponent<Text>();

        var icon_obj = find_gameobject( PATH_ICON );
        item_icon = new ItemIcon( icon_obj );

        text_obj = find_gameobject( NAME_TEXT_AMOUNT );
        if ( null != text_obj ) {
            text_amount = text_obj.GetComponent<Text>();
        }

        gobj_lock_icon = find_gameobject( NAME_LOCK );

        text_obj = find_gameobject( NAME_TEXT_FC );
        if ( null != text_obj ) {
            text_fc = text_obj.GetComponent<Text>();
        }

        text_message = find_message_text();

        gobj_center_bar = find_gameobject( PATH_CENTER_BAR );
        gobj_image_fc = find_gameobject( PATH_ICON_FC );

        obj_level = find_gameobject( PATH_LEVEL_ROOT );

        // The level label gets its localized text once here; only the level value text is kept for
        // later updates.
        GameObject text_obj_label = find_gameobject( PATH_LEVEL_LABEL );
        if ( null != text_obj_label ) {
            var label_text = text_obj_label.GetComponent<Text>();
            if ( null != label_text ) {
                label_text.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.StatusLV );
            }
        }

        GameObject text_obj_value = find_gameobject( PATH_LEVEL_VALUE );
        if ( null != text_obj_value ) {
            text_level = text_obj_value.GetComponent<Text>();
        }

        gobj_equip_icon = find_gameobject( PATH_EQUIP_ICON );

        // The parameter is passed directly, so the layout does not depend on item_list_type, which
        // is assigned just after.
        setting_ui_parts( _item_list_type );

        buttonData = null;
        item_list_type = _item_list_type;

        // No data has been checked yet, so no shortage is flagged; ChangeAnimationSignTextMessage
        // then does nothing.
        short_of_type = ShortOfType.None;
    }

    /// <summary>
    /// Applies the visibility table for one view type and then moves the name text; the message
    /// text is configured first by setting_message_text.
    /// </summary>
    private void setting_ui_parts( ItemListType _list_type ) {
        setting_message_text( _list_type );

        var pos = Vector2.zero;
        switch ( _list_type ) {
            // Item lists show only the amount next to the centred name.
            case ItemListType.ItemMenu:
            case ItemListType.ItemAmount:
                if ( null != text_amount ) {
                    text_amount.gameObject.SetActive( true );
                }
                if ( null != gobj_lock_icon ) {
                    gobj_lock_icon.SetActive( false );
                }
                if ( null != text_fc ) {
                    text_fc.gameObject.SetActive( false );
                }
                if ( null != gobj_center_bar ) {
                    gobj_center_bar.SetActive( false );
                }
                if ( null != gobj_image_fc ) {
                    gobj_image_fc.SetActive( false );
                }
                if ( null != obj_level ) {
                    obj_level.SetActive( false );
                }

                pos = POS_NAME_TEXT_CENTER;
                break;
            // Lock lists swap the amount for the lock icon; ChangeButtonData later sets the icon
            // from the item's lock flag.
            case ItemListType.LockIcon:
                if ( null != text_amount ) {
                    text_amount.gameObject.SetActive( false );
                }
                if ( null != gobj_lock_icon ) {
                    gobj_lock_icon.SetActive( true );
                }
                if ( null != text_fc ) {
                    text_fc.gameObject.SetActive( false );
                }
                if ( null != gobj_center_bar ) {
                    gobj_center_bar.SetActive( false );
                }
                if ( null != gobj_image_fc ) {
                    gobj_image_fc.SetActive( false );
                }
                if ( null != obj_level ) {
                    obj_level.SetActive( false );
                }

                pos = POS_NAME_TEXT_CENTER;
                break;
            // Shop lists show amount, price text, centre bar and price image, so the name moves up
            // to (45, 30) to make room.
            case ItemListType.ShopSellMenu:
            case ItemListType.ShopBuyMenu:
                if ( null != text_amount ) {
                    text_amount.gameObject.SetActive( true );
                }
                if ( null != gobj_lock_icon ) {
                    gobj_lock_icon.SetActive( false );
                }
                if ( null != text_fc ) {
                    text_fc.gameObject.SetActive( true );
                }
                if ( null != gobj_center_bar ) {
                    gobj_center_bar.SetActive( true );
                }
                if ( null != gobj_image_fc ) {
                    gobj_image_fc.SetActive( true );
                }
                if ( null != obj_level ) {
                    obj_level.SetActive( false );
                }

                pos = POS_NAME_TEXT_TOP;
                break;
            case ItemListType.IconAndName:
                if ( null != text_amount ) {
                    text_amount.gameObject.SetActive( false );
                }
                if ( null != gobj_lock_icon ) {
                    gobj_lock_icon.SetActive( false );
                }
                if ( null != text_fc ) {
                    text_fc.gameObject.SetActive( false );
                }
                if ( null != gobj_center_bar ) {
                    gobj_center_bar.SetActive( false );
                }
                if ( null != gobj_image_fc ) {
                    gobj_image_fc.SetActive( false );
                }
                if ( null != obj_level ) {
                    obj_level.SetActive( false );
                }

                pos = POS_NAME_TEXT_CENTER;
                break;
            // Repair shows the price row without the amount and moves the name far left to (-320,
            // 30).
            case ItemListType.Repair: {
                    if ( null != text_amount ) {
                        text_amount.gameObject.SetActive( false );
                    }
                    if ( null != gobj_lock_icon ) {
                        gobj_lock_icon.SetActive( false );
                    }
                    if ( null != text_fc ) {
                        text_fc.gameObject.SetActive( true );
                    }
                    if ( null != gobj_center_bar ) {
                        gobj_center_bar.SetActive( true );
                    }
                    if ( null != gobj_image_fc ) {
                        gobj_image_fc.SetActive( true );
                    }
                    if ( null != obj_level ) {
                        obj_level.SetActive( false );
                    }
                    pos = POS_NAME_TEXT_REPAIR;
                    break;
                }
            // The skill view uses the centre bar and the level group; the skill name itself goes
            // into the message text.
            case ItemListType.InheritArmsSkill: {
                    if ( null != text_amount ) {
                        text_amount.gameObject.SetActive( false );
                    }
                    if ( null != gobj_lock_icon ) {
                        gobj_lock_icon.SetActive( false );
                    }
                    if ( null != text_fc ) {
                        text_fc.gameObject.SetActive( false );
                    }
                    if ( null != gobj_center_bar ) {
                        gobj_center_bar.SetActive( true );
                    }
                    if ( null != gobj_image_fc ) {
                        gobj_image_fc.SetActive( false );
                    }
                    if ( null != obj_level ) {
                        obj_level.SetActive( true );
                    }

                    pos = POS_NAME_TEXT_TOP;
                    break;
                }
            // Unknown types hide every optional part and leave pos at Vector2.zero, so the name is
            // anchored at the origin.
            default:
                if ( null != text_amount ) {
                    text_amount.gameObject.SetActive( false );
                }
                if ( null != gobj_lock_icon ) {
                    gobj_lock_icon.SetActive( false );
                }
                if ( null != text_fc ) {
                    text_fc.gameObject.SetActive( false );
                }
                if ( null != gobj_center_bar ) {
                    gobj_center_bar.SetActive( false );
                }
                if ( null != gobj_image_fc ) {
                    gobj_image_fc.SetActive( false );
                }
                if ( null != obj_level ) {
                    obj_level.SetActive( false );
                }
                break;
        }

        if ( null != text_name ) {
            text_name.rectTransform.anchoredPosition = pos;
        }
    }

    /// <summary>
    /// Returns the Text on the message child, or null when the child is absent; a null result turns
    /// setting_message_text and check_visible_text_message into no-ops.
    /// </summary>
    private Text find_message_text() {

        var go_outline = find_gameobject( NAME_MESSAGE );
        if ( null == go_outline ) {
            return null;
        }
        var text = go_outline.GetComponent<Text>();
        return text;
    }

    /// <summary>
    /// Shows or hides the message text for the view type and sets its colour and outline.
    /// </summary>
    private void setting_message_text( ItemListType _list_type ) {

        if ( null == text_message ) {
            return;
        }

        switch ( _list_type ) {
            case ItemListType.ItemMenu:
            case ItemListType.ItemAmount:
                text_message.gameObject.SetActive( false );
                break;
            case ItemListType.LockIcon:
                text_message.gameObject.SetActive( false );
                break;
            case ItemListType.ShopSellMenu:
            case ItemListType.ShopBuyMenu: {
                    text_message.gameObject.SetActive( true );
                    // The outline is fetched and cached on first need, so switching view types
                    // many times reuses the same component.
                    if ( null == outline_message ) {
                        outline_message = text_message.gameObject.GetComponentWithAdd<Outline>();
                        text_message.gameObject.GetComponentWithAdd<CanvasGroup>();
                    }

                    text_message.color = COLOR_MESSAGE_TEXT_EMPTY;
                    outline_message.enabled = true;
                    outline_message.effectColor = COLOR_MESSAGE_OUTLINE;
                    // Draws the red outline at 2 units on each axis around the message glyphs.
                    outline_message.effectDistance = new Vector2( SIZE_OUTLINE , -SIZE_OUTLINE );
                    break;
                }
            case ItemListType.IconAndName:
                text_message.gameObject.SetActive( false );
                break;
            case ItemListType.Repair: {
                    text_message.gameObject.SetActive( true );
                    if ( null == outline_message ) {
                        outline_message = text_message.gameObject.GetComponentWithAdd<Outline>();
                        text_message.gameObject.GetComponentWithAdd<CanvasGroup>();
                    }

                    text_message.color = COLOR_MESSAGE_TEXT_EMPTY;
                    outline_message.enabled = true;
                    outline_message.effectColor = COLOR_MESSAGE_OUTLINE;
                    outline_message.effectDistance = new Vector2( SIZE_OUTLINE , -SIZE_OUTLINE );
                    break;
                }
            // The skill view shows the message as plain coloured text, so the outline is turned
            // off rather than removed.
            case ItemListType.InheritArmsSkill: {
                    text_message.gameObject.SetActive( true );
                    if ( null == outline_message ) {
                        outline_message = text_message.gameObject.GetComponentWithAdd<Outline>();
                        text_message.gameObject.GetComponentWithAdd<CanvasGroup>();
                    }

                    text_message.color = COLOR_INHERITSKILL;
                    outline_message.enabled = false;
                    break;
                }
            default:
                text_message.gameObject.SetActive( false );
                break;
        }
    }

    /// <summary>
    /// Transform.Find takes a path relative to the button, so nested names such as the level
    /// children resolve; a missing child gives null instead of throwing.
    /// </summary>
    private GameObject find_gameobject( string _path ) {
        var trans_target = game_object.transform.Find( _path );
        if ( null == trans_target ) {
            return null;
        }
        return trans_target.gameObject;
    }

    /// <summary>
    /// 表示タイプ切り替え
    /// </summary>
    /// <param name="_type"></param>
    public void ChangeViewType( ItemListType _type ) {
        // Only visibility and name position are reset. Anything ChangeButtonData showed or hid
        // from the data is replaced by the table defaults until ChangeButtonData runs again.
        setting_ui_parts( _type );

        item_list_type = _type;
    }

    /// <summary>
    /// Applies the selected colours; Stop mirrors this with the deselected colours.
    /// </summary>
    public void Play() {
        if ( buttonData == null ) {
            // 空いている場合は外部の色で色付けまで行う
            if ( null != text_amount ) {
                text_amount.color = COLOR_SELECT;
            }
            text_name.color = COLOR_SELECT;
            return;
        }

        if ( null != text_amount ) {
            var param = buttonData.Parameter;
            // A full stack stays red in both states, e.g. Amount 99 with maxAmount 99 gives
            // COLOR_AMOUNT_MAX.
            if ( param.Amount >= param.maxAmount ) {
                text_amount.color = COLOR_AMOUNT_MAX;
            } else {
                text_amount.color = COLOR_SELECT;
            }
        }

        if ( null != text_fc ) {
            // When money is short, check_visible_text_message has already turned the price red and
            // shown the message, so the price is recoloured only if the message has been hidden
            // since.
            if ( null != text_message && is_short_of_type( ShortOfType.Money ) ) {
                if ( !text_message.gameObject.activeSelf ) {
                    text_fc.color = COLOR_SELECT;
                }
            } else {
                text_fc.color = COLOR_SELECT;
            }
        }

        text_name.color = COLOR_SELECT;

        // Only the skill view recolours the message text on selection.
        switch ( item_list_type ) {
            case ItemListType.InheritArmsSkill:
                if ( null != text_message ) {
                    text_message.color = COLTR_INHERITSKILL_SELECT;
                }
                break;
        }
    }

    public void Stop() {
        if ( buttonData == null ) {
            if ( null != text_amount ) {
                text_amount.color = COLOR_DESELECT;
            }
            text_name.color = COLOR_DESELECT;
            return;
        }

        if ( null != text_amount ) {
            var param = buttonData.Parameter;
            if ( param.Amount >= param.maxAmount ) {
                text_amount.color = COLOR_AMOUNT_MAX;
            } else {
                text_amount.color = COLOR_DESELECT;
            }
        }

        if ( null != text_fc ) {
            if ( null != text_message && is_short_of_type( ShortOfType.Money ) ) {
                if ( !text_message.gameObject.activeSelf ) {
                    text_fc.color = COLOR_DESELECT;
                }
            } else {
                text_fc.color = COLOR_DESELECT;
            }
        }

        text_name.color = COLOR_DESELECT;

        switch ( item_list_type ) {
            case ItemListType.InheritArmsSkill:
                if ( null != text_message ) {
                    text_message.color = COLOR_INHERITSKILL;
                }
                break;
        }
    }

    /// <summary>
    /// ボタンのデータ変更
    /// </summary>
    /// <param name="_button_data">変更するデータ</param>
    public void ChangeButtonData( ItemButtonData _button_data ) {
        // Data without a Parameter is ignored, and the button keeps showing its previous data.
        if ( _button_data == null ) {
            return;
        }

        if ( _button_data.Parameter == null ) {
            return;
        }

        // Stored before the rough-type switch because equip_button_setting reads buttonData, not
        // the argument.
        buttonData = _button_data;

        text_name.text = _button_data.Name;
        item_icon.SetIcon( _button_data.iconParam );

        var rough_type = ItemMasterDataManager.ConvertRoughItemType( _button_data.Parameter.itemType );
        switch ( rough_type ) {
            case RoughItemType.Item:
                if ( null != text_amount ) {
                    bool is_active = true;
                    // Items bought into the bag or garage hide their amount; other inventory types
                    // keep it visible.
                    switch ( _button_data.Parameter.itemInventoryType ) {
                        case ItemInventoryType.BuyToBag:
                        case ItemInventoryType.BuyToGarage:
                            is_active = false;
                            break;
                    }

                    text_amount.gameObject.SetActive( is_active );
                }
                if ( null != gobj_equip_icon ) {
                    gobj_equip_icon.SetActive( false );
                }
                break;
            case RoughItemType.Equip:
                equip_button_setting();
                break;
        }

        // Resets the amount to the deselected colour unless the stack is full, so Play must be
        // called again to show a selected button correctly.
        if ( null != text_amount ) {
            text_amount.text = _button_data.Parameter.Amount.ToString();
            var param = buttonData.Parameter;
            if ( param.Amount >= param.maxAmount ) {
                text_amount.color = COLOR_AMOUNT_MAX;
            } else {
                text_amount.color = COLOR_DESELECT;
            }
        }

        if ( null != gobj_lock_icon ) {
            gobj_lock_icon.SetActive( _button_data.Parameter.isLock );
        }

        if ( null != text_fc ) {
            // The "#,0" format groups thousands with no decimals, e.g. 12345 becomes "12,345".
            text_fc.text = buttonData.Parameter.showTaldavexCredit.ToString( "#,0" );
        }

        // View-type rules run last and override the visibility chosen from the item type above.
        switch ( item_list_type ) {
            case ItemListType.ShopBuyMenu:
                text_amount.gameObject.SetActive( false );
                check_visible_text_message( _button_data );
                break;
            case ItemListType.ShopSellMenu:
                // Selling shows the amount only for items, since the Equip branch has already
                // hidden it for equipment.
                bool is_view = rough_type == RoughItemType.Item;
                text_amount.gameObject.SetActive( is_view );
                text_message.gameObject.SetActive( false );
                break;
            case ItemListType.Repair:
                check_visible_text_message( _button_data );
                break;
            case ItemListType.InheritArmsSkill:
                text_message.gameObject.SetActive( true );
                if ( null != outline_message ) {
                    outline_message.enabled = false;
                }
                // When there is no special skill, the skill name and level are cleared.
                if ( _button_data.Parameter.armsSkillCollection.specialSkill != null ) {
                    text_message.text = _button_data.Parameter.armsSkillCollection.specialSkill.skillData.Name;
                    if ( null != text_level ) {
                        text_level.text = _button_data.Parameter.armsSkillCollection.specialSkill.skillData.Lv.ToString();
                    }
                } else {
                    text_message.text = string.Empty;
                    if ( null != text_level ) {
                        text_level.text = string.Empty;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Bit flags, so both shortages can be held at once: Money | Material equals 3.
    /// </summary>
    private enum ShortOfType : int {
        None = 0 ,

        Money = ( 1 << 0 ) ,
        Material = ( 1 << 1 ) ,
    }

    private ShortOfType short_of_type = ShortOfType.None;

    /// <summary>
    /// Re-evaluates affordability and materials for the current data and updates the price colour,
    /// message text and short_of_type.
    /// </summary>
    private void check_visible_text_message( ItemButtonData _button_data ) {
        if ( null == text_message ) {
            return;
        }

        // The price colour, message and flags are all reset first, so a button reused for new data
        // does not keep an old warning.
        text_fc.color = COLOR_DESELECT;

        text_message.gameObject.SetActive( false );

        short_of_type = ShortOfType.None;
        if ( _button_data == null || _button_data.Parameter == null ) {
            return;
        }

        // Compares the player's credit with the displayed price, e.g. credit 500 against a price
        // of 800 turns the price red and sets the Money flag.
        if ( SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit < _button_data.Parameter.showTaldavexCredit ) {
            text_fc.color = COLOR_AMOUNT_MAX;

            //「購入金額が不足しています」
            //「売却金額が不足しています」
            //「修理代金が不足しています」
            text_message.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ShortOfMoney );

            text_message.gameObject.SetActive( true );

            short_of_type |= ShortOfType.Money;
        }

        // If materials are also short, this text overwrites the money text, and the two messages
        // alternate only through ChangeAnimationSignTextMessage.
        if ( !_button_data.Parameter.isEnoughMaterial ) {
            text_message.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ShortOfMaterial );

            text_message.gameObject.SetActive( true );

            short_of_type |= ShortOfType.Material;
        }
    }

    private bool is_short_of_type( ShortOfType _type ) {
        // True only when every bit of _type is set, so passing None would always return true.
        if ( ( short_of_type & _type ) == _type ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// メッセージテキスト表示アニメーション
    /// </summary>
    /// <param name="_count"></param>
    public void ChangeAnimationSignTextMessage( uint _count ) {
        // Alternates the message between the money and material warnings by the parity of _count,
        // only when both shortages are flagged; with one shortage or none the text stays as it is.
        if ( null == text_message ) {
            return;
        }

        switch ( short_of_type ) {
            case ( ShortOfType.Money | ShortOfType.Material ):
                // Even counts show the money text and odd counts the material text, e.g. counts 0,
                // 1, 2 give money, material, money.
                switch ( _count % 2 ) {
                    case 0:
                        //「購入金額が不足しています」
                        //「売却金額が不足しています」
                        //「修理代金が不足しています」
                        text_message.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ShortOfMoney );
                        break;
                    case 1:
                        text_message.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ShortOfMaterial );
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// 装備しているかどうか
    /// </summary>
    private void equip_button_setting() {
        // Equipment never shows an amount, and this holds even when the prefab has no equip icon.
        if ( null != text_amount ) {
            text_amount.gameObject.SetActive( false );
        }

        if ( null == gobj_equip_icon ) {
            return;
        }

        if ( buttonData == null || buttonData.Parameter == null ) {
            return;
        }

        // Only bag items can be equipped. The slot that this unique ID occupies is looked up, and
        // the icon shows only if that slot's equipped ID matches. Any inventory type not listed
        // leaves the icon as it was.
        switch ( buttonData.Parameter.itemInventoryType ) {
            case ItemInventoryType.Bag:
                var parts_type = SingletonMonoBehaviour<GameManager>.Instance.charaParam.GetEquipPartsType( buttonData.Parameter.uniqueID );
                var unique_id = SingletonMonoBehaviour<GameManager>.Instance.charaParam.GetEquipUniqueID( parts_type );
                if ( unique_id == buttonData.Parameter.uniqueID ) {

                    gobj_equip_icon.SetActive( true );
                } else {
                    gobj_equip_icon.SetActive( false );
                }
                break;
            case ItemInventoryType.None:
            case ItemInventoryType.Garage:
            case ItemInventoryType.BuyToBag:
            case ItemInventoryType.BuyToGarage:
            case ItemInventoryType.OtherPlayerItem:
                gobj_equip_icon.SetActive( false );
                break;
        }
    }
}
