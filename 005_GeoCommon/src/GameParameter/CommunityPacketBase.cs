/*
 * Base for community packets, which identify themselves by a CommunityCommandType instead of a
 * byte code. Reading Code on any of them throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Geo.Common.GameParameter
{
	public abstract class CommunityPacketBase : PacketBase
	{
		public CommunityPacketBase()
		{
		}

		public CommunityPacketBase(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

	    public abstract CommunityCommandType Command { get; }
		public override byte Code { get { throw new NotSupportedException(); } }
	}
}
