/*
 * An equipped arms entry that also lists its arms skills and can produce its EquipArmsPacket.
 */
using Geo.Common.Item;

namespace Geo.Common.Packet
{
    public interface IEquipArmsData : IEquipSimpleData
    {
        IArmsSkillStatus[] ArmsSkills { get; }

        [System.Obsolete]
        int ArmsHP { get; }

        EquipArmsPacket GetPacket();
    }

}
