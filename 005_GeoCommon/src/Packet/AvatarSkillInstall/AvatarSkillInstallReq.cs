/*
 * Sends two required long unique ids, the source under key 0 and the target under key 1, with the
 * request code AvaterSkillInstall; the two-argument constructor sets both in that order.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet.AvatarSkillInstall
{
    /// <summary>
    /// アバタースキル装着リクエスト: スキルの元のアイテムと、移す先のアイテム。
    /// </summary>
    [PacketAutoSerialize]
    public class AvatarSkillInstallReq : RequestPacketBase
    {
        private enum ParameterCode : byte
        {
            SourceItemUniqueId = 0,
            /// <summary>
            /// Key 1 follows from declaration order after the explicit 0.
            /// </summary>
            TargetItemUniqueId,
        }

        public override RequestCode PacketCode { get { return RequestCode.AvaterSkillInstall; } }

        [PacketParameter(Code = (byte)ParameterCode.SourceItemUniqueId, IsOptional = false)]
        public long SourceItemUniqueId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.TargetItemUniqueId, IsOptional = false)]
        public long TargetItemUniqueId { get; set; }

        public AvatarSkillInstallReq() : base()
        {
        }

        /// <summary>
        /// The argument order matches the keys, so swapping the two ids turns the source into the
        /// target.
        /// </summary>
        public AvatarSkillInstallReq(long _source_item_unique_id, long _target_item_unique_id) : base()
        {
            this.SourceItemUniqueId = _source_item_unique_id;
            this.TargetItemUniqueId = _target_item_unique_id;
        }

        public AvatarSkillInstallReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
