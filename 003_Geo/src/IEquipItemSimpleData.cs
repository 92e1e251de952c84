/*
 * Describes one equipment slot entry: item master id and master row, part type, validity and
 * broken state.
 */
using Geo.Common.GameParameter;

public interface IEquipItemSimpleData {

    // 現在装備中かどうか
    bool isValid { get; }

    // MasterID
    int itemMasterId { get; }

    // データテーブルへの参照
    ItemMasterData itemMasterData { get; }

    // 武器損壊中かどうか
    bool isBroken { get;}

    // 装備品のカテゴリを取得する
    EquipPartsType partsType { get; }

    // 武器破損処理を呼ぶ
    void OnBroken();
}
