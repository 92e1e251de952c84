/*
 * Carries a player's answer to a friend request: a MailId and the chosen response type. GetPacket
 * writes both values into a dictionary keyed by byte. SetValue reads them back under the same two
 * keys, so a packet passed through GetPacket and then SetValue comes out with the same pair.
 */
using System;
using System.Collections.Generic;
using Geo.Common.GameParameter;
using System.ComponentModel;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class ResponseFriendReq : CommunityPacketBase
    {
        private int mailId;
        private FriendRequestResponseType response;

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Both keys are required, so a missing one throws KeyNotFoundException. Each cast
            // expects the stored object to unbox to exactly the target type.
            MailId = (int)parameters[(byte)ParameterCode.MailId];
            Response = (FriendRequestResponseType)parameters[(byte)ParameterCode.Response];

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> packet_data = new Dictionary<byte, object>();

            packet_data[(byte)ParameterCode.MailId] = MailId;
            packet_data[(byte)ParameterCode.Response] = Response;
            
            return packet_data;
        }

        public override CommunityCommandType Command
        {
            get
            {
                // Returns the same ResponseFriend command as ResponseFriendRes, so the request and
                // its reply share one command type.
                return CommunityCommandType.ResponseFriend;
            }
        }

        [PacketParameter(Code = (byte)ParameterCode.MailId, IsOptional = false)]
        public int MailId
        {
            get { return mailId; }
            set { mailId = value; }
        }

        [PacketParameter(Code = (byte)ParameterCode.Response, IsOptional = false)]
        public FriendRequestResponseType Response
        {
            get { return response; }
            set { response = value; }
        }

        /// <summary>
        /// MailId uses key 0x00 and Response uses 0x01. GetPacket and SetValue both take their keys
        /// from this enum, so renumbering one changes it for both methods.
        /// </summary>
        enum ParameterCode : byte
        {
            MailId = 0x00,
            Response = 0x01,
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ResponseFriendReq() : base() { }

        /// <summary>
        /// Chains to the parameterless constructor first and then fills both required fields.
        /// </summary>
        public ResponseFriendReq(Int32 _mailId, FriendRequestResponseType _response)
            : this()
        {
            MailId = _mailId;
            Response = _response;
        }

        public ResponseFriendReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
