// Stand-in for the Photon client SDK (ExitGames.Client.Photon): transport a peer is created with.
namespace ExitGames.Client.Photon
{
	public enum ConnectionProtocol
	{
		Udp,
		Tcp,
	}
}
