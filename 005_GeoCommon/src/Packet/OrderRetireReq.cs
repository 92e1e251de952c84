/*
 * Builds the Retire order packet, which carries no parameters. SetValue ignores its dictionary and
 * reports success, GetPacket returns an empty dictionary, and Command marks the order as Retire.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 撤退.
	/// </summary>
	[PacketAutoSerialize]
	public class OrderRetireReq : OrderPacketBase
	{
		/// <summary>
		/// No field is read here, so any dictionary, empty or otherwise, returns true.
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			return parameters;
		}

		public override OrderCommandType Command{get{ return OrderCommandType.Retire;}}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Geo.Common.Packet.OrderRetireReq"/> class.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public OrderRetireReq()
		{
		}
		public OrderRetireReq(Dictionary<byte, object> _parameters) : base(_parameters){}
	}
}
