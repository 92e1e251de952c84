/*
 * Listener for the state after the transport has connected and before login completes. Only the
 * response map exists, so every event is treated as unexpected while responses can go to
 * registered delegates. A successful Login response whose result is SUCCESS moves to WorldEntered.
 * Any disconnect or timeout status moves to Disconnected.
 */
using Garnorex.Photon.Packet;

using Geo.Common;
using Geo.Common.PacketCode;
using Geo.Common.Packet;

namespace Geo.Client.Comm.StateListener
{
	/// <summary>
	/// サーバと接続しただけの状態.
	/// </summary>
	public class ConnectedStateListener : BaseStateListener
	{
		//どちらからも指定されていないので override しなかった
		public bool sendPeerEnabled { get { return true; } }
		public bool updatePeerEnabled { get { return true; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectetdState"/> class.
		/// </summary>
		public ConnectedStateListener()
		{
			// 状態を「サーバと接続中」に変更
			SetState(ConnectionState.Connected);
			
			// ResponseCode用ディクショナリを初期化
			InitResponseDictionary();
		}
		//Connectできたが、サーバからの接続許可/拒否レスポンスを受け取っていないフェーズ
		//現在は、connectでIPデータを受け取れたら接続許可になる



		//================================================
		public override void OnEventReceive(PacketBase _packet)
		{
			OnUnexpectedEventReceive(_packet);
		}

		//================================================
		public override ConnectionState OnOperationReturn(short _returncode, PacketBase _packet)
		{
			ConnectionState return_state = ConnectionState.NoChange;
			// The response code is compared with the Login request code, which relies on responses
			// using the same number as their request.
			if( IsSuccess( _returncode ) && ( (ResponseCode)Geo.Common.PacketCode.RequestCode.Login == (ResponseCode)(_packet.Code) ) )
			{
				// A packet with the Login code is taken to be a LoginRes; the cast throws if it is
				// not.
				LoginRes p = (LoginRes)_packet;
				if(p.Result == Common.GameParameter.RequestResult.SUCCESS)
				{
					return_state = ConnectionState.WorldEntered;	//Loginが帰ってくると、同時にLoginResを受け取るので WorldEnteredStateListener状態にする
				}
			}
			// Registered Login handlers still run, and the base result is ignored in favour of the
			// state chosen above.
			base.OnOperationReturn(_returncode, _packet);
			return return_state;
		}
		//================================================
		public override ConnectionState OnPeerStatusCallback(MainPeerListener _parent_listener,ExitGames.Client.Photon.StatusCode _return_code)
		{
			ConnectionState return_state = ConnectionState.NoChange;
			// Other status codes, including Connect, leave the state unchanged.
			switch (_return_code)
			{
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
