/*
 * Asks for the progress of the order currently taken. The request carries no fields, and the
 * Progress command alone identifies it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Geo.Common.GameParameter;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 受注中オーダーの進捗状況取得（答えは OrderProgressRes）.
	/// </summary>
	[PacketAutoSerialize]
	public class OrderProgressReq : OrderPacketBase
	{
		/// <summary>
		/// Carries no fields; the command alone asks for the progress.
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			return new Dictionary<byte, object>();
		}

		/// <summary>
		/// OrderReq sends this value as the command. OrderProgressRes reports the same command
		/// back.
		/// </summary>
		public override OrderCommandType Command { get { return OrderCommandType.Progress; } }

		/// <summary>
		/// The attributes hide this constructor from designers and IntelliSense, but it stays
		/// public. CreateOrderPacket&lt;T&gt; needs it for its new() constraint.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public OrderProgressReq()
		{
		}

		public OrderProgressReq(Dictionary<byte, object> _parameters) : base(_parameters) { }
	}
}
