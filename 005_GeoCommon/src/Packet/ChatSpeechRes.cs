/*
 * Chat speech response carrying one optional result code under key 0, as a byte enum of Success or
 * Failure.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 発言のレスポンス: 発言が受け付けられたかどうか。
    /// </summary>
    [PacketAutoSerialize]
    public class ChatSpeechRes : ResponsePacketBase
    {
        public enum ResultCodeType : byte
        {
            Success = 0,
            Failure,
        }

        private enum ParameterCode : byte
        {
            ResultCode = 0,
        }

        /// <summary>
        /// A newly built packet holds 0 here, which is Success, until the code is set or read from
        /// a table.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.ResultCode, IsOptional = true)]
        public ResultCodeType ResultCode { get; set; }

        public override ResponseCode PacketCode { get { return ResponseCode.ChatSpeech; } }

        public ChatSpeechRes() : base() { }

        public ChatSpeechRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
