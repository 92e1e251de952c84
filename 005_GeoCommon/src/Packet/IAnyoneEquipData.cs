/*
 * Gives equipment as a read-only collection of entries holding only a part type and an item master
 * id.
 */
using System.Collections.ObjectModel;

namespace Geo.Common.Packet
{
    public interface IAnyoneEquipData
    {
        ReadOnlyCollection<IEquipSimpleData> GetEquipData();
    }
}
