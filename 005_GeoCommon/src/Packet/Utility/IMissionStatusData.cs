/*
 * Returns missions as a read-only collection of simple mission entries.
 */
using System.Collections.ObjectModel;

namespace Geo.Common.Packet.Utility
{
    public interface IMissionStatusData
    {
        ReadOnlyCollection<IMissionSimpleData> GetMissionData();
    }
}
