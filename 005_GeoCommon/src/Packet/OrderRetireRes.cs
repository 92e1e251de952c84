/*
 * Represents the reply to an order retire command as a packet with a single required result code
 * under key 0, which SetValue reads and GetPacket writes back.
 */
namespace Geo.Common.Packet
{
    using Geo.Common.GameParameter;
    using System.Collections.Generic;
    using Garnorex.Photon.Packet;
    
    [PacketAutoSerialize]
    public class OrderRetireRes : OrderPacketBase
    {
        private OrderResultCode result;

        private enum ParameterCode
        {
            Result = 0
        }

        /// <summary>
        /// Required: SetValue reads key 0 without checking, so a map without it makes the
        /// dictionary indexer throw KeyNotFoundException.
        /// </summary>
        [PacketParameter(Code=((byte) ParameterCode.Result), IsOptional=false)]
        public OrderResultCode Result
        {
            get
            {
                return this.result;
            }
            set
            {
                this.result = value;
            }
        }

        public override OrderCommandType Command
        {
            get
            {
                return OrderCommandType.Retire;
            }
        }

        public OrderRetireRes()
        {
        }

        public OrderRetireRes(OrderResultCode _result)
        {
            this.Result = _result;
        }

        public OrderRetireRes(Dictionary<byte, object> _parameters) : base(_parameters)
        {
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            this.Result = (OrderResultCode) parameters[0];
            return true;
        }

        /// <summary>
        /// Always returns a new one-entry map, even when Result holds its default value.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            return new Dictionary<byte, object> { { 
                0,
                this.Result
            } };
        }
    }
}
