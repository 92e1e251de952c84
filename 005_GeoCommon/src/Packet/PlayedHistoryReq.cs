/*
 * Request for played history under community command PlayedHistory. It carries no parameters:
 * GetPacket returns an empty dictionary, and SetValue ignores its input.
 */
namespace Geo.Common.Packet
{
	using Garnorex.Photon.Packet;
	using Geo.Common;
	using Geo.Common.GameParameter;
	using Geo.Common.PacketCode;
	using System.Collections.Generic;
	
	// PlayedHistory
	[PacketAutoSerialize]
	public class PlayedHistoryReq : CommunityPacketBase
	{
		// Methods
		public PlayedHistoryReq()
		{
		}

		public PlayedHistoryReq(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// Returns true without reading the dictionary, so an empty or unrelated dictionary is
			// accepted.
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			var dictionary = new Dictionary<byte, object>();
			return dictionary;
		}
        
		public override CommunityCommandType Command
		{
			get { return CommunityCommandType.PlayedHistory; }
		}
	}
}
