/*
 * Listener for the state after Connect is called and before the peer reports the connection. It
 * keeps servicing the peer so the connect result can arrive, but it does not send, and it treats
 * any event or response as unexpected. OnPeerStatusCallback moves to Connected on the Connect
 * status. It moves to Disconnected on any server disconnect, plain disconnect or timeout, and
 * other statuses change nothing.
 */
using ExitGames.Client.Photon;

using Geo.Common;
using Geo.Common.PacketCode;
using Geo.Common.Packet;
using Garnorex.Photon.Packet;

namespace Geo.Client.Comm.StateListener
{
	/// <summary>
	/// サーバとの暗号化完了待ち（プロキシ超えとrijewel-dll超え).
	/// </summary>
	public class WaitingForConnectStateListener : BaseStateListener
	{
		//どちらからも指定されていないので override しなかった
		public bool sendPeerEnabled { get { return false; } }
		/// <summary>
		/// Servicing must continue in this state, because the Connect status is delivered from
		/// inside peer.Service.
		/// </summary>
		public bool updatePeerEnabled { get { return true; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectingState"/> class.
		/// </summary>
		public WaitingForConnectStateListener()
		{
			// 状態を「サーバ接続中」に変更
			SetState(ConnectionState.WaitForConnect);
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
			return ConnectionState.NoChange;
		}
		
		//================================================
		public override ConnectionState OnPeerStatusCallback(MainPeerListener _parent_listener,ExitGames.Client.Photon.StatusCode _return_code)
		{
			ConnectionState return_state = ConnectionState.NoChange;

			switch (_return_code)
			{
			// Connect is the only status that moves this state forward.
			case ExitGames.Client.Photon.StatusCode.Connect:	
				return_state = ConnectionState.Connected;			//Reliable作成完了、Connected Stateに繋がる
				break;
			// Any of these ends the attempt and moves to Disconnected.
			case ExitGames.Client.Photon.StatusCode.DisconnectByServer:
			case ExitGames.Client.Photon.StatusCode.DisconnectByServerLogic:
			case ExitGames.Client.Photon.StatusCode.DisconnectByServerUserLimit:
			case ExitGames.Client.Photon.StatusCode.Disconnect:
			case ExitGames.Client.Photon.StatusCode.TimeoutDisconnect:
				return_state = ConnectionState.Disconnected;
				break;
			}
			return return_state;
		}
	}
}
