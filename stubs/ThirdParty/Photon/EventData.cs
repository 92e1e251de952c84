// Stand-in for the Photon client SDK (ExitGames.Client.Photon): an event the server pushes,
// handed to IPhotonPeerListener.OnEvent.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class EventData
	{
		public byte Code { get; set; }
		public Dictionary<byte, object> Parameters { get; set; }
	}
}
