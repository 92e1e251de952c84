/*
 * Listener for the logged-in state. Both code maps exist here, so game code can register event and
 * response handlers. A successful Logout response moves back to Connected, and a disconnect or
 * timeout status moves to Disconnected. Events can be paused: after StartHoldEventPacket each
 * incoming event is queued instead of dispatched, and EndHoldEventPacket replays the queue in
 * arrival order.
 */
using System.Collections;
using System.Collections.Generic;

using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Common.PacketCode;
using Geo.Common.Packet;
using ExitGames.Client.Photon;

namespace Geo.Client.Comm.StateListener
{
	/// <summary>
	/// ログイン完了、ワールド移動中状態.
	/// </summary>
	public class WorldEnteredStateListener : BaseStateListener
	{
		/// <summary>
		/// While true, OnEventReceive queues events instead of dispatching them.
		/// </summary>
		private bool is_hold_event_packet = false;
		private Queue<PacketBase> hold_event_queue = new Queue<PacketBase>();

		public bool sendPeerEnabled { get { return true; } }
		public bool updatePeerEnabled { get { return true; } }

		//================================================
		public WorldEnteredStateListener()
		{
			SetState(ConnectionState.WorldEntered);
			//responset と event それぞれに対応したディクショナリを作る
			InitEventDictionary();
			InitResponseDictionary();
		}

		//================================================
		public override ConnectionState OnOperationReturn(short _returncode, PacketBase _packet)
		{
			ConnectionState return_state = ConnectionState.NoChange;
			// As with Login, the Logout request code is compared against the response's code.
			if( IsSuccess( _returncode ) && ( (ResponseCode)Geo.Common.PacketCode.RequestCode.Logout == (ResponseCode)(_packet.Code) ) )
			{
				return_state = ConnectionState.Connected;	//Logoutが帰ってくると、Connectedに移行する
			}
			// Registered response delegates still run, and the base result is discarded.
			base.OnOperationReturn(_returncode, _packet);
			return return_state;
		}

		//================================================
		public override void OnEventReceive(PacketBase _packet)
		{
			if ( this.is_hold_event_packet )
			{
				this.hold_event_queue.Enqueue(_packet);
				return;
			}
			// 親クラスのOnEventをコールする
			base.OnEventReceive(_packet);
		}

		//================================================
		public override ConnectionState OnPeerStatusCallback(MainPeerListener _parent_listener,ExitGames.Client.Photon.StatusCode _return_code)
		{
			ConnectionState return_state = ConnectionState.NoChange;
			switch (_return_code)
			{
			case ExitGames.Client.Photon.StatusCode.DisconnectByServer:
			case ExitGames.Client.Photon.StatusCode.DisconnectByServerLogic:
			case ExitGames.Client.Photon.StatusCode.DisconnectByServerUserLimit:
			case ExitGames.Client.Photon.StatusCode.Disconnect:
			case ExitGames.Client.Photon.StatusCode.TimeoutDisconnect:
				return_state = ConnectionState.Disconnected;//DisConへ移行
				// Held events are discarded on disconnect, so they are never replayed into a later
				// session.
				this.hold_event_queue.Clear();
				break;
			}
			return return_state;
		}

		//================================================
		public void StartHoldEventPacket()
		{
			this.is_hold_event_packet = true;
		}

		//================================================
		public void EndHoldEventPacket()
		{
			// The flag is cleared first, and drained events go straight to the base dispatch, so
			// they are not queued again.
			this.is_hold_event_packet = false;
			while ( this.hold_event_queue.Count > 0)
			{
				base.OnEventReceive( this.hold_event_queue.Dequeue() );
			}
		}
	}
}
