/*
 * Answers a party request for a given player id with a result code, mapping the two properties to
 * and from a byte-keyed parameter dictionary. PlayerId travels under key 0 and Result under key 1
 * in both GetPacket and SetValue, so a dictionary built by one can be read by the other.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class PartyRequestAnswerRes : PartyPacketBase
    {
        private enum ParameterCode : int
        {
            PlayerId = 0,
            Result = 1
        }

        [PacketParameter(Code = (byte)ParameterCode.PlayerId, IsOptional = false)]
        public int PlayerId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestPartyResultCode Result { get; set; }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The casts unbox directly, so the dictionary must hold an int at key 0 and the result
            // code at key 1. A missing key or a different type throws instead of returning false.
            PlayerId = (int)parameters[(byte)ParameterCode.PlayerId];
            Result = (RequestPartyResultCode)parameters[(byte)ParameterCode.Result];

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            var ret = new Dictionary<byte, object>();

            ret[(byte)ParameterCode.PlayerId] = PlayerId;
            ret[(byte)ParameterCode.Result] = Result;

            return ret;
        }

        public override PartyCommandType Command
        {
            get { return PartyCommandType.RequestAnswer; }
        }

        public PartyRequestAnswerRes()
        {
        }

        public PartyRequestAnswerRes(int _playerid, RequestPartyResultCode _result)
        {
            PlayerId = _playerid;
            Result = _result;
        }

        public PartyRequestAnswerRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
