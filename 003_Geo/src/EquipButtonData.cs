/*
 * Holds what one equipment slot button shows: the item, its display name and icon, a main status
 * number, and the lists of nonzero attributes and status effects. The constructor records the part
 * type first, because the arms and avatar categories are derived from it on every read. It then
 * computes the main value and the lists from the item's total attributes. An empty slot gets a
 * fallback name and a category icon instead. EquipButton reads the lists through GetAttributeData
 * and GetStatusEffectData, stepping an index until they report Invalid and 0.
 */
using System;
using System.Collections.Generic;

using WordsAndText;
using Geo.Common;
using Geo.Client.Data;

/// <summary>
/// ボタン情報基底クラス.
/// </summary>
public class EquipButtonData
{
    /// <summary>
    /// Number of status effects checked in init_statu_effect: Venom and Hold.
    /// </summary>
    private const int MAX_STATUS_EFFECT = 2;
    /// <summary>
    /// Returned by the getters when there is no entry; EquipButton stops its scan on a zero value.
    /// </summary>
    private const int INVLAID_VALUE     = 0;

    public  InventoryItemParameter itemParameter { get; private set; }

    //--------------------------------------------------------------------------
    // 表示情報.

    public  string Name { get; private set; }				// 表示名
    /// <summary>
    /// Guns show a multiply symbol plus two decimals, so 7.5 becomes the symbol followed by 7.50.
    /// Every other category casts to int, truncating toward zero, so 45.9 shows as 45.
    /// </summary>
    public  string mainStatus {
        get
        {
            string main_status = "" + main_status_value;
            switch( armsCategory )
            {
                // 要求仕様で砲撃系には四捨五入が必要.
                case GameParameter.ArmsCategory.Guns:
                {
                    var multiply_symbol = Singleton<TextDataManager>.Instance.GetSymbolText( SymbolTextID.Multiply );
                    main_status = multiply_symbol + string.Format( "{0:f2}", main_status_value );
                }
                break;

                default:
                {
                    main_status = "" + ((int)main_status_value);
                }
                break;
            }
            return main_status;
        }
    }			// メイン

    public  ItemIconParam iconParam { get; private set; }

    //--------------------------------------------------------------------------
    // 内部情報.

    public  int masterId { get { return itemParameter == null ? 0 : itemParameter.masterID; } }
    /// <summary>
    /// Both ids read 0 for an empty slot.
    /// </summary>
    public  long uniqueId { get { return itemParameter == null ? 0 : itemParameter.uniqueID; } }
    public  bool isSlotLock { get; private set; }

    public GameParameter.EquipPartsType partsType { get; private set; }
    /// <summary>
    /// Derived from partsType on each read, so both categories are available as soon as partsType
    /// is set.
    /// </summary>
    public GameParameter.ArmsCategory armsCategory { get { return EquipDataUtility.ConvertArmsCategory( partsType ); } }
    public GameParameter.AvatarType avatarCategory { get { return EquipDataUtility.ConvertAvatarCategory( partsType ); } }

    /// <summary>
    /// Stays 0 for empty slots, for Upgrades and for any category without a case in initalize.
    /// </summary>
    private float main_status_value;
    private List<AttributeType> list_attribute_type = new List<AttributeType>();
    private List<StatusEffectType> list_status_effect_type = new List<StatusEffectType>();

    /// <summary>
    /// 初期化
    /// </summary>
    public EquipButtonData( InventoryItemParameter _parameter, GameParameter.EquipPartsType _parts_type, bool _is_slot_lock )
    {
        // initalize runs first because it sets partsType, which the category checks below depend
        // on.
        initalize( _parameter, _parts_type );
        isSlotLock = _is_slot_lock;

        // With no item, the slot shows a placeholder. Its name is a menu text unless the slot is
        // locked, in which case Name stays null. Its icon comes from the icon master data by
        // category, or is INVALID_PARAM when the part type maps to neither category.
        if( _parameter != null )
        {
            Name	= _parameter.Name;
            iconParam = _parameter.iconParam;
        }
        else
        {
            // ロック表示の際は「スロットロック」しか表示しない.
            if( isSlotLock == false)
            {
                // テキストデータの格納.
                Name = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.NonCategory );
            }

            // 装備名とされているものは防具名にも使われるのでどちらの場合でも通る形にした...
            if ( armsCategory != GameParameter.ArmsCategory.None )
            {
                iconParam = Singleton<ItemIconMasterDataManager>.Instance.CreateIconParam( armsCategory );
            }
            else if ( avatarCategory != GameParameter.AvatarType.None )
            {
                iconParam = Singleton<ItemIconMasterDataManager>.Instance.CreateIconParam( avatarCategory );
            }
            else
            {
                iconParam = ItemIconParam.INVALID_PARAM;
            }
        }
    }

    private void initalize( InventoryItemParameter _parameter, GameParameter.EquipPartsType _parts_type )
    {
        partsType       = _parts_type;

        itemParameter   = _parameter;
        if ( itemParameter != null )
        {
            // Every main value below comes from the item's combined attribute totals.
            ArmsAttribute total = _parameter.armsAttributeCollection.TotalAttribute;
            switch(armsCategory)
            {
                case GameParameter.ArmsCategory.Blades:
                {
                    // Sum of the three physical attack values.
                    main_status_value = total.Sunder + total.Crush + total.Pierce;
                }
                break;

                // Crush plus Pierce is passed through ItemMasterDataManager.ConvertGunsValue
                // before halving.
                case GameParameter.ArmsCategory.Guns:
                {
                    // 神機の場合、0.5掛ける
                    main_status_value = ItemMasterDataManager.ConvertGunsValue( total.Crush + total.Pierce ) * 0.5f;
                }
                break;

                case GameParameter.ArmsCategory.Shields:
                {
                    if ( _parameter.isArmsBroke )
                    {
                        // A broken shield shows half its defense rounded up, so 45 becomes 23 and
                        // 44 becomes 22.
                        main_status_value = (int)Math.Ceiling(total.PhysicalDefense * 0.5);
                    }
                    else
                    {
                        main_status_value = total.PhysicalDefense;
                    }
                }
                break;

                case GameParameter.ArmsCategory.Bullets:
                {
                    // バレットの場合、実数値表記
                    main_status_value = total.Crush + total.Pierce;
                    // Bullets return here, before the lists are built, so both lists stay empty
                    // and every lookup reports Invalid; EquipButton then hides every status icon
                    // for bullets.
                    return;
                }

                default:
                {
                    // Other categories, such as Upgrades, keep a main value of 0 and empty lists.
                    return;
                }
            }
        }
        else
        {
            return;
        }

        init_attribute();
        init_statu_effect();
    }

    private void init_attribute()
    {
        list_attribute_type.Clear();

        var armsAttributeCollection = itemParameter.armsAttributeCollection;
        var total = armsAttributeCollection.TotalAttribute;

        // Walks every AttributeType below Max in enum order and keeps those with a nonzero total,
        // so the list order follows the enum.
        for( int i = 0 ; i < (int)AttributeType.Max ; ++i )
        {
            AttributeType type = (AttributeType)i;
            if( total.GetValue( type ) == 0 )
                continue;

            list_attribute_type.Add( (AttributeType)i );
        }
    }

    private void init_statu_effect()
    {
        list_status_effect_type.Clear();

        var armsAttributeCollection = itemParameter.armsAttributeCollection;
        var total = armsAttributeCollection.TotalAttribute;

        // Index 0 checks Venom and index 1 checks Hold; an entry is added only when the total for
        // that effect is nonzero.
        for( int i = 0 ; i < MAX_STATUS_EFFECT ; ++i )
        {
            StatusEffectType type;
            switch( i )
            {
                case 0:
                {
                    type = StatusEffectType.Venom;
                }
                break;

                case 1:
                {
                    type = StatusEffectType.Hold;
                }
                break;

                default:
                    continue;
            }
            if( total.GetValue( type ) == 0 )
                continue;

            list_status_effect_type.Add( (StatusEffectType)i );
        }
    }

    //--------------------------------------------------------------------------
    // 個別の情報.

    /// <summary>効果アイコンに渡すため、_index番目の属性を攻撃属性を管理する変数に代入、値を返す</summary>
    public int GetAttributeData( int _index, out AttributeType _type )
    {
        // An empty slot or an out-of-range index gives Invalid and 0, which ends EquipButton's
        // fill loops.
        if ( itemParameter == null || _index < 0 || _index >= list_attribute_type.Count )
        {
            _type = AttributeType.Invalid;
            return INVLAID_VALUE;
        }

        _type = list_attribute_type[_index];

        // The value is looked up again from TotalAttribute on each call.
        return itemParameter.armsAttributeCollection.TotalAttribute.GetValue( _type );
    }

    /// <summary>効果アイコンに渡すため、_index番目の効果属性を攻撃属性を管理する変数に代入、値を返す</summary>
    public int GetStatusEffectData( int _index, out StatusEffectType _type )
    {
        if ( itemParameter == null || _index < 0 || _index >= list_status_effect_type.Count )
        {
            _type = StatusEffectType.Invalid;
            return INVLAID_VALUE;
        }

        _type = list_status_effect_type[_index];

        return itemParameter.armsAttributeCollection.TotalAttribute.GetValue( _type );
    }
}
