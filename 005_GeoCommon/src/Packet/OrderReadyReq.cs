/*
 * Order start readiness: true when ready, false to withdraw. It defines no SetValue or GetPacket
 * of its own.
 */
using System.Collections.Generic;
using Geo.Common.GameParameter;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
	/// <summary>
	/// オーダー開始準備: 準備ができた（true）か、取り消す（false）か。
	/// </summary>
	[PacketAutoSerialize]
	public class OrderReadyReq : OrderPacketBase
	{
		private enum ParameterCode : byte
		{
			Ready = 0,
		}

		public override OrderCommandType Command { get { return OrderCommandType.Ready; } }

		/// <summary>
		/// The only key. It is handled through the PacketParameter attribute and the base class.
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.Ready, IsOptional = false)]
		public bool Ready { get; set; }

		public OrderReadyReq()
		{
		}

		public OrderReadyReq(Dictionary<byte, object> _parameters) : base(_parameters) { }
	}
}
