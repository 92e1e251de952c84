/*
 * Converts an item's master data to the equipment slot (EquipPartsType) it occupies, and converts
 * a slot back to its arms category or avatar type. Arms map through their category and avatars
 * through their avatar type; anything unmapped becomes MAX or None. The two predicates decide from
 * a slot whether it can be passed to removal and whether it belongs to the blade, gun and shield
 * group that carries inherit skills.
 */
using Geo.Common.GameParameter;

/// <summary>
/// 装備IDから種類を引き出す便利クラス
/// </summary>
public static class EquipDataUtility {

    /// <summary>
    /// 装備パーツタイプを取得
    /// </summary>
    public static EquipPartsType GetEquipPartsType( ItemMasterData _master_data ) {
        // Anything not mapped, including an arms category with no case or a non-arms, non-avatar
        // type, gives MAX (no slot).
        EquipPartsType parts_type = EquipPartsType.MAX;
        // The arms category is read only for arms items and the avatar type only for avatar items.
        switch( _master_data.ItemType ) {
        case ItemType.Arms:
            switch( _master_data.ArmsCategory ) {
            case ArmsCategory.Blades:        parts_type = EquipPartsType.Blades; break;
            case ArmsCategory.Guns:          parts_type = EquipPartsType.Guns; break;
            case ArmsCategory.Shields:       parts_type = EquipPartsType.Shields; break;
            // Categories with several slots map to their first slot: Upgrades to Upgrades1 and
            // Bullets to BulletMain. ConvertArmsCategory maps every such slot back, so category to
            // slot to category keeps the category. Going from Upgrades2 to its category and back,
            // however, gives Upgrades1.
            case ArmsCategory.Upgrades:      parts_type = EquipPartsType.Upgrades1; break;
            case ArmsCategory.Bullets:       parts_type = EquipPartsType.BulletMain; break;
            case ArmsCategory.PredatorUnits: parts_type = EquipPartsType.PredatorUnits; break;
            }
            break;
        case ItemType.Avatar:
            parts_type = get_avatar_equip_parts_type( _master_data.AvatarTypeID );
            break;
        }

        return parts_type;
    }
    static EquipPartsType get_avatar_equip_parts_type( AvatarType _avatar_type ) {
        // Seven avatar types have a slot; any other value, including None, stays MAX.
        EquipPartsType parts_type = EquipPartsType.MAX;
        switch( _avatar_type ) {
        case AvatarType.Head:       parts_type = EquipPartsType.Cap; break;           // 頭
        case AvatarType.Tops:       parts_type = EquipPartsType.Tops; break;          // 上
        case AvatarType.Bottoms:    parts_type = EquipPartsType.Bottoms; break;       // 下
        case AvatarType.Accessory1: parts_type = EquipPartsType.AccessoryHead; break;
        case AvatarType.Accessory2: parts_type = EquipPartsType.AccessoryFace; break;
        case AvatarType.Accessory3: parts_type = EquipPartsType.AccessoryBack; break;
        case AvatarType.Accessory4: parts_type = EquipPartsType.AccessoryHip; break;
        }

        return parts_type;
    }

    /// <summary>
    /// ArmsCategoryを取得
    /// </summary>
    public static ArmsCategory ConvertArmsCategory( EquipPartsType _equip_parts_type ) {
        // Avatar slots, MAX and any slot not listed below give None.
        ArmsCategory arms_category = ArmsCategory.None;

        switch( _equip_parts_type ) {
        case EquipPartsType.Blades:
            arms_category = ArmsCategory.Blades; break;
        case EquipPartsType.Guns:
            arms_category = ArmsCategory.Guns; break;
        case EquipPartsType.Shields:
            arms_category = ArmsCategory.Shields; break;
        // All three upgrade slots, both bullet slots and all three predator unit slots each
        // collapse to one category.
        case EquipPartsType.Upgrades1:
        case EquipPartsType.Upgrades2:
        case EquipPartsType.Upgrades3:
            arms_category = ArmsCategory.Upgrades; break;
        case EquipPartsType.BulletMain:
        case EquipPartsType.BulletSub:
            arms_category = ArmsCategory.Bullets; break;
        case EquipPartsType.PredatorUnits:
        case EquipPartsType.PredatorUnitsSub1:
        case EquipPartsType.PredatorUnitsSub2:
            arms_category = ArmsCategory.PredatorUnits; break;
        }

        return arms_category;
    }

    /// <summary>
    /// AvatarTypeを取得
    /// </summary>
    public static AvatarType ConvertAvatarCategory( EquipPartsType _equip_parts_type ) {
        // Reverses get_avatar_equip_parts_type for the seven avatar slots; arms slots and MAX give
        // None.
        AvatarType avatar_type = AvatarType.None;

        switch( _equip_parts_type ) {
        case EquipPartsType.Cap: avatar_type = AvatarType.Head; break;                     // 頭
        case EquipPartsType.Tops: avatar_type = AvatarType.Tops; break;                    // 上
        case EquipPartsType.Bottoms: avatar_type = AvatarType.Bottoms; break;              // 下
        case EquipPartsType.AccessoryHead: avatar_type = AvatarType.Accessory1; break;
        case EquipPartsType.AccessoryFace: avatar_type = AvatarType.Accessory2; break;
        case EquipPartsType.AccessoryBack: avatar_type = AvatarType.Accessory3; break;
        case EquipPartsType.AccessoryHip: avatar_type = AvatarType.Accessory4; break;
        }

        return avatar_type;
    }
    //=================================================================
    /// <summary>
    /// 装備削除処理に送る引数を取得するかどうか
    /// </summary>
    //=================================================================
    public static bool IsRemoveType( EquipPartsType _parts_type ) {
        // The three main weapons (blade, gun, shield) cannot be taken off, so they give false.
        switch( _parts_type )
        {
        // MAX also gives false, so a part that GetEquipPartsType could not map is never treated as
        // removable; every other slot, such as avatar and upgrade slots, gives true.
        case EquipPartsType.Blades:
        case EquipPartsType.Guns:
        case EquipPartsType.Shields:
        case EquipPartsType.MAX:
            return false;
        }
        return true;
    }
    /// <summary>
    /// アーキタイプスキルを有しているかどうか
    /// </summary>
    /// <param name="_parts_type"></param>
    /// <returns></returns>
    public static bool HasArmsAtatusAndSkillType( EquipPartsType _parts_type ) {
        // This holds only for the blade, gun and shield parts, because every other part
        // converts to a category that is not handled below.
        ArmsCategory arms_category = EquipDataUtility.ConvertArmsCategory( _parts_type );
        // These are the same three categories that NeedVisibleInheritSkill shows and
        // SpecialArmsSkillType maps to Inherit.
        switch( arms_category ) {
        // 武器
        case ArmsCategory.Blades:
        case ArmsCategory.Guns:
        case ArmsCategory.Shields:
            return true;
        }
        return false;
    }
}
