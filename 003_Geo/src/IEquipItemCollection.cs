/*
 * Exposes equipped items per part slot and as one read-only collection.
 */
using Geo.Common.GameParameter;
using System.Collections.ObjectModel;

public interface IEquipItemCollection {

    IEquipItemSimpleData SimpleData(EquipPartsType _parts_type);

    ReadOnlyCollection<IEquipItemSimpleData> GetEquipData();
}
