using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Response to an arms grade-up: the result and the graded-up arms.
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsGradeUpRes : ArmsItemResBase
    {
        /// <summary>
        /// The arms after the change; a response without one gives null.
        /// </summary>
        public ItemPacketParameter NewItem { get { return changed_item; } }

        public override ResponseCode PacketCode { get { return ResponseCode.ArmsGradeUp; } }

        public ArmsGradeUpRes() : base() { }

        public ArmsGradeUpRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
