/*
 * Carries an event id paired with one reward, as a packet of byte-keyed values. The reward is kept
 * only in nested dictionary form in RemunerationDic, and the Remuneration property converts
 * between that form and an OrderRemuneration object in both directions, so the packet itself never
 * holds the object. SetValue and GetPacket use the same two keys from ParameterCode, 0 and 1, and
 * must stay in step with each other.
 */
#region




using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet;

#endregion

namespace Geo.Common.GameParameter
{
    [PacketAutoSerialize]
    public class OrderEventRemuneration : PacketContainerBase
    {

        private enum ParameterCode
        {
            EventId = 0,
            Remuneration,
        }


        // デシリアライズ対応
        public OrderEventRemuneration()
        {

        }

        public OrderEventRemuneration(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        public OrderEventRemuneration(
            int eventid,
            int itemid,
            int num)
        {
            EventId = eventid;
            Remuneration = new OrderRemuneration(itemid, num);
        }

        [PacketParameter(Code = (int)ParameterCode.EventId)]
        public int EventId { get; set; }

        [PacketParameter(Code = (int)ParameterCode.Remuneration)]
        public Dictionary<byte, object> RemunerationDic { get; set; }

        public OrderRemuneration Remuneration
        {
            get
            {
                // A new OrderRemuneration is built on every read, so changing its ItemId or Num
                // does not touch RemunerationDic unless the object is assigned back through the
                // setter.
                if (RemunerationDic == null) return null;

                return new OrderRemuneration(RemunerationDic);
            }
            set { RemunerationDic = value != null ? value.GetPacket() : null; }
        }


        public override bool SetValue(Dictionary<byte, object> parameters)
        {

            EventId = ((int)parameters[(int)ParameterCode.EventId]);
            RemunerationDic = (Dictionary<byte, object>)parameters[(int)ParameterCode.Remuneration];

            return true;

        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(int)ParameterCode.EventId] = this.EventId;
            parameters[(int)ParameterCode.Remuneration] = this.RemunerationDic;
            return parameters;

        }

    }
}
