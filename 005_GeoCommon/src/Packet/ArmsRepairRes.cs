using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Response to an arms repair: the result and the repaired arms.
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsRepairRes : ArmsItemResBase
    {
        /// <summary>
        /// The arms after the change; a response without one gives null.
        /// </summary>
        public ItemPacketParameter Item { get { return changed_item; } }

        public override ResponseCode PacketCode { get { return ResponseCode.ArmsRepair; } }

        public ArmsRepairRes() : base() { }

        public ArmsRepairRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
