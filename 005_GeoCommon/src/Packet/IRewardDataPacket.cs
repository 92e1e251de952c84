/*
 * Holds rewards as separate item id and count arrays beneath the read-only GetRewardData view.
 */
namespace Geo.Common.Packet
{
    public interface IRewardDataPacket : IRewardDataCollection
    {
        int[] ItemIdPacket { get; }
        int[] CountPacket { get; }
    }

}
