/*
 * Attribute enhance request sent as three required keys: the item's long unique id, the enhance
 * type and the target value. The three-argument constructor fills all three, and the table
 * constructor passes a received table to RequestPacketBase.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 武具属性強化リクエスト: 武具、属性、到達させる値。
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsAttributeEnhanceReq : RequestPacketBase
    {
        private enum ParameterCode : byte
        {
            ItemUniqueId = 0,
            EnhanceType,
            /// <summary>
            /// EnhanceType and TargetEnhanceValue take the implicit values 1 and 2 after
            /// ItemUniqueId's explicit 0, so reordering these changes the keys on the wire.
            /// </summary>
            TargetEnhanceValue,
        }

        public override RequestCode PacketCode { get { return RequestCode.ArmsAttributeEnhance; } }

        [PacketParameter(Code = (byte)ParameterCode.ItemUniqueId, IsOptional = false)]
        public long ItemUniqueId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.EnhanceType, IsOptional = false)]
        public ArmsAttributeEnhanceType EnhanceType { get; set; }
        /// <summary>
        /// Because the value is a short, it must fit in -32768 to 32767.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.TargetEnhanceValue, IsOptional = false)]
        public short TargetEnhanceValue { get; set; }

        public ArmsAttributeEnhanceReq() : base()
        {
        }

        public ArmsAttributeEnhanceReq(long _item_unique_id, ArmsAttributeEnhanceType _type, short _target_enhance_value) : base()
        {
            this.ItemUniqueId = _item_unique_id;
            this.EnhanceType = _type;
            this.TargetEnhanceValue = _target_enhance_value;
        }

        public ArmsAttributeEnhanceReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
