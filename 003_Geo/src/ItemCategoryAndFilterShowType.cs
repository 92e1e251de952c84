// カテゴリ、フィルター、表示対象をカテゴリ設定に掛け合わせた値
public enum ItemCategoryAndFilterShowType {

    /// <summary>
    /// Members have no explicit values, so they count from zero: CategoryBuy is 0, All is 4, Avatar
    /// is 12.
    /// </summary>
    CategoryBuy,

    CategoryAll,

    CategoryArms,

    CategoryArmsWithPredatorUnits,


    All,

    Item,

    ItemBuy,

    Blades,

    Guns,

    Shields,

    Bullets,

    Upgrades,

    Avatar
}
