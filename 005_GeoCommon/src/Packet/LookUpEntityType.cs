/*
 * Byte codes for two lookups: player name to player id, and player id to server id.
 */
namespace Geo.Common.Packet
{
    public enum LookUpEntityType : byte
    {
        PlayerNameToPlayerId,
        PlayerIdToServerId
    }
}
