/*
 * Carries the outcome of a delete-own-player request as a single RequestResult, written by
 * GetPacket and read by SetValue under key 126. A missing key or a value boxed as another type
 * makes SetValue throw, so it returns true only once Result is set.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize()]
    public class DeleteOwnPlayerRes : ResponsePacketBase
    {
        private enum ParameterCode : byte
        {
            Result = 126,
        }

        /// <summary>
        /// 成否
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestResult Result
        {
            get;
            set;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            this.Result = (RequestResult)parameters[(byte)ParameterCode.Result];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> packet = new Dictionary<byte, object>();
            packet[(byte)ParameterCode.Result] = this.Result;
            return packet;
        }

        /// <summary>
        /// Tags the packet as ResponseCode.DeleteOwnPlayer, the reply to
        /// RequestCode.DeleteOwnPlayer sent by DeleteOwnPlayerReq.
        /// </summary>
        public override ResponseCode PacketCode
        {
            get { return ResponseCode.DeleteOwnPlayer; }
        }

        public DeleteOwnPlayerRes()
            : base()
        {
        }

        public DeleteOwnPlayerRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
