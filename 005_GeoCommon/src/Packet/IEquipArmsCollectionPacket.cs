/*
 * Internal view that exposes a packet's equipped arms as an EquipArmsPacket array.
 */
namespace Geo.Common.Packet
{
    internal interface IEquipArmsCollectionPacket
    {
        EquipArmsPacket[] EquipArms { get; }
    }
}
