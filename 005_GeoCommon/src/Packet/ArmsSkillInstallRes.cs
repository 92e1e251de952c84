using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Response to an arms skill install: the result and the arms with the skill installed.
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsSkillInstallRes : ArmsItemResBase
    {
        /// <summary>
        /// The arms after the change; a response without one gives null.
        /// </summary>
        public ItemPacketParameter ItemParameter { get { return changed_item; } }

        public override ResponseCode PacketCode { get { return ResponseCode.ArmsSkillInstall; } }

        public ArmsSkillInstallRes() : base() { }

        public ArmsSkillInstallRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
