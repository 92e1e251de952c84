/*
 * Returns rewards as a read-only collection of item id and count entries.
 */
using System.Collections.ObjectModel;

namespace Geo.Common.Packet
{
    public interface IRewardDataCollection
    {
        ReadOnlyCollection<IRewardDataElement> GetRewardData();
    }
}
