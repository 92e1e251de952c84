/*
 * Carries the result code of a friend request as a one-entry dictionary keyed by byte. SetValue
 * reads that entry and GetPacket writes it back under the same key.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Geo.Common.GameParameter;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class RequestFriendRes : CommunityPacketBase
    {
        private RequestFriendResultCode result;
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Indexes the required key directly, so a dictionary without key 0x00 throws
            // KeyNotFoundException instead of leaving Result at its default.
            Result = (RequestFriendResultCode)parameters[(byte)ParameterCode.Result];

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> packet_data = new Dictionary<byte, object>();

            packet_data[(byte)ParameterCode.Result] = Result;
            
            return packet_data;
        }

        public override CommunityCommandType Command
        {
            get
            {
                // Tags this packet as the reply to the RequestFriend command.
                return CommunityCommandType.RequestFriend;
            }
        }

        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestFriendResultCode Result
        {
            get { return result; }
            set { result = value; }
        }

        /// <summary>
        /// The keys belong to this packet alone, and both SetValue and GetPacket read them from
        /// this enum, so changing a value moves the key for both methods.
        /// </summary>
        enum ParameterCode : byte
        {
            Result = 0x00,
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RequestFriendRes() : base() { }

        /// <summary>
        /// Chains to the hidden parameterless constructor, then sets the single field the packet
        /// carries.
        /// </summary>
        public RequestFriendRes(RequestFriendResultCode _result) : this()
        {
            Result = _result;
        }

        public RequestFriendRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
