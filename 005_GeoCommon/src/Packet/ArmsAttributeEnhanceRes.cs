using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Response to an arms attribute enhance: the result and the enhanced arms.
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsAttributeEnhanceRes : ArmsItemResBase
    {
        /// <summary>
        /// The arms after the change; a response without one gives null.
        /// </summary>
        public ItemPacketParameter ItemParameter { get { return changed_item; } }

        public override ResponseCode PacketCode { get { return ResponseCode.ArmsAttributeEnhance; } }

        public ArmsAttributeEnhanceRes() : base() { }

        public ArmsAttributeEnhanceRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
