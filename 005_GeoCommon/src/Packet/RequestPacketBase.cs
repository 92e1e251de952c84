/*
 * Base class for request packets. A subclass supplies PacketCode, and the sealed Code override
 * turns it into the byte operation code, so no subclass can send a different code.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	/// <summary>
	///     リクエストパケット基底クラス
	/// </summary>
	public abstract class RequestPacketBase : PacketBase
	{
		/// <summary>
		///     パケットコード
		/// </summary>
		public abstract RequestCode PacketCode { get; }

		/// <summary>
		///     オペレーションコード。PacketCode から決まる
		/// </summary>
		public sealed override byte Code => (byte) PacketCode;

		public RequestPacketBase()
		{
		}

		/// <summary>
		/// Subclasses chain to this from their dictionary constructors, passing the received
		/// parameters up to PacketBase.
		/// </summary>
		public RequestPacketBase(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}
	}
}
