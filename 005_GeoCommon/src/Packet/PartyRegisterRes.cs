/*
 * Carries the result of a party register command together with a password string. It converts
 * between typed properties and a byte-keyed parameter dictionary. GetPacket writes Result under
 * key 0 and Password under key 1, and SetValue reads the same two keys back, so the ParameterCode
 * values tie both directions together.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class PartyRegisterRes : PartyPacketBase
    {
        /// <summary>
        /// Codes are declared as int but cast to byte wherever they serve as dictionary keys; both
        /// values fit in a byte.
        /// </summary>
        private enum ParameterCode : int
        {
            Result = 0,
            Password = 1
        }

        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestPartyResultCode Result { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.Password, IsOptional = false)]
        public string Password { get; set; }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Both keys are required: a missing key throws KeyNotFoundException and a value of
            // another type throws InvalidCastException, so true is returned only after both are
            // set.
            Result = (RequestPartyResultCode)parameters[(byte)ParameterCode.Result];
            Password = (string)parameters[(byte)ParameterCode.Password];

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            var ret = new Dictionary<byte, object>();

            ret[(byte)ParameterCode.Result] = Result;
            ret[(byte)ParameterCode.Password] = Password;

            return ret;
        }

        public override PartyCommandType Command
        {
            get { return PartyCommandType.Register; }
        }

        public PartyRegisterRes()
        {
        }

        public PartyRegisterRes(RequestPartyResultCode _result, string _password)
        {
            Result = _result;
            Password = _password;
        }

        public PartyRegisterRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
