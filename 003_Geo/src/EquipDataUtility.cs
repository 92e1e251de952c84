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
        // type, gives Invalid.
        EquipPartsType parts_type = EquipPartsType.Invalid;
        switch( _master_data.ItemType ) {
        case ItemType.Arms:
            switch( _master_data.ArmsCategory ) {
            case ArmsCategory.LeftAttack:    parts_type = EquipPartsType.LeftHand; break;       // 左手
            case ArmsCategory.BothAttack:    parts_type = EquipPartsType.RightHand; break;      // 右手
            case ArmsCategory.BothDefend:    parts_type = EquipPartsType.Bow; break;            // 弓
            case ArmsCategory.Magic:         parts_type = EquipPartsType.Magic; break;          // 魔術
            case ArmsCategory.Separated:     parts_type = EquipPartsType.HandPet ; break;    // ハンドペット
            case ArmsCategory.Combo:         parts_type = EquipPartsType.Fetish; break;         // フェチッシュ
            }
            break;
        case ItemType.Avatar:
            parts_type = get_avatar_equip_parts_type( _master_data.AvatarTypeID );
            break;
        }

        return parts_type;
    }
    static EquipPartsType get_avatar_equip_parts_type( AvatarType _avatar_type ) {
        EquipPartsType parts_type = EquipPartsType.Invalid;
        switch( _avatar_type ) {
        case AvatarType.AvatarHead:      parts_type = EquipPartsType.Head; break;       // 頭
        case AvatarType.AvatarEar:       parts_type = EquipPartsType.Ear; break;        // 耳
        case AvatarType.AvatarNeck:      parts_type = EquipPartsType.Neck; break;       // 首
        case AvatarType.AvatarBack:      parts_type = EquipPartsType.Back; break;       // 背中
        case AvatarType.AvatarHand:      parts_type = EquipPartsType.ArmsAvatar; break; // 腕(アバター)
        case AvatarType.AvatarBodyUpper: parts_type = EquipPartsType.Top; break;        // 上半身
        case AvatarType.AvatarBodyUnder: parts_type = EquipPartsType.Bottom; break;     // 下半身
        }

        return parts_type;
    }

    /// <summary>
    /// ArmsCategoryを取得
    /// </summary>
    public static ArmsCategory ConvertArmsCategory( EquipPartsType _equip_parts_type ) {
        // Zero is returned for parts with no arms category, such as avatar parts. Several part
        // types map to one category, so this does not reverse GetEquipPartsType.
        ArmsCategory arms_category = (ArmsCategory)0;

        switch( _equip_parts_type ) {
        case EquipPartsType.LeftHand:
            arms_category = ArmsCategory.LeftAttack; break;        // 左手
        case EquipPartsType.RightHand:
            arms_category = ArmsCategory.BothAttack; break;        // 右手
        case EquipPartsType.Bow:
            arms_category = ArmsCategory.BothDefend; break;        // 弓
        case EquipPartsType.Magic:
        case EquipPartsType.Arms:
            arms_category = ArmsCategory.Magic; break;             // 魔術
        case EquipPartsType.HandPet:
        case EquipPartsType.PetWeapon2:
        case EquipPartsType.PetWeapon3:
            arms_category = ArmsCategory.Separated; break;         // ハンドペット
        case EquipPartsType.Fetish:
        case EquipPartsType.Wear:
        case EquipPartsType.Shield:
            arms_category = ArmsCategory.Combo; break;             // フェチッシュ
        }

        return arms_category;
    }

    /// <summary>
    /// AvatarTypeを取得
    /// </summary>
    public static AvatarType ConvertAvatarCategory( EquipPartsType _equip_parts_type ) {
        // Zero is returned for parts that are not avatar parts.
        AvatarType avatar_type = (AvatarType)0;

        switch( _equip_parts_type ) {
        case EquipPartsType.Head: avatar_type = AvatarType.AvatarHead; break;               // 頭
        case EquipPartsType.Ear: avatar_type = AvatarType.AvatarEar; break;                 // 耳
        case EquipPartsType.Neck: avatar_type = AvatarType.AvatarNeck; break;               // 首
        case EquipPartsType.Back: avatar_type = AvatarType.AvatarBack; break;               // 背中
        case EquipPartsType.ArmsAvatar: avatar_type = AvatarType.AvatarHand; break;         // 腕(アバター)
        case EquipPartsType.Top: avatar_type = AvatarType.AvatarBodyUpper; break;           // 上半身
        case EquipPartsType.Bottom: avatar_type = AvatarType.AvatarBodyUnder; break;        // 下半身
        }

        return avatar_type;
    }
    //=================================================================
    /// <summary>
    /// 装備削除処理に送る引数を取得するかどうか
    /// </summary>
    //=================================================================
    public static bool IsRemoveType( EquipPartsType _parts_type ) {
        // Ear, Neck, the hand slots, Bow and Fetish are not in this list, so they give false.
        switch( _parts_type )
        {
        // ハンドペット
        case EquipPartsType.HandPet:
        case EquipPartsType.PetWeapon2:
        case EquipPartsType.PetWeapon3:
        // 魔術
        case EquipPartsType.Magic:
        case EquipPartsType.Arms:
        // アバター
        case EquipPartsType.Head:
        case EquipPartsType.Back:
        case EquipPartsType.ArmsAvatar:
        case EquipPartsType.Top:
        case EquipPartsType.Bottom:
        // フェチッシュ
        case EquipPartsType.Wear:
        case EquipPartsType.Shield:
            return true;
        }
        return false;
    }
    /// <summary>
    /// アーキタイプスキルを有しているかどうか
    /// </summary>
    /// <param name="_parts_type"></param>
    /// <returns></returns>
    public static bool HasArmsAtatusAndSkillType( EquipPartsType _parts_type ) {
        // This holds only for the left-hand, right-hand and bow parts, because every other part
        // converts to a category that is not handled below.
        ArmsCategory arms_category = EquipDataUtility.ConvertArmsCategory( _parts_type );
        switch( arms_category ) {
        // 武器
        case ArmsCategory.LeftAttack:
        case ArmsCategory.BothAttack:
        case ArmsCategory.BothDefend:
            return true;
        }
        return false;
    }
}
