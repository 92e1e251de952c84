/*
 * Builds the mail command that asks for the attached goods of a set of mails. The mail IDs travel
 * as one int array under the key from the private ParameterCode enum. Command reports GetGoods,
 * the same command as the matching response.
 */
using Geo.Common.GameParameter;
using Garnorex.Photon.Packet;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class GetMailGoodsReq : MailPacketBase
    {
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The cast needs an int array. A null value passes through the cast as null.
            MailIds = (int[])parameters[(byte)ParameterCode.MailIds];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
            _parameters[(byte)ParameterCode.MailIds] = MailIds;
            return _parameters;
        }

        public override MailCommandType Command { get { return MailCommandType.GetGoods; } }

        /// <summary>
        /// 添付アイテム取得対象メールID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.MailIds, IsOptional = false)]
        public int[] MailIds { get; set; }
        /// <summary>
        /// Every default-constructed request shares this one zero-length array, so it sends an
        /// empty ID list rather than null.
        /// </summary>
        static readonly int[] EmptyMailIds = new int[0];

        public GetMailGoodsReq()
        {
            MailIds = EmptyMailIds;
        }

        public GetMailGoodsReq( int[] _mailIds )
        {
            MailIds = _mailIds;
        }
        public GetMailGoodsReq( Dictionary<byte, object> _parameters ) : base( _parameters ) { }




        /// <summary>
        /// These are the keys for SetValue, GetPacket and the attribute, so all three stay in step.
        /// </summary>
        enum ParameterCode : byte
        {
            MailIds = 0,
        }
    }
}
