using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Response to an arms skill select: the result and the crafted arms with the chosen skill.
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsSkillSelectRes : ArmsItemResBase
    {
        /// <summary>
        /// The arms after the change; a response without one gives null.
        /// </summary>
        public ItemPacketParameter Item { get { return changed_item; } }

        public override ResponseCode PacketCode { get { return ResponseCode.ArmsSkillSelect; } }

        public ArmsSkillSelectRes() : base() { }

        public ArmsSkillSelectRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
