/*
 * A request base that adds no members; its constructors only forward to RequestPacketBase.
 */
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	public abstract class RetryableRequestPacketBase : RequestPacketBase
	{
		public RetryableRequestPacketBase()
		{
		}

		public RetryableRequestPacketBase(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}
	}
}
