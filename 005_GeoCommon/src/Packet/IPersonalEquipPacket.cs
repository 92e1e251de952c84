/*
 * Adds an item unique id array to the hidden equipment arrays, and through IPersonalEquipData a
 * view of full equipment entries.
 */
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    /// <summary>
    /// パケットの理解
    /// </summary>
    public interface IPersonalEquipPacket :
        IAnyoneEquipPacket,
        IPersonalEquipData
    {
        long[] ItemUniqueIdPacket { get; }
    }
}
