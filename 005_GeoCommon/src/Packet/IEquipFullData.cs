/*
 * Equipment entry that adds the item's 64-bit unique id to its part type and master id.
 */
namespace Geo.Common.Packet
{
    public interface IEquipFullData: IEquipSimpleData
    {
        long ItemUniqueId { get; }
    }
}
