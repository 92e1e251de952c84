/*
 * Answers an update-mail request with a single result code under key 0, using the same Update
 * command as UpdateMailReq. SetValue needs that key and throws KeyNotFoundException without it.
 * The parameterless constructor leaves the result at Success, the value 0.
 */
using System.Collections.Generic;
using Geo.Common.PacketCode;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class UpdateMailRes : MailPacketBase
    {
        public enum ParameterCode : byte
        {
            Result = 0,
        }

        /// <summary>
        /// Codes are sent as their byte values, so each explicit number must stay fixed for both
        /// ends to agree.
        /// </summary>
        public enum ResultCode : byte
        {
            Success = 0,
            InvalidUpdate = 1,
            NotImplement = 2,
            UnknownError = 3,
        }

        //---
        //Public
        //---

        override public bool SetValue(Dictionary<byte, object> parameters)
        {
            Result = (ResultCode)parameters[(byte)ParameterCode.Result];

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            parameters[(byte)ParameterCode.Result] = Result;

            return parameters;
        }

        public override MailCommandType Command
        {
            get { return MailCommandType.Update; }
        }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Result)]
        public ResultCode Result { get; set; }

        public UpdateMailRes()
            : base()
        {
        }

        public UpdateMailRes(ResultCode _result)
            : base()
        {
            Result = _result;
        }

        public UpdateMailRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
