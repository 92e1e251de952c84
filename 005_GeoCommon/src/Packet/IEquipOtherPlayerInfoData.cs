/*
 * Returns equipment as a read-only collection of arms entries, each with skills and a packet form.
 */
using System.Collections.ObjectModel;

namespace Geo.Common.Packet
{
    public interface IEquipOtherPlayerInfoData
    {
        ReadOnlyCollection<IEquipArmsData> GetEquipData();
    }


}
