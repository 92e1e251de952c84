/*
 * Repair request for several arms at once: their long unique ids go out as one required array
 * under key 0.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 武具修理リクエスト: 修理する武具。
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsRepairReq : RequestPacketBase
    {
        private enum ParameterCode : byte
        {
            TargetItemUniqueIds = 0,
        }

        public override RequestCode PacketCode { get { return RequestCode.ArmsRepair; } }

        [PacketParameter(Code = (byte)ParameterCode.TargetItemUniqueIds, IsOptional = false)]
        public long[] TargetItemUniqueIds { get; set; }

        public ArmsRepairReq() : base()
        {
        }

        public ArmsRepairReq(IEnumerable<long> _target_item_unique_ids) : base()
        {
            // Copies the ids into a new array, so later changes to the caller's sequence do not
            // reach the packet; a null sequence throws ArgumentNullException.
            this.TargetItemUniqueIds = new List<long>(_target_item_unique_ids).ToArray();
        }

        public ArmsRepairReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
