// Stand-in for the Photon client SDK (ExitGames.Client.Photon): a server's answer to an operation,
// handed to IPhotonPeerListener.OnOperationResponse.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class OperationResponse
	{
		public byte OperationCode { get; set; }
		public short ReturnCode { get; set; }
		public Dictionary<byte, object> Parameters { get; set; }
	}
}
