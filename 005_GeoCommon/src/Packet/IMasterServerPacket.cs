/*
 * Tags a packet with the byte-sized master server command it carries.
 */
namespace Geo.Common.Packet
{
    public interface IMasterServerPacket
    {
        MasterServerCommandType Command { get; }
    }
}
