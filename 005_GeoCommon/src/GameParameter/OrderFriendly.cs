/*
 * Records a player id with a before and an after friendliness value, packed under keys 0, 1 and 2.
 * The three-argument constructor fills all three values, the dictionary constructor passes its
 * argument to the base class, and SetValue and GetPacket map the same keys in the same order, so a
 * dictionary from GetPacket fed back to SetValue restores every property.
 */
#region




using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet;

#endregion

namespace Geo.Common.GameParameter
{
    [PacketAutoSerialize]
    public class OrderFriendly : PacketContainerBase
    {

        private enum ParameterCode
        {
            PlayerId = 0,
            BeforeFriendly,
            AfterFriendly,
        }


        // デシリアライズ対応
        public OrderFriendly()
        {

        }

        public OrderFriendly(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        public OrderFriendly(
            int playerid,
            int before,
            int after)
        {
            PlayerId = playerid;
            BeforeFriendly = before;
            AfterFriendly = after;
        }

        [PacketParameter(Code = (int)ParameterCode.PlayerId)]
        public int PlayerId { get; set; }

        [PacketParameter(Code = (int)ParameterCode.BeforeFriendly)]
        public int BeforeFriendly { get; set; }

        [PacketParameter(Code = (int)ParameterCode.AfterFriendly)]
        public int AfterFriendly { get; set; }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {

            // A missing key throws KeyNotFoundException and a value that is not a boxed int throws
            // InvalidCastException; properties assigned on earlier lines keep their new values, so
            // a failure on BeforeFriendly leaves PlayerId already changed.
            PlayerId = ((int)parameters[(int)ParameterCode.PlayerId]);
            BeforeFriendly = ((int)parameters[(int)ParameterCode.BeforeFriendly]);
            AfterFriendly = ((int)parameters[(int)ParameterCode.AfterFriendly]);

            return true;

        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(int)ParameterCode.PlayerId] = this.PlayerId;
            parameters[(int)ParameterCode.BeforeFriendly] = this.BeforeFriendly;
            parameters[(int)ParameterCode.AfterFriendly] = this.AfterFriendly;
            return parameters;

        }

    }
}
