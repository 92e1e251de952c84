/*
 * Extends the equipment collection with a way to fill slots.
 */
using Geo.Common.GameParameter;

public interface IEquipItemSimpleCollection : IEquipItemCollection {

    // 指定した装備スロットに装備する。
    // 損壊状態も反映できる。
    void PutOn(EquipPartsType _parts_type, int _item_master_id, bool _is_broken);
}
