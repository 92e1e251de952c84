/*
 * Returns a single result code for a party request, stored under key 0 of the parameter dictionary
 * in both GetPacket and SetValue.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class PartyRequestRes : PartyPacketBase
    {
        private enum ParameterCode : int
        {
            Result = 0,
        }

        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestPartyResultCode Result { get; set; }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // A missing key 0 throws rather than returning false.
            Result = (RequestPartyResultCode)parameters[(byte)ParameterCode.Result];

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            var ret = new Dictionary<byte, object>();

            ret[(byte)ParameterCode.Result] = Result;

            return ret;
        }

        /// <summary>
        /// Reports the same Request command as PartyRequestReq, so the command value alone does not
        /// tell the request and its response apart.
        /// </summary>
        public override PartyCommandType Command
        {
            get { return PartyCommandType.Request; }
        }

        public PartyRequestRes()
        {
        }

        public PartyRequestRes(RequestPartyResultCode _result)
        {
            Result = _result;
        }

        public PartyRequestRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
