/*
 * Returns equipment as a read-only collection of full entries that carry item unique ids.
 */
using System.Collections.ObjectModel;

namespace Geo.Common.Packet
{
    public interface IPersonalEquipData
    {
        ReadOnlyCollection<IEquipFullData> GetEquipData();
    }
}
