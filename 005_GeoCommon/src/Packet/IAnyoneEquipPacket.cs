/*
 * Carries equipment as two arrays, part types and item master ids, hidden from editor completion;
 * GetEquipData from the base interface gives the combined view.
 */
using Geo.Common.GameParameter;
using System.ComponentModel;

namespace Geo.Common.Packet
{
    /// <summary>
    /// パケットの理解
    /// </summary>
    public interface IAnyoneEquipPacket : IAnyoneEquipData
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        EquipPartsType[] EquipPartsTypePacket { get; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        int[] EquipItemMasterIdPacket { get; }

    }
}
