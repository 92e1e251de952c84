/*
 * Skill install request with three required keys: the target arms' unique id, the material arms'
 * unique id and an int array of the skills to install. The three-argument constructor fills them,
 * and the table constructor passes a received table to RequestPacketBase.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 武具スキル装着リクエスト: 対象の武具、素材の武具、移すスキル。
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsSkillInstallReq : RequestPacketBase
    {
        private enum ParameterCode : byte
        {
            /// <summary>
            /// Keys 0 to 2 come from declaration order; keep this order fixed.
            /// </summary>
            TargetItemUniqueId = 0,
            MaterialItemUniqueId,
            InstallSkills,
        }

        public override RequestCode PacketCode { get { return RequestCode.ArmsSkillInstall; } }

        [PacketParameter(Code = (byte)ParameterCode.TargetItemUniqueId, IsOptional = false)]
        public long TargetItemUniqueId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.MaterialItemUniqueId, IsOptional = false)]
        public long MaterialItemUniqueId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.InstallSkills, IsOptional = false)]
        public int[] InstallSkills { get; set; }

        public ArmsSkillInstallReq() : base()
        {
        }

        public ArmsSkillInstallReq(long _target_item_unique_id, long _material_item_unique_id, int[] _install_skills) : base()
        {
            this.TargetItemUniqueId = _target_item_unique_id;
            this.MaterialItemUniqueId = _material_item_unique_id;
            // Stores the caller's array itself, not a copy, so editing it before sending changes
            // what is sent.
            this.InstallSkills = _install_skills;
        }

        public ArmsSkillInstallReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
