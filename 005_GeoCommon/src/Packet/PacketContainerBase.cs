/*
 * Base for packet types that carry only the parameter dictionary. Code has no value here, so its
 * getter throws NotSupportedException, and the attributes hide it from property grids and code
 * completion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
	/// <summary>
	/// @details Packetのヘッダを削除して、Parameters部分のコンテナです。<br />
	///    ※ Code要素が、Parameters部分に移管される。
	/// </summary>
	public abstract class PacketContainerBase : PacketBase
	{
		public PacketContainerBase() : base() { }

		public PacketContainerBase(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{

		}

		/// <summary>
		/// @attention 本コンテナでは値を持たない。
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override byte Code { get { throw new NotSupportedException(); } }
	}
}
