/*
 * Base for order packets that hands byte-keyed parameters to the container base and makes each
 * subclass report its order command.
 */
using System.Collections.Generic;

namespace Geo.Common.GameParameter
{
	public abstract class OrderPacketBase : Packet.PacketContainerBase
	{
		#region Constructor

		public OrderPacketBase() {}

		public OrderPacketBase(Dictionary<byte,object> _parameters) : base(_parameters){}

		#endregion

		/// <summary>
		/// コマンド
		/// </summary>
		public abstract OrderCommandType Command { get; }
	}
}
