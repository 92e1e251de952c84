/*
 * Pairs a player id with one reward in packet form under keys 0 and 1. The reward lives only as a
 * nested dictionary in RemunerationDic; the Remuneration property wraps it in a new
 * OrderRemuneration on read and flattens an object through its GetPacket on write, with null
 * passing through as null both ways.
 */
#region




using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet;

#endregion

namespace Geo.Common.GameParameter
{
    [PacketAutoSerialize]
    public class OrderPlayerRemuneration : PacketContainerBase
    {

        private enum ParameterCode
        {
            PlayerId = 0,
            Remuneration,
        }


        // デシリアライズ対応
        public OrderPlayerRemuneration()
        {

        }

        public OrderPlayerRemuneration(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        public OrderPlayerRemuneration(
            int playerid,
            int itemid,
            int num)
        {
            PlayerId = playerid;
            Remuneration = new OrderRemuneration(itemid, num);
        }

        [PacketParameter(Code = (int)ParameterCode.PlayerId)]
        public int PlayerId { get; set; }

        [PacketParameter(Code = (int)ParameterCode.Remuneration)]
        public Dictionary<byte, object> RemunerationDic { get; set; }

        public OrderRemuneration Remuneration
        {
            get
            {
                if (RemunerationDic == null) return null;

                return new OrderRemuneration(RemunerationDic);
            }
            set { RemunerationDic = value != null ? value.GetPacket() : null; }
        }


        public override bool SetValue(Dictionary<byte, object> parameters)
        {

            PlayerId = ((int)parameters[(int)ParameterCode.PlayerId]);
            // A null value under key 1 is accepted and leaves Remuneration returning null, but the
            // key itself must exist.
            RemunerationDic = (Dictionary<byte, object>)parameters[(int)ParameterCode.Remuneration];

            return true;

        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(int)ParameterCode.PlayerId] = this.PlayerId;
            // The nested dictionary is stored by reference, so the returned packet and this object
            // share the same instance.
            parameters[(int)ParameterCode.Remuneration] = this.RemunerationDic;
            return parameters;

        }

    }
}
