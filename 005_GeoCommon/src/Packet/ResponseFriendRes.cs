/*
 * Carries the outcome of a friend-request response, pairing the response type that was sent with a
 * result code for it. GetPacket packs the two values into a dictionary keyed by byte. SetValue
 * unpacks them under the same keys. Both entries are required, so this packet has no optional
 * part.
 */
using System.Collections.Generic;
using Geo.Common.GameParameter;
using System.ComponentModel;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class ResponseFriendRes : CommunityPacketBase
    {
        private FriendRequestResponseType response;
        private ResponseFriendResultCode result;

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Indexes both keys directly, so a dictionary missing either one throws
            // KeyNotFoundException before any field is partly updated by the second read.
            Response = (FriendRequestResponseType)parameters[(byte)ParameterCode.Response];
            Result = (ResponseFriendResultCode)parameters[(byte)ParameterCode.Result];

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> packet_data = new Dictionary<byte, object>();

            packet_data[(byte)ParameterCode.Response] = Response;
            packet_data[(byte)ParameterCode.Result] = Result;
            
            return packet_data;
        }

        public override CommunityCommandType Command
        {
            get
            {
                // Uses the same ResponseFriend command as ResponseFriendReq, so command type alone
                // does not tell the request from its reply.
                return CommunityCommandType.ResponseFriend;
            }
        }

        [PacketParameter(Code = (byte)ParameterCode.Response, IsOptional = false)]
        public FriendRequestResponseType Response
        {
            get { return response; }
            set { response = value; }
        }

        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public ResponseFriendResultCode Result
        {
            get { return result; }
            set { result = value; }
        }

        /// <summary>
        /// Response sits at 0x00 here but at 0x01 in ResponseFriendReq, so the dictionaries of the
        /// two packets cannot be read with each other's keys.
        /// </summary>
        enum ParameterCode : byte
        {
            Response = 0x00,
            Result = 0x01,
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public ResponseFriendRes() : base() { }

        /// <summary>
        /// Chains to the hidden parameterless constructor and then assigns both values.
        /// </summary>
        public ResponseFriendRes(FriendRequestResponseType _response, ResponseFriendResultCode _result) : this()
        {
            Response = _response;
            Result = _result;
        }

        public ResponseFriendRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
