/*
 * Skill selection request for a crafted arms: the item's long unique id and an int array of chosen
 * skills, sent as required keys 0 and 1 and set together by the two-argument constructor.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 武具スキル選択リクエスト: 製作した武具と、それに選んだスキル。
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsSkillSelectReq : RequestPacketBase
    {
        private enum ParameterCode : byte
        {
            ItemUniqueId = 0,
            /// <summary>
            /// SelectedArmsSkills takes key 1 from declaration order.
            /// </summary>
            SelectedArmsSkills,
        }

        public override RequestCode PacketCode { get { return RequestCode.ArmsSkillSelect; } }

        [PacketParameter(Code = (byte)ParameterCode.ItemUniqueId, IsOptional = false)]
        public long ItemUniqueId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.SelectedArmsSkills, IsOptional = false)]
        public int[] SelectedArmsSkills { get; set; }

        public ArmsSkillSelectReq() : base()
        {
        }

        public ArmsSkillSelectReq(long _item_unique_id, int[] _selected_arms_skills) : base()
        {
            this.ItemUniqueId = _item_unique_id;
            // The array is kept by reference, as in ArmsSkillInstallReq, and a null array is
            // stored as null.
            this.SelectedArmsSkills = _selected_arms_skills;
        }

        public ArmsSkillSelectReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
