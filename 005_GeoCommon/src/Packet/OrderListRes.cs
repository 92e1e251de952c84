using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
	/// <summary>
	/// Order list: one OrderInfoPacket table per order on offer.
	/// </summary>
	[PacketAutoSerialize]
	public class OrderListRes : OrderPacketBase
	{
		private enum ParameterCode : byte
		{
			OrderParameters = 0,
		}

		public OrderListRes()
		{
		}

		public OrderListRes(OrderInfoPacket[] _orders)
		{
			OrderParameters = new Dictionary<byte, object>[_orders.Length];
			for (int i = 0; i < _orders.Length; i++)
			{
				OrderParameters[i] = _orders[i].GetPacket();
			}
		}

		public OrderListRes(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}

		/// <summary>
		/// The orders of the list, in the order the server sent them.
		/// </summary>
		public OrderInfoPacket[] CreatePartyInfoList()
		{
			OrderInfoPacket[] orders = new OrderInfoPacket[OrderParameters.Length];
			for (int i = 0; i < OrderParameters.Length; i++)
			{
				orders[i] = new OrderInfoPacket(OrderParameters[i]);
			}
			return orders;
		}

		public override OrderCommandType Command { get { return OrderCommandType.List; } }

		[PacketParameter(Code = (byte)ParameterCode.OrderParameters, IsOptional = false)]
		public Dictionary<byte, object>[] OrderParameters { get; set; }
	}
}
