/*
 * Read-only master row for an item: ids, implementation state and category, rarity, billing,
 * disposable and no-sell flags, stack limits including a garage limit, buy and sell prices, and a
 * help text id.
 */
using Geo.Common.GameParameter;

// 道具の型
public interface IItemMasterData {

    int ItemMasterID { get; }

    int NameID { get; }

    // 実装状況
    bool IsImplement { get; }

    // 道具のカテゴリ(道具の型)
    ItemType ItemType { get; }

    // 0～4
    byte Rarity { get; }

    bool IsBilling { get; }

    // 使いきりか?
    bool IsDisposable { get; }

    // 売却不可か?
    bool IsNotSell { get; }

    // 所持数、最大
    int MaxStack { get; }

    // 所持数上限の増加率
    float StackGainRate { get; }

    // 所持数、限界の上限値
    int LimitMaxStack { get; }


    int GarageMaxStack { get; }

    // 購入価格
    int BuyPrice { get; }

    // 売却価格
    int SellPrice { get; }

    int HelpTxtID { get; }
}
