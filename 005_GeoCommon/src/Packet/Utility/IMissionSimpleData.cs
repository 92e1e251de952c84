/*
 * One mission's id, whether it is a first time, and its highest rank.
 */
using Geo.Common.GameParameter;

namespace Geo.Common.Packet.Utility
{
    public interface IMissionSimpleData
    {
        int MissionId { get; }
        bool IsFirstTime { get; }
        MissionRank MaxRank { get; }
    }
}
