/*
 * Describes a reward as an item id and a count, serialized under keys 0 and 1. It is the type the
 * player and event remuneration packets nest, so its GetPacket output is what their
 * RemunerationDic holds.
 */
#region




using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet;

#endregion

namespace Geo.Common.GameParameter
{
    [PacketAutoSerialize]
    public class OrderRemuneration : PacketContainerBase
    {

        private enum ParameterCode
        {
            ItemId = 0,
            Num,
        }


        // デシリアライズ対応
        public OrderRemuneration()
        {

        }

        public OrderRemuneration(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        public OrderRemuneration(
            int itemid,
            int num)
        {
            ItemId = itemid;
            Num = num;
        }

        [PacketParameter(Code = (int)ParameterCode.ItemId)]
        public int ItemId { get; set; }

        [PacketParameter(Code = (int)ParameterCode.Num)]
        public int Num { get; set; }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {

            // Both keys must be present with boxed int values; for example a dictionary {0: 5, 1:
            // 3} yields ItemId 5 and Num 3.
            ItemId = ((int)parameters[(int)ParameterCode.ItemId]);
            Num = ((int)parameters[(int)ParameterCode.Num]);

            return true;

        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(int)ParameterCode.ItemId] = this.ItemId;
            parameters[(int)ParameterCode.Num] = this.Num;
            return parameters;

        }

    }
}
