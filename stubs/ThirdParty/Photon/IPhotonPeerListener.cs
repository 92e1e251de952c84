// Stand-in for the Photon client SDK (ExitGames.Client.Photon): the callbacks a PhotonPeer makes
// into the application. Server answers and events reach the client only through these.
namespace ExitGames.Client.Photon
{
	public interface IPhotonPeerListener
	{
		void DebugReturn(DebugLevel level, string message);
		void OnOperationResponse(OperationResponse operationResponse);
		void OnStatusChanged(StatusCode statusCode);
		void OnEvent(EventData eventData);
	}
}
