// Stand-in for the Photon client SDK (ExitGames.Client.Photon), the network library the client
// uses to reach its game and master servers. The servers are not rebuilt here.
namespace ExitGames.Client.Photon
{
	/// <summary>Connection states the peer reports to its listener through OnStatusChanged.</summary>
	public enum StatusCode
	{
		Connect,
		Disconnect,
		ExceptionOnReceive,
		TimeoutDisconnect,
		DisconnectByServer,
		DisconnectByServerUserLimit,
		DisconnectByServerLogic,
	}
}
