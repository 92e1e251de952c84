/*
 * Listener for the state with no connection. Its flags turn off sending and peer servicing, and
 * every event and response goes to the empty unexpected handlers. It does not override
 * OnPeerStatusCallback, so the base version always reports NoChange.
 */
using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Common.PacketCode;
using Geo.Common.Packet;

namespace Geo.Client.Comm.StateListener
{
	/// <summary>
	/// サーバと未接続状態.
	/// </summary>
	public class DisconnectedStateListener : BaseStateListener
	{
		public bool sendPeerEnabled { get { return false; } }
		public bool updatePeerEnabled { get { return false; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="DisconnectedState"/> class.
		/// </summary>
		public DisconnectedStateListener()
		{
			// 状態を「未接続」に変更
			SetState(ConnectionState.Disconnected);
		}

		//================================================
		public override void OnEventReceive(PacketBase _packet)
		{
			OnUnexpectedEventReceive(_packet);
		}

		//================================================
		public override ConnectionState OnOperationReturn(short _returncode, PacketBase _packet)
		{
			// ここにはこないような気がします。
			OnUnexpectedPhotonReturn(_packet);
			// Responses never cause a transition from this state.
			return ConnectionState.NoChange;
		}
	}
}
