using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Response to a base status distribution: the result and, on success, the player status after it.
    /// </summary>
    [PacketAutoSerialize]
    public class ApplyBaseParameterRes : ResponsePacketBase
    {
        private enum ParameterCode : byte
        {
            Result = 0,
            OwnPlayerStatus = 1,
        }

        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = true)]
        public RequestResult Result { get; set; }

        /// <summary>
        /// The status table; a response without one gives null.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.OwnPlayerStatus, IsOptional = true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Dictionary<byte, object> OwnPlayerStatusParameter { get; set; }

        public OwnPlayerStatusRes OwnPlayerStatus { get { return (OwnPlayerStatusParameter == null ? null : new OwnPlayerStatusRes(OwnPlayerStatusParameter)); } }

        public override ResponseCode PacketCode { get { return ResponseCode.ApplyBaseParameter; } }

        public ApplyBaseParameterRes() : base() { }

        public ApplyBaseParameterRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
