// Stand-in for the Photon client SDK (ExitGames.Client.Photon): level of the messages the SDK hands
// to IPhotonPeerListener.DebugReturn. The stand-in peer writes none, so no level is named.
namespace ExitGames.Client.Photon
{
	public enum DebugLevel
	{
	}
}
