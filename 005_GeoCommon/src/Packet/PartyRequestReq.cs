/*
 * Asks to make a party request toward a player id with a password, and can mark the request as
 * verification only. PlayerId and Password are required keys 0 and 1. VerifyOnly at key 2 is
 * optional when read but always written by GetPacket, so a packet this class builds carries all
 * three keys and also reads cleanly from senders that omit key 2.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class PartyRequestReq : PartyPacketBase
    {
        private enum ParameterCode : int
        {
            PlayerId = 0,
            Password = 1,
            VerifyOnly = 2
        }

        [PacketParameter(Code = (byte)ParameterCode.PlayerId, IsOptional = false)]
        public int PlayerId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.Password, IsOptional = false)]
        public string Password { get; set; }

        [PacketParameter(Code = (byte)ParameterCode.VerifyOnly, IsOptional = true)]
        public bool VerifyOnly { get; set; }
		
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            PlayerId = (int)parameters[(byte)ParameterCode.PlayerId];
            Password = (string)parameters[(byte)ParameterCode.Password];
            // When key 2 is absent, VerifyOnly keeps its current value, which is false on an
            // instance made by the parameterless constructor.
            if (parameters.ContainsKey((byte)ParameterCode.VerifyOnly))
            {
                VerifyOnly = (bool)parameters[(byte)ParameterCode.VerifyOnly];
            }

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            var ret = new Dictionary<byte, object>();

            ret[(byte)ParameterCode.PlayerId] = PlayerId;
            ret[(byte)ParameterCode.Password] = Password;
            ret[(byte)ParameterCode.VerifyOnly] = VerifyOnly;

            return ret;
        }

        public override PartyCommandType Command
        {
            get { return PartyCommandType.Request; }
        }

        /// <summary>
        /// Hidden from editor browsing and property designers, which steers callers toward the
        /// constructor that takes a player id and password.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PartyRequestReq()
        {
        }

        /// <summary>
        /// verifyOnly defaults to false, so new PartyRequestReq(7, "pw") produces {0: 7, 1: "pw",
        /// 2: false} from GetPacket.
        /// </summary>
        public PartyRequestReq(int _playerId, string _password, bool verifyOnly = false)
        {
            PlayerId = _playerId;
            Password = _password;
            VerifyOnly = verifyOnly;
        }

        public PartyRequestReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
