/*
 * Asks for the friend list as a community packet with no parameters: GetPacket returns an empty
 * dictionary and SetValue ignores its input, so the FriendList command type, shared with
 * FriendListRes, is its only content.
 */
using System.Collections.Generic;
using Garnorex.Buffers;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
	[PacketAutoSerialize]
	public class FriendListReq : CommunityPacketBase
	{
		/// <summary>
		/// Accepts any dictionary, including one with keys, and always reports success.
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> results = new Dictionary<byte, object>();
			return results;
		}

		public override CommunityCommandType Command
		{
			get { return CommunityCommandType.FriendList; }
		}

		[Garnorex.Photon.Packet.PacketContainerCtor]
		public FriendListReq() { }

		public FriendListReq(Dictionary<byte, object> _parameters)
			: base(_parameters) { }
	}
}
