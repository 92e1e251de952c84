/*
 * Base for mail packets that hands byte-keyed parameters to the container base and makes each
 * subclass report its mail command.
 */
using System.Collections.Generic;

using Garnorex.Photon.Packet;

namespace Geo.Common.GameParameter
{
	public abstract class MailPacketBase : Geo.Common.Packet.PacketContainerBase
	{
		#region Constructor

		protected MailPacketBase(){}

		protected MailPacketBase(Dictionary<byte,object> _parameteres) : base(_parameteres){}

		#endregion

		public abstract MailCommandType Command{ get; }
	}
}
