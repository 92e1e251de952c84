// 装備選択UI向けひとまとめ、表示対象
public enum ItemCategoryAndFilterType {

    /// <summary>
    /// Filters for the equipment selection UI.
    /// </summary>
    All,
    AllArms,
    AllArmsWithPredatorUnits,


    Item,
    ItemBuy,


    Blades,		// ブレード
    Guns,		// ガン
    Shields,	// シールド
    Bullets,	// バレット

    Upgrades,	// 強化アイテム
    Avatar,		// アバター
    PredatorUnits,	// ヘキサギア


    /// <summary>
    /// Item subcategories.
    /// </summary>
    Expendables,// 消費
    Material,	// 素材
    ForTurnMoney, // マグネタイト変換
    Tresures,	// 宝箱

    /// <summary>
    /// Blade weapon types.
    /// </summary>
    ShortBlade,
    LongBlade,
    BusterBlade,
    BoostHammer,
    ChargeSpear,
    VariantScythe,

    /// <summary>
    /// Gun types.
    /// </summary>
    Sniper,
    Blast,
    Assault,
    Shotgun,

    /// <summary>
    /// Shield types.
    /// </summary>
    Buckler,
    Shield,
    TowerShield,

    /// <summary>
    /// Avatar types.
    /// </summary>
    Cap,		// 帽子
    Tops,		// トップス
    Bottoms,	// ボトムス

    AccessoryHead,
    AccessoryFace,
    AccessoryBack,
    AccessoryHips,

    /// <summary>
    /// Value for a filter that does not apply.
    /// </summary>
    Invalid
}
