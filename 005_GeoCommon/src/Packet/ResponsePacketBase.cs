/*
 * Base class for response packets. A subclass supplies PacketCode, and the sealed Code override
 * casts it to the byte response code, which no subclass can then change.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	/// <summary>
	///     レスポンスパケット基底クラス
	/// </summary>
	public abstract class ResponsePacketBase : PacketBase
	{
		/// <summary>
		///     パケットコード
		/// </summary>
		public abstract ResponseCode PacketCode { get; }

		/// <summary>
		///     レスポンスコード。PacketCode から決まる
		/// </summary>
		public sealed override byte Code => (byte) PacketCode;

		public ResponsePacketBase()
		{
		}

		/// <summary>
		/// Subclasses chain to this from their dictionary constructors, passing the received
		/// parameters up to PacketBase.
		/// </summary>
		public ResponsePacketBase(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}
	}
}
