/*
 * Carries an order event, an order id plus a startable flag, as a byte-keyed parameter dictionary
 * so it can be rebuilt on the receiving side. GetPacket writes both values under the keys of the
 * private ParameterCode enum, OrderId as 0 and Startable as 1, and SetValue reads them back under
 * those same keys, so the enum and both methods must stay in step.
 */
using Garnorex.Photon.Packet;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class OrderReceiveEvent : EventPacketBase
    {
        int orderId;
        bool startable;

        public override Geo.Common.PacketCode.EventCode PacketCode { get { return Geo.Common.PacketCode.EventCode.OrderReceiveEvent; } }

        [PacketParameter(Code = (byte)ParameterCode.OrderId, IsOptional = false)]
        public int OrderId { get { return orderId; } set { orderId = value; } }
        [PacketParameter(Code = (byte)ParameterCode.Startable, IsOptional = false)]
        public bool Startable { get { return startable; } set { startable = value; } }

        public OrderReceiveEvent() : base() { }
        public OrderReceiveEvent(int _orderid, bool _startable)
        {
            OrderId = _orderid;
            Startable = _startable;
        }

        public OrderReceiveEvent(Dictionary<byte, object> _parameters) : base(_parameters) { }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Both keys are required. A dictionary missing either one throws KeyNotFoundException,
            // and a value not boxed as exactly int or bool throws InvalidCastException rather than
            // returning false.
            OrderId = (int)parameters[(byte)ParameterCode.OrderId];
            Startable = (bool)parameters[(byte)ParameterCode.Startable];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
            _parameters[(byte)ParameterCode.OrderId] = OrderId;
            _parameters[(byte)ParameterCode.Startable] = Startable;
            return _parameters;
        }

        private enum ParameterCode : byte { OrderId, Startable }
    }
}
