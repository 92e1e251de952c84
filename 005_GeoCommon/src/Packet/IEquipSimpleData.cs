/*
 * The minimal equipment entry: the part it fills and the item master id placed there.
 */
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    public interface IEquipSimpleData
    {
        EquipPartsType PartsType { get; }
        int ItemMasterId { get; }
    }

}
