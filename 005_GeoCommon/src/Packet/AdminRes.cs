/*
 * Ties the admin response to ResponseCode.Admin; the parameterless constructor builds an empty
 * packet to send, and the table constructor hands a received parameter table to
 * ResponsePacketBase.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 管理コマンドのレスポンス: コードのほかは何も運ばない。
    /// </summary>
    [PacketAutoSerialize]
    public class AdminRes : ResponsePacketBase
    {

        public override ResponseCode PacketCode { get { return ResponseCode.Admin; } }

        public AdminRes() : base() { }

        public AdminRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
