/*
 * Requests the player's own status, limited to the sections chosen by a flag mask. The
 * parameterless constructor asks for every section through DefaultRequest. SetValue reads the mask
 * from key 0 and GetPacket writes it back under the same key, so both depend on
 * ParameterCode.RequestMask. PacketCode routes the request as OwnPlayerStatus.
 */
using System.Collections.Generic;

using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// プレイヤーステータスの取得要求.
    /// </summary>
    [PacketAutoSerialize]
    public class OwnPlayerStatusReq : RetryableRequestPacketBase
    {
        /// <summary>
        /// デフォルトのリクエスト内容.
        /// </summary>
        public const Mask DefaultRequest = Mask.All;

        [PacketParameter(Code = (int)ParameterCode.RequestMask)]
        public Mask RequestMask { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Geo.Common.Packet.OwnPlayerStatusReq"/> class.
        /// </summary>
        public OwnPlayerStatusReq() : this(DefaultRequest) {}

        /// <summary>
        /// Initializes a new instance of the <see cref="Geo.Common.Packet.OwnPlayerStatusReq"/> class.
        /// </summary>
        /// <param name="_requestMask">リクエストマスク.</param>
        public OwnPlayerStatusReq(Mask _requestMask)
        {
            RequestMask = _requestMask;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // A missing key throws KeyNotFoundException. The unboxing cast accepts only a value
            // boxed as Mask or int and throws InvalidCastException for any other type.
            RequestMask = (Mask)parameters[(byte)ParameterCode.RequestMask];
            return true;
        }
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.RequestMask] = RequestMask;
            return parameters;
        }

        public override RequestCode PacketCode
        {
            get
            {
                return RequestCode.OwnPlayerStatus;
            }
        }

        public OwnPlayerStatusReq(Dictionary<byte, object> _parameters) : base(_parameters){}

        [System.Flags]
        public enum Mask
        {
            Status         = 1 << 0, // プレイヤステータス
            HpOp           = 1 << 1, // HPパッション時間
            Exp            = 1 << 2, // 経験値
            Mission        = 1 << 3, // ミッション情報
            Resistance     = 1 << 4, // 耐性
            Buff           = 1 << 5, // バフ
            RecoveryPoint  = 1 << 6, // リカバリーポイント
            AbyssFactor    = 1 << 7, // 深度異常レベル
            /// <summary>
            /// 0xFF sets all eight bits defined above. A partial request combines flags, for
            /// example Status | Buff gives 1 + 32 = 33.
            /// </summary>
            All            = 0xFF,   // 全て
            // The same values under the names the client uses.
            BASE_STATUS = Status,
            /// <summary>
            /// Each alias has the same value as the flag it names, for example HUNTER is 2, like
            /// HpOp. Enum.ToString on such a value may therefore return either name.
            /// </summary>
            HUNTER = HpOp,
            EXPERIENCE = Exp,
            MISSION_POINT = Mission,
            RESISTANCE = Resistance,
            BUFF_LIST = Buff,
            RECOVERY_POINT = RecoveryPoint,
            ABYSS_FACTOR = AbyssFactor,
        }

        private enum ParameterCode
        {
            /// <summary>
            /// This key is shared by the PacketParameter attribute, SetValue and GetPacket.
            /// </summary>
            RequestMask = 0,
        }
    }
}
