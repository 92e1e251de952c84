/*
 * Base for event packets: each subclass names its EventCode, and the sealed Code property casts
 * that code to the byte the packet layer uses, so no subclass can override Code.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	/// <summary>
	///     イベントパケット基底クラス
	/// </summary>
	public abstract class EventPacketBase : PacketBase
	{
		/// <summary>
		///     パケットコード
		/// </summary>
		public abstract EventCode PacketCode { get; }

		/// <summary>
		///     イベントコード。<see cref="EventPacketBase" />クラスで実装する
		/// </summary>
		public sealed override byte Code => (byte) PacketCode;

		public EventPacketBase()
		{
		}

		public EventPacketBase(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}
	}
}
