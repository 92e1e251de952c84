using System.Collections.Generic;

using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 他プレイヤー情報取得要求.
    /// </summary>
    [PacketAutoSerialize]
    public class OtherPlayerInfoReq : RetryableRequestPacketBase
    {
        /// <summary>
        /// リクエスト元プレイヤーのid.
        /// </summary>
        [PacketParameter(Code = 0, IsOptional = false)]
        public int RequestPlayerId { get; set; }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Key 0 must be present and hold a boxed int, otherwise the lookup or the cast throws
            // instead of returning false.
            RequestPlayerId = (int)parameters[0];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            // Written under the same key 0 that SetValue reads, so a round trip keeps the id.
            parameters[0] = RequestPlayerId;
            return parameters;
        }

        public override RequestCode PacketCode
        {
            get
            {
                return RequestCode.OtherPlayerInfo;
            }
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Geo.Common.Packet.OtherPlayerInfoReq"/> class.
        /// </summary>
        public OtherPlayerInfoReq()
        {
            // Nothing to Do.
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Geo.Common.Packet.OtherPlayerInfoReq"/> class.
        /// </summary>
        public OtherPlayerInfoReq(int _request_player_id)
        {
            // Only the requester's id is sent; no target id is part of this request.
            RequestPlayerId = _request_player_id;
        }

        public OtherPlayerInfoReq(Dictionary<byte, object> _parameters) : base(_parameters){}
    }
}
