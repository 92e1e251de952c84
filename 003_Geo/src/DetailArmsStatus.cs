/*
 * Fills an item-detail panel with an equipment item's stats: three main rows, four element rows
 * and four status-effect rows, all held by an AttachDetailArmsStatus. SetArmsStatus shows the item
 * beside an optional second item to compare against, and SetArmsStatusCheckEnhanceLimit shows it
 * against its enhancement cap. Both store the item in fields, pick a show_* method by the item's
 * arms category, and then set the row backgrounds. Each show_* method fills the main rows and then
 * calls the matching element and status-effect methods, which read the same stored fields. Every
 * row is finally written by a static set_content_text_* helper that picks the number format,
 * colour and up/down symbol.
 */
using UnityEngine;
using Geo.Common;

/// <summary>
/// 武器やアイテム詳細のステータス群
/// </summary>
public class DetailArmsStatus
{
    /// <summary>
    /// 表示タイプ
    /// </summary>
    private enum TextType : int
    {
        /// <summary>
        /// 比較
        /// </summary>
        UseCompare = 0,
        /// <summary>
        /// 強化上限
        /// </summary>
        CheckEnhanceLimit = 1
    }

    /// <summary>
    /// Holds the row objects (MainStatuses, Attributes, StatusEffects, RootTransform) that every
    /// method writes to; it is set once in the constructor and never replaced.
    /// </summary>
    private AttachDetailArmsStatus attach_arms_status = null;
    /// <summary>
    /// The item being displayed, set by both public setters and cleared when they get null; every
    /// show_* method reads it, so it must be set before any of them runs.
    /// </summary>
    private InventoryItemParameter item_parameter     = null;
    /// <summary>
    /// The item to compare against. Only SetArmsStatus sets it to a non-null value; while it is
    /// null, the compare helpers receive no comparison and leave the colour Normal with no symbol.
    /// </summary>
    private InventoryItemParameter compare_parameter  = null;

    /// <summary>
    /// Collects the main, element and status-effect rows into one list, in that order, when the
    /// object is built.
    /// </summary>
    private System.Collections.Generic.List<DetailArmsStatusContent> list_all_contents = new System.Collections.Generic.List<DetailArmsStatusContent>();

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public DetailArmsStatus(AttachDetailArmsStatus _attach_arms_status, ItemDetailShowType _show_type)
    {
        // The constructor dereferences this right away, so a null argument fails here; each of the
        // Attributes and StatusEffects arrays needs at least four entries for the indexing below.
        attach_arms_status = _attach_arms_status;

        // 属性アイコン
        attach_arms_status.Attributes[0].SetLabelImage(SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconAttribute(AttributeType.Fire));
        attach_arms_status.Attributes[1].SetLabelImage(SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconAttribute(AttributeType.Ice));
        attach_arms_status.Attributes[2].SetLabelImage(SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconAttribute(AttributeType.Thunder));
        // Element icons go into slots zero to three as Fire, Ice, Thunder, God. The
        // show_attribute_* methods write their values into the same slots in the same order, so
        // the two orders must change together or values will sit under the wrong icon.
        attach_arms_status.Attributes[3].SetLabelImage(SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconAttribute(AttributeType.God));

        // ステータスアイコン
        attach_arms_status.StatusEffects[0].SetLabelImage(SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconStatusEffect(StatusEffectType.Venom));
        attach_arms_status.StatusEffects[1].SetLabelImage(SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconStatusEffect(StatusEffectType.Hold));
        attach_arms_status.StatusEffects[2].SetLabelImage(SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconStatusEffect(StatusEffectType.Bind));
        // The fourth status slot gets the Heal icon, but every status-effect method writes 0 into
        // this slot in both display modes, so it never shows a value read from an item.
        attach_arms_status.StatusEffects[3].SetLabelImage(SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconStatusEffect(StatusEffectType.Heal));

        // リストを作る
        list_all_contents.Clear();
        // The list is cleared first, so it holds exactly the rows of this panel: main rows first,
        // then elements, then status effects.
        list_all_contents.AddRange( attach_arms_status.MainStatuses  );
        list_all_contents.AddRange( attach_arms_status.Attributes    );
        list_all_contents.AddRange( attach_arms_status.StatusEffects );
    }

    /// <summary>
    /// テキストデータマネージャ
    /// </summary>
    private TextDataManager text_data_manager
    { get { return Singleton<TextDataManager>.Instance; } }


    /// <summary>
    /// 表示状態を設定
    /// </summary>
    public void SetVisible( bool _visible )
    {
        // Within this class this is the only call that turns the root object back on, so a panel
        // hidden by a null item or an unknown category stays hidden until a caller uses it.
        attach_arms_status.RootTransform.gameObject.SetActive( _visible );
    }

    /// <summary>
    /// 非表示関数
    /// </summary>
    private void hide_content()
    {
        // Hides the whole panel through its root object; the individual rows keep whatever text
        // they had.
        attach_arms_status.RootTransform.gameObject.SetActive( false );
    }

    /// <summary>
    /// ステータス設定
    /// </summary>
    /// <param name="_item_param">設定するアイテム</param>
    /// <param name="_compare_param">比較対象のアイテム</param>
    public void SetArmsStatus(InventoryItemParameter _item_param, InventoryItemParameter _compare_param)
    {
        // A null item hides the panel and drops both stored items, so later show calls cannot read
        // a stale comparison.
        if (_item_param == null)
        {
            hide_content();
            item_parameter = null;
            compare_parameter = null;
            return;
        }
        // The compare item may be null here; in that case each row shows the item's own value with
        // no colour change or arrow.
        item_parameter    = _item_param;
        compare_parameter = _compare_param;
        // Shields hide main rows one and two, so both are made visible again before every redraw;
        // without this, a weapon shown after a shield would be missing two rows.
        attach_arms_status.MainStatuses[1].SetVisible(true);
        attach_arms_status.MainStatuses[2].SetVisible(true);

        // The category read from the item's master data picks the layout. masterData must not be
        // null, because it is dereferenced with no check.
        GameParameter.ArmsCategory category = item_parameter.masterData.ArmsCategory;
        switch (category)
        {
        case GameParameter.ArmsCategory.Blades:
            show_blades(TextType.UseCompare);
            break;
        case GameParameter.ArmsCategory.Guns:
            show_guns(TextType.UseCompare);
            break;
        case GameParameter.ArmsCategory.Shields:
            show_shields(TextType.UseCompare);
            break;
        case GameParameter.ArmsCategory.Bullets:
            show_bullets(TextType.UseCompare);
            break;
        default:
            // Any other category hides the panel and returns before the backgrounds are set. The
            // stored items are kept, but nothing is drawn from them.
            hide_content();
            return;
        }

        // Backgrounds are set only after one of the four handled categories has filled the rows;
        // the sprite depends on the category alone.
        set_icon_bg(category);
    }

    /// <summary>
    /// 強化限界での表示を行う
    /// </summary>
    /// <param name="_item_param"></param>
    public void SetArmsStatusCheckEnhanceLimit(InventoryItemParameter _item_param)
    {
        // The comparison is cleared before the null check, so both the null path and the normal
        // path leave no compare item from an earlier SetArmsStatus call.
        compare_parameter = null;

        // Same handling as in SetArmsStatus: the panel is hidden and the item is dropped.
        if (_item_param == null)
        {
            hide_content();
            item_parameter = null;
            return;
        }


        item_parameter = _item_param;
        // Rows one and two are made visible again for the same reason as in SetArmsStatus, because
        // the shield layout hides them in this mode too.
        attach_arms_status.MainStatuses[1].SetVisible(true);
        attach_arms_status.MainStatuses[2].SetVisible(true);

        // Same category dispatch as SetArmsStatus, but each layout is drawn with current values
        // against the item's enhancement caps instead of against a second item.
        GameParameter.ArmsCategory category = item_parameter.masterData.ArmsCategory;
        switch (category)
        {
        case GameParameter.ArmsCategory.Blades:
            show_blades(TextType.CheckEnhanceLimit);
            break;
        case GameParameter.ArmsCategory.Guns:
            show_guns(TextType.CheckEnhanceLimit);
            break;
        case GameParameter.ArmsCategory.Shields:
            show_shields(TextType.CheckEnhanceLimit);
            break;
        case GameParameter.ArmsCategory.Bullets:
            show_bullets(TextType.CheckEnhanceLimit);
            break;
        // Unknown categories hide the panel and skip the backgrounds, just as in SetArmsStatus.
        default:
            hide_content();
            return;
        }

        // Same background step as in compare mode.
        set_icon_bg(category);
    }

    #region 属性部分

    /// <summary>
    /// 属性表示 ブレード
    /// </summary>
    private void show_attribute_blade(TextType _text_type, bool _is_enable_parameter, bool _is_guns_data)
    {
        // If no item is stored, the element rows are hidden instead of drawn; the show_* callers
        // only run after an item has been stored.
        if (item_parameter == null)
        {
            set_visible_all_attribute_content(false);
            return;
        }

        // Element values come from the item's total attribute set; the same object also supplies
        // the main-row values in show_blades.
        ArmsAttribute atkrib = item_parameter.armsAttributeCollection.TotalAttribute;

        switch (_text_type)
        {
        case TextType.UseCompare:
        {
            // These defaults (no comparison, old values 0) stay in place when no compare item is
            // stored, so the helper sees _is_compare false and ignores the zeros.
            bool is_show_old_value = false;
            int  old_value_fire    = 0;
            int  old_value_ice     = 0;
            int  old_value_thunder = 0;
            int  old_value_god     = 0;
            // With a compare item, its total Fire, Ice, Thunder and God values become the old
            // values. For example, Fire 10 against an old value of 8 draws an up arrow in red.
            if (compare_parameter != null)
            {
                is_show_old_value = true;
                ArmsAttribute attrib = compare_parameter.armsAttributeCollection.TotalAttribute;
                old_value_fire    = attrib.Fire;
                old_value_ice     = attrib.Ice;
                old_value_thunder = attrib.Thunder;
                old_value_god     = attrib.God;
            }

            // Blade formatting writes each value as a plain integer. The label id is None for
            // element rows, because the icon set in the constructor identifies the row.
            set_content_text_compare_blade(attach_arms_status.Attributes[0], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                           atkrib.Fire,    is_show_old_value, old_value_fire);
            set_content_text_compare_blade(attach_arms_status.Attributes[1], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                           atkrib.Ice,     is_show_old_value, old_value_ice);
            set_content_text_compare_blade(attach_arms_status.Attributes[2], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                           atkrib.Thunder, is_show_old_value, old_value_thunder);
            set_content_text_compare_blade(attach_arms_status.Attributes[3], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                           atkrib.God,     is_show_old_value, old_value_god);
        }
        break;
        case TextType.CheckEnhanceLimit:
        {
            // Enhance mode needs three numbers per element: the total value to display, the
            // current enhancement amount, and the cap from the item's master data.
            ArmsAttribute                 enhance_atkrib = item_parameter.armsAttributeCollection.EnhanceAttribute;
            ArmsAttributeEnhanceMasterData attrib_limit = item_parameter.masterData.MaxArmsEnhanceAttributeData;

            // Each row turns red once its current enhancement reaches the cap (for example, Fire
            // enhancement 3 with a cap of 3). Only the total value is printed, and _is_guns_data
            // picks the number format.
            set_content_text_enhance_limit(attach_arms_status.Attributes[0],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Fire,    enhance_atkrib.Fire,    attrib_limit.Fire);
            set_content_text_enhance_limit(attach_arms_status.Attributes[1],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Ice,     enhance_atkrib.Ice,     attrib_limit.Ice);
            set_content_text_enhance_limit(attach_arms_status.Attributes[2],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Thunder, enhance_atkrib.Thunder, attrib_limit.Thunder);
            set_content_text_enhance_limit(attach_arms_status.Attributes[3],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.God,     enhance_atkrib.God,     attrib_limit.God);
        }
        break;
        } // end switch
    }

    /// <summary>
    /// 属性表示 ガン
    /// </summary>
    private void show_attribute_gun(TextType _text_type, bool _is_enable_parameter, bool _is_guns_data)
    {
        // Same null guard as the blade version: without a stored item, all element rows are
        // hidden.
        if (item_parameter == null)
        {
            set_visible_all_attribute_content(false);
            return;
        }

        // The gun variant reads the same total attribute set; it differs from the blade variant
        // only in the helper it uses for compare mode.
        ArmsAttribute atkrib = item_parameter.armsAttributeCollection.TotalAttribute;

        switch (_text_type)
        {
        case TextType.UseCompare:
        {
            bool is_show_old_value = false;
            int  old_value_fire    = 0;
            int  old_value_ice     = 0;
            int  old_value_thunder = 0;
            int  old_value_god     = 0;
            if (compare_parameter != null)
            {
                is_show_old_value = true;
                ArmsAttribute attrib = compare_parameter.armsAttributeCollection.TotalAttribute;
                old_value_fire    = attrib.Fire;
                old_value_ice     = attrib.Ice;
                old_value_thunder = attrib.Thunder;
                old_value_god     = attrib.God;
            }

            // The gun helper prints each element through ItemMasterDataManager.ConvertGunsValue
            // with two decimals and adds the multiply symbol. The up/down colour is still decided
            // from the raw integers before conversion.
            set_content_text_compare_gun(attach_arms_status.Attributes[0], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                         atkrib.Fire,    is_show_old_value, old_value_fire);
            set_content_text_compare_gun(attach_arms_status.Attributes[1], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                         atkrib.Ice,     is_show_old_value, old_value_ice);
            set_content_text_compare_gun(attach_arms_status.Attributes[2], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                         atkrib.Thunder, is_show_old_value, old_value_thunder);
            set_content_text_compare_gun(attach_arms_status.Attributes[3], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                         atkrib.God,     is_show_old_value, old_value_god);
        }
        break;
        case TextType.CheckEnhanceLimit:
        {
            // Enhance mode uses the same current-enhancement and cap sources as the other arms
            // types.
            ArmsAttribute                 enhance_atkrib = item_parameter.armsAttributeCollection.EnhanceAttribute;
            ArmsAttributeEnhanceMasterData attrib_limit = item_parameter.masterData.MaxArmsEnhanceAttributeData;

            // show_guns passes _is_guns_data as true, so here the elements print in the converted
            // two-decimal form with the multiply symbol, matching compare mode.
            set_content_text_enhance_limit(attach_arms_status.Attributes[0],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Fire,    enhance_atkrib.Fire,    attrib_limit.Fire);
            set_content_text_enhance_limit(attach_arms_status.Attributes[1],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Ice,     enhance_atkrib.Ice,     attrib_limit.Ice);
            set_content_text_enhance_limit(attach_arms_status.Attributes[2],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Thunder, enhance_atkrib.Thunder, attrib_limit.Thunder);
            set_content_text_enhance_limit(attach_arms_status.Attributes[3],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.God,     enhance_atkrib.God,     attrib_limit.God);
        }
        break;
        } // end switch
    }

    /// <summary>
    /// 属性表示 シールド
    /// </summary>
    private void show_attribute_shield(TextType _text_type, bool _is_enable_parameter, bool _is_guns_data)
    {
        // Same null guard as the other element methods.
        if (item_parameter == null)
        {
            set_visible_all_attribute_content(false);
            return;
        }

        // A shield's element values come from its total attribute set, as for the other arms
        // types.
        ArmsAttribute atkrib = item_parameter.armsAttributeCollection.TotalAttribute;

        switch (_text_type)
        {
        case TextType.UseCompare:
        {
            bool is_show_old_value = false;
            int  old_value_fire    = 0;
            int  old_value_ice     = 0;
            int  old_value_thunder = 0;
            int  old_value_god     = 0;
            if (compare_parameter != null)
            {
                is_show_old_value = true;
                ArmsAttribute attrib = compare_parameter.armsAttributeCollection.TotalAttribute;
                old_value_fire    = attrib.Fire;
                old_value_ice     = attrib.Ice;
                old_value_thunder = attrib.Thunder;
                old_value_god     = attrib.God;
            }

            // The shield helper also receives the broken flag. A broken item shows each element at
            // half its value rounded up, for example 7 shown as 4, while the colour and arrow are
            // still worked out from the unhalved 7 and the old value.
            set_content_text_compare_shield(attach_arms_status.Attributes[0], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                            atkrib.Fire,    is_show_old_value, old_value_fire, item_parameter.isArmsBroke);
            set_content_text_compare_shield(attach_arms_status.Attributes[1], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                            atkrib.Ice,     is_show_old_value, old_value_ice, item_parameter.isArmsBroke);
            set_content_text_compare_shield(attach_arms_status.Attributes[2], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                            atkrib.Thunder, is_show_old_value, old_value_thunder, item_parameter.isArmsBroke);
            set_content_text_compare_shield(attach_arms_status.Attributes[3], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                            atkrib.God,     is_show_old_value, old_value_god, item_parameter.isArmsBroke);
        }
        break;
        case TextType.CheckEnhanceLimit:
        {
            ArmsAttribute                 enhance_atkrib = item_parameter.armsAttributeCollection.EnhanceAttribute;
            ArmsAttributeEnhanceMasterData attrib_limit = item_parameter.masterData.MaxArmsEnhanceAttributeData;

            // This helper takes no broken flag, so in enhance mode a broken shield's elements
            // print at their full value, and only the cap check colours them.
            set_content_text_enhance_limit(attach_arms_status.Attributes[0],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Fire,    enhance_atkrib.Fire,    attrib_limit.Fire);
            set_content_text_enhance_limit(attach_arms_status.Attributes[1],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Ice,     enhance_atkrib.Ice,     attrib_limit.Ice);
            set_content_text_enhance_limit(attach_arms_status.Attributes[2],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Thunder, enhance_atkrib.Thunder, attrib_limit.Thunder);
            set_content_text_enhance_limit(attach_arms_status.Attributes[3],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.God,     enhance_atkrib.God,     attrib_limit.God);
        }
        break;
        } // end switch
    }

    /// <summary>
    /// 属性表示 バレット
    /// </summary>
    private void show_attribute_bullet(TextType _text_type, bool _is_enable_parameter, bool _is_guns_data)
    {
        // Same null guard as the other element methods.
        if (item_parameter == null)
        {
            set_visible_all_attribute_content(false);
            return;
        }

        // Bullet elements also come from the total attribute set.
        ArmsAttribute atkrib = item_parameter.armsAttributeCollection.TotalAttribute;

        switch (_text_type)
        {
        case TextType.UseCompare:
        {
            bool is_show_old_value = false;
            int  old_value_fire    = 0;
            int  old_value_ice     = 0;
            int  old_value_thunder = 0;
            int  old_value_god     = 0;
            if (compare_parameter != null)
            {
                is_show_old_value = true;
                ArmsAttribute attrib = compare_parameter.armsAttributeCollection.TotalAttribute;
                old_value_fire    = attrib.Fire;
                old_value_ice     = attrib.Ice;
                old_value_thunder = attrib.Thunder;
                old_value_god     = attrib.God;
            }

            // Bullet formatting prints plain integers and uses the shared up/down colour rule, the
            // same as the blade helper.
            set_content_text_compare_bullet(attach_arms_status.Attributes[0], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                            atkrib.Fire,    is_show_old_value, old_value_fire);
            set_content_text_compare_bullet(attach_arms_status.Attributes[1], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                            atkrib.Ice,     is_show_old_value, old_value_ice);
            set_content_text_compare_bullet(attach_arms_status.Attributes[2], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                            atkrib.Thunder, is_show_old_value, old_value_thunder);
            set_content_text_compare_bullet(attach_arms_status.Attributes[3], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                            atkrib.God,     is_show_old_value, old_value_god);
        }
        break;
        case TextType.CheckEnhanceLimit:
        {
            ArmsAttribute                 enhance_atkrib = item_parameter.armsAttributeCollection.EnhanceAttribute;
            ArmsAttributeEnhanceMasterData attrib_limit = item_parameter.masterData.MaxArmsEnhanceAttributeData;

            // show_bullets passes _is_guns_data as false, so bullet elements print as plain
            // integers in enhance mode as well.
            set_content_text_enhance_limit(attach_arms_status.Attributes[0],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Fire,    enhance_atkrib.Fire,    attrib_limit.Fire);
            set_content_text_enhance_limit(attach_arms_status.Attributes[1],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Ice,     enhance_atkrib.Ice,     attrib_limit.Ice);
            set_content_text_enhance_limit(attach_arms_status.Attributes[2],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Thunder, enhance_atkrib.Thunder, attrib_limit.Thunder);
            set_content_text_enhance_limit(attach_arms_status.Attributes[3],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.God,     enhance_atkrib.God,     attrib_limit.God);
        }
        break;
        } // end switch
    }

    /// <summary>
    /// 属性_全状態の表示を設定
    /// </summary>
    private void set_visible_all_attribute_content(bool _enable)
    {
        // Null slots are skipped, so a panel with fewer element objects filled in does not throw
        // here.
        for (int i = 0; i < attach_arms_status.Attributes.Length; ++i)
        {
            DetailArmsStatusContent content = attach_arms_status.Attributes[i];
            if (content == null)  continue;
            content.SetVisible(_enable);
        }
    }

    #endregion 属性部分


    #region ステータス異常部分

    /// <summary>
    /// 全状態の表示を設定
    /// </summary>
    private void set_visible_all_status_effect_content(bool _enable)
    {
        // Same null-skipping loop as for the element rows, applied to the status-effect rows.
        for (int i=0; i<attach_arms_status.StatusEffects.Length; ++i)
        {
            DetailArmsStatusContent content = attach_arms_status.StatusEffects[i];
            if (content == null)  continue;
            content.SetVisible(_enable);
        }
    }

    /// <summary>
    /// ステータス異常表示 ブレード
    /// </summary>
    private void show_status_effect_blade(TextType _text_type, bool _is_enable_parameter, bool _is_guns_data)
    {
        // Without a stored item, the status-effect rows are hidden instead of drawn.
        if (item_parameter == null)
        {
            set_visible_all_status_effect_content(false);
            return;
        }

        // Venom, Hold and Bind are read from the same ArmsAttribute object that holds the element
        // values; nothing here is read for Heal.
        ArmsAttribute atkrib = item_parameter.armsAttributeCollection.TotalAttribute;

        switch (_text_type)
        {
        case TextType.UseCompare:
        {
            bool is_show_old_value = false;
            int  old_value_venom   = 0;
            int  old_value_hold    = 0;
            int  old_value_bind    = 0;
            int  old_value_heal    = 0;
            // With a compare item, Venom, Hold and Bind are compared with its totals, and Heal's
            // old value is set to 0 as well.
            if (compare_parameter != null)
            {
                is_show_old_value = true;
                ArmsAttribute attrib = compare_parameter.armsAttributeCollection.TotalAttribute;
                old_value_venom   = attrib.Venom;
                old_value_hold    = attrib.Hold;
                old_value_bind    = attrib.Bind;
                old_value_heal    = 0;
            }

            // Each status effect is drawn with the blade helper, so it shows as a plain integer
            // with an arrow and colour when a comparison exists.
            set_content_text_compare_blade(attach_arms_status.StatusEffects[0], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                           atkrib.Venom, is_show_old_value, old_value_venom);
            set_content_text_compare_blade(attach_arms_status.StatusEffects[1], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                           atkrib.Hold,  is_show_old_value, old_value_hold);
            set_content_text_compare_blade(attach_arms_status.StatusEffects[2], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                           atkrib.Bind,  is_show_old_value, old_value_bind);
            // The Heal row passes 0 against an old value of 0, so the comparison finds them equal:
            // Normal colour and no symbol, even with a compare item.
            set_content_text_compare_blade(attach_arms_status.StatusEffects[3], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                           0,            is_show_old_value, old_value_heal);
        }
        break;
        case TextType.CheckEnhanceLimit:
        {
            // Every caller passes _is_enable_parameter as false in enhance mode, so each row shows
            // the NonCategory text instead of a number. The -1 against 0 would only matter if a
            // row were enabled: -1 is below 0, so the colour would stay Normal.
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[0],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Venom, -1, 0);
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[1],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Hold,  -1, 0);
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[2],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Bind,  -1, 0);
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[3],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           0,            -1, 0);
        }
        break;
        } // end switch
    }

    /// <summary>
    /// ステータス異常表示 ガン
    /// </summary>
    private void show_status_effect_gun(TextType _text_type, bool _is_enable_parameter, bool _is_guns_data)
    {
        // Same null guard as the blade status-effect method.
        if (item_parameter == null)
        {
            set_visible_all_status_effect_content(false);
            return;
        }

        // Status values for guns come from the same total attribute set.
        ArmsAttribute atkrib = item_parameter.armsAttributeCollection.TotalAttribute;

        switch (_text_type)
        {
        case TextType.UseCompare:
        {
            bool is_show_old_value = false;
            int  old_value_venom   = 0;
            int  old_value_hold    = 0;
            int  old_value_bind    = 0;
            int  old_value_heal    = 0;
            if (compare_parameter != null)
            {
                is_show_old_value = true;
                ArmsAttribute attrib = compare_parameter.armsAttributeCollection.TotalAttribute;
                old_value_venom   = attrib.Venom;
                old_value_hold    = attrib.Hold;
                old_value_bind    = attrib.Bind;
                old_value_heal    = 0;
            }

            // In compare mode, show_guns enables these rows, so the gun helper prints Venom, Hold
            // and Bind converted to two decimals with the multiply symbol, like the gun elements.
            set_content_text_compare_gun(attach_arms_status.StatusEffects[0], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                         atkrib.Venom, is_show_old_value, old_value_venom);
            set_content_text_compare_gun(attach_arms_status.StatusEffects[1], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                         atkrib.Hold,  is_show_old_value, old_value_hold);
            set_content_text_compare_gun(attach_arms_status.StatusEffects[2], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                         atkrib.Bind,  is_show_old_value, old_value_bind);
            // Heal again compares 0 with 0 and so keeps the Normal colour and shows no arrow.
            set_content_text_compare_gun(attach_arms_status.StatusEffects[3], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                         0,            is_show_old_value, old_value_heal);
        }
        break;
        case TextType.CheckEnhanceLimit:
        {
            // show_guns passes false for both flags in enhance mode, so these rows show the
            // NonCategory text, and the -1/0 pair never reaches the cap check.
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[0],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Venom, -1, 0);
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[1],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Hold,  -1, 0);
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[2],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Bind,  -1, 0);
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[3],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           0,            -1, 0);
        }
        break;
        } // end switch
    }

    /// <summary>
    /// ステータス異常表示 シールド
    /// </summary>
    private void show_status_effect_shield(TextType _text_type, bool _is_enable_parameter, bool _is_guns_data)
    {
        // Same null guard as the other status-effect methods.
        if (item_parameter == null)
        {
            set_visible_all_status_effect_content(false);
            return;
        }

        // Status values for shields come from the same total attribute set.
        ArmsAttribute atkrib = item_parameter.armsAttributeCollection.TotalAttribute;

        switch (_text_type)
        {
        case TextType.UseCompare:
        {
            bool is_show_old_value = false;
            int  old_value_venom   = 0;
            int  old_value_hold    = 0;
            int  old_value_bind    = 0;
            int  old_value_heal    = 0;
            if (compare_parameter != null)
            {
                is_show_old_value = true;
                ArmsAttribute attrib = compare_parameter.armsAttributeCollection.TotalAttribute;
                old_value_venom   = attrib.Venom;
                old_value_hold    = attrib.Hold;
                old_value_bind    = attrib.Bind;
                old_value_heal    = 0;
            }

            // show_shields passes _is_enable_parameter as false in compare mode too, so every
            // shield status row shows the NonCategory text; the comparison values and the broken
            // flag are passed but not used on that path.
            set_content_text_compare_shield(attach_arms_status.StatusEffects[0], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                               atkrib.Venom, is_show_old_value, old_value_venom, item_parameter.isArmsBroke);
            set_content_text_compare_shield(attach_arms_status.StatusEffects[1], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                               atkrib.Hold,  is_show_old_value, old_value_hold, item_parameter.isArmsBroke);
            set_content_text_compare_shield(attach_arms_status.StatusEffects[2], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                               atkrib.Bind,  is_show_old_value, old_value_bind, item_parameter.isArmsBroke);
            set_content_text_compare_shield(attach_arms_status.StatusEffects[3], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                               0,            is_show_old_value, old_value_heal, item_parameter.isArmsBroke);
        }
        break;
        case TextType.CheckEnhanceLimit:
        {
            // Disabled as in compare mode: each row shows the NonCategory text.
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[0],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Venom, -1, 0);
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[1],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Hold,  -1, 0);
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[2],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Bind,  -1, 0);
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[3],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           0, -1, 0);
        }
        break;
        } // end switch
    }

    /// <summary>
    /// ステータス異常表示 バレット
    /// </summary>
    private void show_status_effect_bullet(TextType _text_type, bool _is_enable_parameter, bool _is_guns_data)
    {
        // Same null guard as the other status-effect methods.
        if (item_parameter == null)
        {
            set_visible_all_status_effect_content(false);
            return;
        }

        // Status values for bullets come from the same total attribute set.
        ArmsAttribute atkrib = item_parameter.armsAttributeCollection.TotalAttribute;

        switch (_text_type)
        {
        case TextType.UseCompare:
        {
            bool is_show_old_value = false;
            int  old_value_venom   = 0;
            int  old_value_hold    = 0;
            int  old_value_bind    = 0;
            int  old_value_heal    = 0;
            if (compare_parameter != null)
            {
                is_show_old_value = true;
                ArmsAttribute attrib = compare_parameter.armsAttributeCollection.TotalAttribute;
                old_value_venom   = attrib.Venom;
                old_value_hold    = attrib.Hold;
                old_value_bind    = attrib.Bind;
                old_value_heal    = 0;
            }

            // In compare mode, show_bullets enables these rows, so they show plain integers with
            // the shared up/down colouring.
            set_content_text_compare_bullet(attach_arms_status.StatusEffects[0], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                            atkrib.Venom, is_show_old_value, old_value_venom);
            set_content_text_compare_bullet(attach_arms_status.StatusEffects[1], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                            atkrib.Hold,  is_show_old_value, old_value_hold);
            set_content_text_compare_bullet(attach_arms_status.StatusEffects[2], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                            atkrib.Bind,  is_show_old_value, old_value_bind);
            set_content_text_compare_bullet(attach_arms_status.StatusEffects[3], WordsAndText.MenuTextID.None, _is_enable_parameter,
                                            0,            is_show_old_value, old_value_heal);
        }
        break;
        case TextType.CheckEnhanceLimit:
        {
            // show_bullets disables status effects in enhance mode, so these rows show the
            // NonCategory text.
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[0],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Venom, -1, 0);
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[1],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Hold,  -1, 0);
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[2],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           atkrib.Bind,  -1, 0);
            set_content_text_enhance_limit(attach_arms_status.StatusEffects[3],
                                           WordsAndText.MenuTextID.None, _is_enable_parameter, _is_guns_data,
                                           0, -1, 0);
        }
        break;
        } // end switch
    }
    #endregion ステータス異常部分


    /// <summary>
    /// 背景を設定
    /// </summary>
    private void set_icon_bg(GameParameter.ArmsCategory _category)
    {
        // One background sprite is chosen per arms category and shared by all element and
        // status-effect rows; the main rows' backgrounds are not changed here.
        Sprite info = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconStatusBase(_category);
        // Unlike the visibility loops, these loops do not check for null entries.
        foreach (var content in attach_arms_status.Attributes)
        {
            content.SetLabelBG(info);
        }

        // Status-effect rows get the same sprite as the element rows.
        foreach (var content in attach_arms_status.StatusEffects)
        {
            content.SetLabelBG(info);
        }
    }

    #region ステータス表示部分(武器種別)

    /// <summary>
    /// ブレード表示
    /// </summary>
    private void show_blades(TextType _type)
    {
        // Reads item_parameter with no null check; both public setters return early on null, so
        // this is reached only with a stored item.
        ArmsAttribute normal_value = item_parameter.armsAttributeCollection.TotalAttribute;

        switch(_type)
        {
            case TextType.UseCompare:
            {
                // Blades compare all three main stats. Without a compare item the old values stay
                // 0, but _is_compare is false, so no arrow is drawn.
                bool is_show_old_value = false;
                int  old_value_Sunder  = 0;
                int  old_value_Crush   = 0;
                int  old_value_Pierce  = 0;
                if (compare_parameter != null)
                {
                    is_show_old_value = true;
                    ArmsAttribute attrib = compare_parameter.armsAttributeCollection.TotalAttribute;
                    old_value_Sunder  = attrib.Sunder;
                    old_value_Crush   = attrib.Crush;
                    old_value_Pierce  = attrib.Pierce;
                }

                // A blade fills all three main rows (Sunder, Crush, Pierce) with enabled values.
                // For example, Crush 40 against an old value of 45 shows 40 in blue with a down
                // arrow.
                set_content_text_compare_blade(attach_arms_status.MainStatuses[0], WordsAndText.MenuTextID.Sunder, true,
                                               normal_value.Sunder, is_show_old_value, old_value_Sunder);
                set_content_text_compare_blade(attach_arms_status.MainStatuses[1], WordsAndText.MenuTextID.Crush,  true,
                                               normal_value.Crush,  is_show_old_value, old_value_Crush);
                set_content_text_compare_blade(attach_arms_status.MainStatuses[2], WordsAndText.MenuTextID.Pierce, true,
                                               normal_value.Pierce, is_show_old_value, old_value_Pierce);
                // Elements and status effects are both enabled for blades in compare mode; the
                // guns flag is false, although compare mode does not read it.
                show_attribute_blade(_type, true, false);
                show_status_effect_blade(_type, true, false);
            }
            break;

            case TextType.CheckEnhanceLimit:
            {
                // Enhance mode uses the enhancement amount for the cap check only; the printed
                // number is still the total value.
                ArmsAttribute                 enhance_score = item_parameter.armsAttributeCollection.EnhanceAttribute;
                ArmsAttributeEnhanceMasterData attrib_limit  = item_parameter.masterData.MaxArmsEnhanceAttributeData;

                // Each main row prints its total value and turns red when its enhancement has
                // reached the cap, for example Sunder enhancement 10 with a cap of 10.
                set_content_text_enhance_limit(attach_arms_status.MainStatuses[0], WordsAndText.MenuTextID.Sunder, true, false,
                                               normal_value.Sunder, enhance_score.Sunder, attrib_limit.Sunder);
                set_content_text_enhance_limit(attach_arms_status.MainStatuses[1], WordsAndText.MenuTextID.Crush,  true, false,
                                               normal_value.Crush,  enhance_score.Crush,  attrib_limit.Crush);
                set_content_text_enhance_limit(attach_arms_status.MainStatuses[2], WordsAndText.MenuTextID.Pierce, true, false,
                                               normal_value.Pierce, enhance_score.Pierce, attrib_limit.Pierce);
                show_attribute_blade(_type, true, false);
                // In enhance mode, status effects are drawn disabled for blades, so they show the
                // NonCategory text while the elements still show values.
                show_status_effect_blade(_type, false, false);
            }
            break;
        }
    }
 

    /// <summary>
    /// ガン表示
    /// _ TextType 共通
    /// </summary>
    private void show_guns(TextType _type)
    {
        // Guns use the same three main rows but format values through the gun conversion instead
        // of as plain integers.
        ArmsAttribute normal_value = item_parameter.armsAttributeCollection.TotalAttribute;

        switch (_type)
        {
            case TextType.UseCompare:
            {
                bool is_show_old_value = false;
                int  old_value_Crush   = 0;
                int  old_value_Pierce  = 0;
                if (compare_parameter != null)
                {
                    is_show_old_value = true;
                    ArmsAttribute attrib = compare_parameter.armsAttributeCollection.TotalAttribute;
                    old_value_Crush  = attrib.Crush;
                    old_value_Pierce = attrib.Pierce;
                }

                // The Sunder row is disabled for guns, so it shows the NonCategory text; no
                // comparison is passed because that row has no number.
                set_content_text_compare_gun(attach_arms_status.MainStatuses[0], WordsAndText.MenuTextID.Sunder, false,
                                             normal_value.Sunder,    false, 0);
                // Crush and Pierce are compared on their raw integers, then printed in converted
                // two-decimal form with the multiply symbol.
                set_content_text_compare_gun(attach_arms_status.MainStatuses[1], WordsAndText.MenuTextID.Crush,  true,
                                             normal_value.Crush,  is_show_old_value, old_value_Crush);
                set_content_text_compare_gun(attach_arms_status.MainStatuses[2], WordsAndText.MenuTextID.Pierce, true,
                                             normal_value.Pierce, is_show_old_value, old_value_Pierce);
                // Both flags are true. In compare mode the guns flag goes unused, because the gun
                // helper is chosen by the method itself.
                show_attribute_gun(_type, true, true);
                show_status_effect_gun(_type, true, true);
            }
            break;

            case TextType.CheckEnhanceLimit:
            {
                // Enhance mode reads the current enhancement and the caps, as the other categories
                // do.
                ArmsAttribute                 enhance_value = item_parameter.armsAttributeCollection.EnhanceAttribute;
                ArmsAttributeEnhanceMasterData attrib_limit   = item_parameter.masterData.MaxArmsEnhanceAttributeData;

                // Sunder is disabled here too. For Crush and Pierce, the true guns flag selects
                // the converted two-decimal format inside the enhance-limit helper.
                set_content_text_enhance_limit(attach_arms_status.MainStatuses[0], WordsAndText.MenuTextID.Sunder, false, true,
                                               normal_value.Sunder, enhance_value.Sunder, attrib_limit.Sunder);
                set_content_text_enhance_limit(attach_arms_status.MainStatuses[1], WordsAndText.MenuTextID.Crush,  true, true,
                                               normal_value.Crush,  enhance_value.Crush,  attrib_limit.Crush);
                set_content_text_enhance_limit(attach_arms_status.MainStatuses[2], WordsAndText.MenuTextID.Pierce, true, true,
                                               normal_value.Pierce, enhance_value.Pierce, attrib_limit.Pierce);
                show_attribute_gun(_type, true, true);
                // Status effects are drawn disabled for guns in enhance mode, so their guns flag
                // is passed as false.
                show_status_effect_gun(_type, false, false);
            }
            break;
        }
    }

    /// <summary>
    /// シールド表示
    /// </summary>
    private void show_shields(TextType _type)
    {
        // Shields show a single main stat, physical defense, taken from the total attribute set.
        ArmsAttribute normal_value = item_parameter.armsAttributeCollection.TotalAttribute;

        switch (_type)
        {
            case TextType.UseCompare:
            {
                bool is_show_old_value     = false;
                int  old_value_PhyDefense  = 0;
                if (compare_parameter != null)
                {
                    is_show_old_value = true;
                    ArmsAttribute attrib = compare_parameter.armsAttributeCollection.TotalAttribute;
                    old_value_PhyDefense = attrib.PhysicalDefense;
                }

                // Only physical defense is compared for shields. A broken shield prints half its
                // defense rounded up, while the arrow still compares the unhalved value with the
                // compare item's value.
                set_content_text_compare_shield(attach_arms_status.MainStatuses[0], WordsAndText.MenuTextID.BaseDefense, true,
                                                   normal_value.PhysicalDefense, is_show_old_value, old_value_PhyDefense, item_parameter.isArmsBroke);
                // A shield uses only the first main row, for physical defense. The other two rows
                // are hidden here, and each new item display makes them visible again before
                // drawing.
                attach_arms_status.MainStatuses[1].SetVisible(false);
                attach_arms_status.MainStatuses[2].SetVisible(false);
                // Shield elements are enabled and compared.
                show_attribute_shield(_type, true, false);
                // Shield status effects are disabled, so they show the NonCategory text in both
                // modes.
                show_status_effect_shield(_type, false, false);
            }
            break;

            case TextType.CheckEnhanceLimit:
            {
                // Enhance mode compares physical-defense enhancement with its cap from master
                // data.
                ArmsAttribute                 enhance_value = item_parameter.armsAttributeCollection.EnhanceAttribute;
                ArmsAttributeEnhanceMasterData attrib_limit  = item_parameter.masterData.MaxArmsEnhanceAttributeData;

                // Defense prints as a plain integer at full value; the broken flag plays no part
                // in this mode.
                set_content_text_enhance_limit(attach_arms_status.MainStatuses[0], WordsAndText.MenuTextID.BaseDefense, true, false,
                                               normal_value.PhysicalDefense, enhance_value.PhysicalDefense, attrib_limit.PhysicalDefense);
                // Same row layout as compare mode: the two unused main rows are hidden until the
                // next public setter turns them on.
                attach_arms_status.MainStatuses[1].SetVisible(false);
                attach_arms_status.MainStatuses[2].SetVisible(false);
                show_attribute_shield(_type, true, false);
                show_status_effect_shield(_type, false, false);
            }
            break;
        }
    }

    /// <summary>
    /// バレット表示
    /// </summary>
    private void show_bullets(TextType _type)
    {
        // Bullets follow the gun row layout but print plain integers.
        ArmsAttribute normal_value = item_parameter.armsAttributeCollection.TotalAttribute;

        switch (_type)
        {
            case TextType.UseCompare:
            {
                bool is_show_old_value = false;
                int  old_value_Crush   = 0;
                int  old_value_Pierce  = 0;
                if (compare_parameter != null)
                {
                    is_show_old_value = true;
                    ArmsAttribute attrib = compare_parameter.armsAttributeCollection.TotalAttribute;
                    old_value_Crush  = attrib.Crush;
                    old_value_Pierce = attrib.Pierce;
                }

                // Sunder is disabled for bullets and shows the NonCategory text, with no
                // comparison passed.
                set_content_text_compare_bullet(attach_arms_status.MainStatuses[0], WordsAndText.MenuTextID.Sunder, false,
                                                normal_value.Sunder, false, 0);
                // Crush and Pierce are compared when a compare item exists. For example, Pierce 12
                // against 12 keeps the Normal colour with no symbol.
                set_content_text_compare_bullet(attach_arms_status.MainStatuses[1], WordsAndText.MenuTextID.Crush,  true,
                                                normal_value.Crush,  is_show_old_value, old_value_Crush);
                set_content_text_compare_bullet(attach_arms_status.MainStatuses[2], WordsAndText.MenuTextID.Pierce, true,
                                                normal_value.Pierce, is_show_old_value, old_value_Pierce);
                // Elements and status effects are both enabled for bullets in compare mode, and
                // both use the bullet helper's plain integers.
                show_attribute_bullet(_type, true, false);
                show_status_effect_bullet(_type, true, false);
            }
            break;

            case TextType.CheckEnhanceLimit:
            {
                ArmsAttribute                 enhance_value = item_parameter.armsAttributeCollection.EnhanceAttribute;
                ArmsAttributeEnhanceMasterData attrib_limit   = item_parameter.masterData.MaxArmsEnhanceAttributeData;

                // In enhance mode the Sunder row stays disabled; the guns flag is false, so Crush
                // and Pierce print plain integers.
                set_content_text_enhance_limit(attach_arms_status.MainStatuses[0], WordsAndText.MenuTextID.Sunder, false, false,
                                               normal_value.Sunder, enhance_value.Sunder, attrib_limit.Sunder);
                set_content_text_enhance_limit(attach_arms_status.MainStatuses[1], WordsAndText.MenuTextID.Crush,  true, false,
                                               normal_value.Crush,  enhance_value.Crush,  attrib_limit.Crush);
                set_content_text_enhance_limit(attach_arms_status.MainStatuses[2], WordsAndText.MenuTextID.Pierce, true, false,
                                               normal_value.Pierce, enhance_value.Pierce, attrib_limit.Pierce);
                show_attribute_bullet(_type, true, false);
                // Status effects are disabled in enhance mode for bullets, as for every other
                // category.
                show_status_effect_bullet(_type, false, false);
            }
            break;
        }
    }

    #endregion ステータス表示部分(武器種別)


    #region ステータス表示部分

    /// <summary>
    /// 表示(比較専用)
    /// ブレード用
    /// </summary>
    /// <param name="_target">変更対象のオブジェクト</param>
    /// <param name="_label_id">ラベルTextID</param>
    /// <param name="_is_enable_parameter">表示可能か</param>
    /// <param name="_item_param">アイテムのステータス</param>
    /// <param name="_is_compare">比較対象はあるか</param>
    /// <param name="_compare_param">比較対象のステータス</param>
    private static void set_content_text_compare_blade(DetailArmsStatusContent _target, WordsAndText.MenuTextID    _label_id,
                                                       bool _is_enable_parameter,       int _item_param,  bool _is_compare,    int _compare_param)
    {
        // A missing row object is skipped without error, so a partly filled panel still draws its
        // other rows.
        if (_target == null)  return;

        // The label is set even when the value is disabled, so a disabled row keeps its label next
        // to the NonCategory text.
        _target.SetLabelText(Singleton<TextDataManager>.Instance.GetMenuTextData(_label_id));

        // Starting values: Normal colour and empty strings. They stay this way for a disabled row,
        // or for an enabled row with no comparison.
        var  color_type = DetailArmsStatusContent.ColorType.Normal;
        string value_text = string.Empty;
        string word_text  = string.Empty;
        string sign_text  = string.Empty;

        if (_is_enable_parameter)
        {
            // 比較
            if (_is_compare)
            {
                // Sets the colour and the arrow symbol only when a comparison exists; otherwise
                // the defaults above remain.
                get_compare_param_color(_item_param, _compare_param, ref color_type, ref sign_text);
            }

            // Blade values print as plain integers with no unit word.
            value_text = string.Format("{0}", _item_param);
        }
        else
        {
            // A disabled row replaces its number with the NonCategory menu text, with no colour
            // and no symbol.
            value_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.NonCategory);
        }

        // The value, unit word, arrow symbol and colour are handed to the row in one call, so a
        // row always gets a full set of values from one helper.
        _target.SetValue(value_text, word_text, sign_text, color_type);
    }

    /// <summary>
    /// 表示(比較専用)
    /// ガン用
    /// </summary>
    /// <param name="_target">変更対象のオブジェクト</param>
    /// <param name="_label_id">ラベルTextID</param>
    /// <param name="_is_enable_parameter">表示可能か</param>
    /// <param name="_item_param">アイテムのステータス</param>
    /// <param name="_is_compare">比較対象はあるか</param>
    /// <param name="_compare_param">比較対象のステータス</param>
    private static void set_content_text_compare_gun(DetailArmsStatusContent _target, WordsAndText.MenuTextID _label_id,
                                                    bool _is_enable_parameter, int _item_param, bool _is_compare, int _compare_param)
    {
        // Same null skip as the other helpers.
        if (_target == null) return;

        _target.SetLabelText(Singleton<TextDataManager>.Instance.GetMenuTextData(_label_id));

        var color_type    = DetailArmsStatusContent.ColorType.Normal;
        string value_text = string.Empty;
        string word_text  = string.Empty;
        string sign_text  = string.Empty;

        if (_is_enable_parameter)
        {
            // 比較
            if (_is_compare)
            {
                // The colour is decided from the raw integers, before the gun conversion below.
                get_compare_param_color(_item_param, _compare_param, ref color_type, ref sign_text);
            }

            // The raw integer is converted by ItemMasterDataManager.ConvertGunsValue and formatted
            // with two decimals.
            value_text = string.Format("{0:f2}", ItemMasterDataManager.ConvertGunsValue(_item_param));
            // The multiply symbol becomes the unit word, so gun values show as multipliers.
            word_text = Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Multiply);
        }
        else
        {
            // A disabled gun row shows the NonCategory text and no multiply symbol, because
            // word_text is only set on the enabled path.
            value_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.NonCategory);
        }

        _target.SetValue(value_text, word_text, sign_text, color_type);
    }

    /// <summary>
    /// 表示(シールド/比較)
    /// シールド用
    /// </summary>
    /// <param name="_target">変更対象のオブジェクト</param>
    /// <param name="_label_id">ラベルTextID</param>
    /// <param name="_is_enable_parameter">表示可能か</param>
    /// <param name="_item_param">アイテムのステータス</param>
    /// <param name="_is_compare">比較対象はあるか</param>
    /// <param name="_compare_param">比較対象のステータス</param>
    /// <param name="_isArmsBroke">破損しているか</param>
    private static void set_content_text_compare_shield( DetailArmsStatusContent  _target,  WordsAndText.MenuTextID    _label_id,
                                                        bool                      _is_enable_parameter,  int  _item_param,  bool _is_compare,  int _compare_param, bool _isArmsBroke)
    {
        // Same null skip as the other helpers.
        if (_target == null)  return;

        _target.SetLabelText(Singleton<TextDataManager>.Instance.GetMenuTextData(_label_id));

        DetailArmsStatusContent.ColorType color_type = DetailArmsStatusContent.ColorType.Normal;
        string value_text = string.Empty;
        string word_text  = string.Empty;
        string sign_text  = string.Empty;

        if (_is_enable_parameter)
        {
            // 比較
            if (_is_compare)
            {
                // The colour and arrow come from the unhalved item and compare values passed in.
                get_compare_param_color(_item_param, _compare_param, ref color_type, ref sign_text);
            }

            if (_isArmsBroke)
            {
                // A broken item shows half its value, rounded up: 7 becomes ceil(3.5) = 4, and 10
                // becomes 5. The double result is cast back to int before formatting.
                value_text = string.Format("{0}", (int)System.Math.Ceiling(_item_param * 0.5));
            }
            else
            {
                // An unbroken item prints its value as is.
                value_text = string.Format("{0}", _item_param);
            }
        }
        else
        {
            // A disabled shield row shows the NonCategory text whether or not the item is broken.
            value_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.NonCategory);
        }

        _target.SetValue(value_text, word_text, sign_text, color_type);
    }

    /// <summary>
    /// 表示(比較専用)
    /// バレット用
    /// </summary>
    /// <param name="_target">変更対象のオブジェクト</param>
    /// <param name="_label_id">ラベルTextID</param>
    /// <param name="_is_enable_parameter">表示可能か</param>
    /// <param name="_item_param">アイテムのステータス</param>
    /// <param name="_is_compare">比較対象はあるか</param>
    /// <param name="_compare_param">比較対象のステータス</param>
    private static void set_content_text_compare_bullet(DetailArmsStatusContent _target, WordsAndText.MenuTextID _label_id,
                                                        bool _is_enable_parameter, int _item_param, bool _is_compare, int _compare_param)
    {
        // Same null skip as the other helpers.
        if (_target == null)  return;

        _target.SetLabelText(Singleton<TextDataManager>.Instance.GetMenuTextData(_label_id));

        DetailArmsStatusContent.ColorType color_type = DetailArmsStatusContent.ColorType.Normal;
        string value_text = string.Empty;
        string word_text  = string.Empty;
        string sign_text  = string.Empty;

        if (_is_enable_parameter)
        {
            // 比較
            if (_is_compare)
            {
                // Uses the same higher/lower colour rule as the other compare helpers.
                get_compare_param_color(_item_param, _compare_param, ref color_type, ref sign_text);
            }

            // Bullet values print as plain integers, the same as blades, with no unit word.
            value_text = string.Format("{0}", _item_param);
        }
        else
        {
            value_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.NonCategory);
        }

        _target.SetValue(value_text, word_text, sign_text, color_type);
    }

    /// <summary>
    /// 比較表示取得
    /// </summary>
    /// <param name="_item_param">アイテムのパラメータ</param>
    /// <param name="_compare_param">比較対象のパラメータ</param>
    /// <param name="_color_type">色種別</param>
    /// <param name="_text">記号情報</param>
    private static void get_compare_param_color(int _item_param, int _compare_param, ref DetailArmsStatusContent.ColorType _color_type, ref string _text)
    {
        // A lower value than the compared item gives blue and a down symbol. For example, 8
        // against 10 returns Blue with Down.
        if (_item_param < _compare_param)
        {
            _color_type = DetailArmsStatusContent.ColorType.Blue;
            _text = Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Down);
            return;
        }

        // A higher value gives red and an up symbol. For example, 12 against 10 returns Red with
        // Up.
        if (_item_param > _compare_param)
        {
            _color_type = DetailArmsStatusContent.ColorType.Red;
            _text = Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Up);
            return;
        }

        // Equal values reset both outputs, so a ref value left from an earlier call cannot remain.
        _color_type = DetailArmsStatusContent.ColorType.Normal;
        _text       = string.Empty;
    }

    /// <summary>
    /// 表示(比較専用)
    /// 強化上限テキスト表示時用
    /// </summary>
    /// <param name="_target">変更対象のオブジェクト</param>
    /// <param name="_label_id">ラベルTextID</param>
    /// <param name="_is_enable_parameter">表示可能か</param>
    /// <param name="_is_guns">Gun項目か</param>
    /// <param name="_item_param">アイテムのステータス</param>
    /// <param name="_current_enhance">現在の強化度</param>
    /// <param name="_limit_enhance">強化上限値</param>
    private static void set_content_text_enhance_limit(DetailArmsStatusContent _target,  WordsAndText.MenuTextID _label_id,
                                                       bool _is_enable_parameter, bool _is_guns,  int _item_param,  int _current_enhance,  int _limit_enhance)
    {
        // Same null skip as the compare helpers.
        if (_target == null)  return;

        _target.SetLabelText(Singleton<TextDataManager>.Instance.GetMenuTextData(_label_id));
        DetailArmsStatusContent.ColorType color_type = DetailArmsStatusContent.ColorType.Normal;
        string value_text    = string.Empty;
        string word_text     = string.Empty;

        // A disabled row shows the NonCategory text; the cap check and the guns format are
        // skipped.
        if (!_is_enable_parameter)
        {
            value_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.NonCategory);
        }
        else
        {
            // Reaching the cap counts as well as passing it: current 5 with a cap of 5 is red,
            // current 4 with a cap of 5 stays Normal. The status rows' -1 against 0 would stay
            // Normal.
            if (_current_enhance >= _limit_enhance)      color_type = DetailArmsStatusContent.ColorType.Red;

            // The guns flag chooses the same two-decimal converted format and multiply symbol that
            // the gun compare helper uses.
            if (_is_guns)
            {
                value_text = string.Format("{0:f2}", ItemMasterDataManager.ConvertGunsValue(_item_param));
                word_text  = Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Multiply);
            }
            else
            {
                // Every other row prints its total value as a plain integer, whatever its
                // enhancement amount.
                value_text = string.Format("{0}", _item_param);
            }
        }

        // No arrow is drawn in this mode, because the sign text is always empty; only the red
        // colour marks a capped stat.
        _target.SetValue(value_text, word_text, string.Empty, color_type);
    }

    #endregion ステータス表示部分
}
