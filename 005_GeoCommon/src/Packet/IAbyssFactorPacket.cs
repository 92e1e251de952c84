/*
 * Exposes an abyss factor's id and level as two read-only integers.
 */
namespace Geo.Common.Packet
{
    public interface IAbyssFactorPacket
    {
        int AbyssFactorId { get; }
        int AbyssFactorLevel { get; }
    }

}
