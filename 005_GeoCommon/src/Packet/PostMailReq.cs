/*
 * Builds a request to post mail to another player, with a mail type, title, content and the id of
 * a mail being replied to. The five properties map to byte keys 0 through 4, which GetPacket
 * always writes and SetValue requires. For example, new PostMailReq(42, MailType.Letter, "Hi",
 * "Body") yields {0: 42, 1: Letter, 2: "Hi", 3: "Body", 4: 0}.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class PostMailReq : MailPacketBase
    {
        /// <summary>
        /// Unlike the party packets, these codes use byte as the underlying type, so the casts to
        /// byte are plain conversions.
        /// </summary>
        private enum ParameterCode : byte
        {
            DestinationPlayerId = 0,
            Type = 1,
            Title = 2,
            Content = 3,
            ReplyMailId = 4,
        }

        [PacketParameter(Code = (byte)ParameterCode.DestinationPlayerId, IsOptional = false)]
        public int DestinationPlayerId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.Type, IsOptional = false)]
        public MailType Type { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.Title, IsOptional = false)]
        public string Title { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.Content, IsOptional = false)]
        public string Content { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.ReplyMailId, IsOptional = false)]
        public int ReplyMailId { get; set; }

        /// <summary>
        /// Defaults to an empty title and content rather than null, to MailType.Letter, and,
        /// through the optional argument, to a ReplyMailId of 0.
        /// </summary>
        public PostMailReq()
            : this(0, MailType.Letter, "", "")
        {
            
        }
        public PostMailReq(int _destinationPlayerId, MailType _type, string _title, string _content, int _replyMailId = 0)
        {
            DestinationPlayerId = _destinationPlayerId;
            Type = _type;
            Title = _title;
            Content = _content;
            ReplyMailId = _replyMailId;
        }

        public PostMailReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        { }

        public override MailCommandType Command
        {
            get { return MailCommandType.Post; }
        }

        public override bool SetValue(Dictionary<byte, object> _parameters)
        {
            DestinationPlayerId = (int)_parameters[(byte)ParameterCode.DestinationPlayerId];
            Type = (MailType)_parameters[(byte)ParameterCode.Type];
            Title = (string)_parameters[(byte)ParameterCode.Title];
            Content = (string)_parameters[(byte)ParameterCode.Content];
            // ReplyMailId is read even when no reply is meant, so senders must include key 4;
            // GetPacket does this by writing 0 when nothing else was set.
            ReplyMailId = (int)_parameters[(byte)ParameterCode.ReplyMailId];

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            var ret = new Dictionary<byte, object>();
            ret[(byte)ParameterCode.DestinationPlayerId] = DestinationPlayerId;
            ret[(byte)ParameterCode.Type] = Type;
            ret[(byte)ParameterCode.Title] = Title;
            ret[(byte)ParameterCode.Content] = Content;
            ret[(byte)ParameterCode.ReplyMailId] = ReplyMailId;

            return ret;
        }
    }
}
