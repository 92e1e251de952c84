/*
 * Carries mission status as three arrays hidden from editor completion, one for each
 * IMissionSimpleData field: ids, first-time flags and best ranks. GetMissionData from the base
 * gives the combined read-only view.
 */
using Geo.Common.GameParameter;
using System.ComponentModel;

namespace Geo.Common.Packet.Utility
{
    public interface IMissionDataPacket : IMissionStatusData
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        int[] MissionIdPacket { get; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool[] IsFirstTimePacket { get; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        MissionRank[] MaxRankPacket { get; }
    }
}
