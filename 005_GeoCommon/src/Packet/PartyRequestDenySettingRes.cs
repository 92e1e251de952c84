/*
 * Reports the outcome of a party request deny setting command as a single result code. The code is
 * stored under key 0 of the parameter dictionary that GetPacket builds and SetValue reads.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class PartyRequestDenySettingRes : PartyPacketBase
    {
        private enum ParameterCode : int
        {
            Result = 0,
        }

        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestPartyResultCode Result { get; set; }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Key 0 is required; if it is absent the indexer throws KeyNotFoundException, and this
            // override only ever returns true.
            Result = (RequestPartyResultCode)parameters[(byte)ParameterCode.Result];

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            var ret = new Dictionary<byte, object>();

            ret[(byte)ParameterCode.Result] = Result;

            return ret;
        }

        public override PartyCommandType Command
        {
            get { return PartyCommandType.RequestDenySetting; }
        }

        public PartyRequestDenySettingRes()
        {
        }

        public PartyRequestDenySettingRes(RequestPartyResultCode _result)
        {
            Result = _result;
        }

        public PartyRequestDenySettingRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
