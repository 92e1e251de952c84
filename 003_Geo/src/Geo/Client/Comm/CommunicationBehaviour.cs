using System;
using System.Threading;

using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Client.Comm;

using Garnorex.Photon.Packet;

namespace Geo.Client.Comm
{
	public sealed class CommunicationBehaviour : Singleton<CommunicationBehaviour>
	{
		private const int Photon_Thread_SLEEP_TIME = 100;

		public const int PEER_TIMEOUT_MSEC = 1000 * 90;
		public const float COMM_TIMEOUT_SEC = 91;
		private const int BACK_GROUND_UPDATE_LIMIT_MS = 1000 * 60 * 3;
		public const byte DEFAULT_SEND_CHANNEL = 0;

		private const int MASTERSERVER_PER_GAMESERVER = 30;

		private Settings settings;
		private MainPeerListener main_peer_listener;
		public readonly MasterPeerListener MasterServerPeer = new MasterPeerListener();

		private Thread photon_thread;
		private volatile bool is_photon_thread_stop;
		private int pause_elapsed_ms;

		private int service_counter;

		private int current_game_server_id;

		public CommunicationBehaviour()
		{
			photon_thread = null;
			start_photon_thread();

			settings = Settings.GetDefaultSettings();
			main_peer_listener = new MainPeerListener(settings, PEER_TIMEOUT_MSEC);
		}


		#region State

		public ConnectionState State { get { return this.main_peer_listener.State; } }
		public bool isConnected { get { return (this.State != ConnectionState.Disconnected && this.State != ConnectionState.WaitForConnect); } }
		public bool isDisconnected { get { return (this.State == ConnectionState.Disconnected); } }
		public bool IsNotConnectedState { get { return this.State == ConnectionState.WaitForConnect || this.State == ConnectionState.Disconnected; } }

		public string CurrentGameServerAddress
		{
			get
			{
				if (main_peer_listener != null)
				{
					return main_peer_listener.GameServerAddress;
				}

				return string.Empty;
			}
		}

		public int CurrentGameServerID
		{
			get
			{
				return current_game_server_id;
			}
		}

		public void SetCurrentGameServerID(int _server_id)
		{
			current_game_server_id = _server_id;
		}

		#endregion


		public void Update()
		{
			this.pause_elapsed_ms = 0;

			if (main_peer_listener != null)
			{
				main_peer_listener.Update();
			}
			this.MasterServerPeer.Update();
		}

		public void OnApplicationPause(bool _pause_status)
		{
		}

		public void OnApplicationQuit()
		{
			this.StopConnection();

			abort_photon_thread();

			main_peer_listener = null;
		}

		public void StartConnection(string address)
		{
			if (main_peer_listener == null)
			{
				return;
			}
			try
			{
				this.main_peer_listener.GameServerAddress = address;
				this.main_peer_listener.Connect();
			}
			catch (System.Exception) { }
		}

		public void StartConnection()
		{
			if (main_peer_listener == null)
			{
				return;
			}
			try
			{
				this.main_peer_listener.Connect();
			}
			catch (System.Exception) { }
		}

		public void StopConnection()
		{
			if (main_peer_listener != null)
			{
				this.main_peer_listener.Disconnect();
			}
			this.MasterServerPeer.Disconnect();
		}

		public void StopConnectionMainPeerListener()
		{
			if (main_peer_listener != null)
			{
				this.main_peer_listener.Disconnect();
			}
		}

		/**
		 * パケットを送る
		 * @param _packet 送信パケット
		 */
		public bool Send(PacketBase _packet, byte _channel = DEFAULT_SEND_CHANNEL)
		{
#if DEBUG
			DEBUG_LOG.Log("[SEND]" + _packet.ToString());
#endif

			if (this.IsNotConnectedState == true)
			{
				return false;
			}

			if (FieldManager.IsFieldEnterd == false)
			{
				switch ((PacketCode.RequestCode)_packet.Code)
				{
					case PacketCode.RequestCode.START_OPERATION:
					case PacketCode.RequestCode.MOVE_STEP:
					case PacketCode.RequestCode.ACTION:
						return false;
				}
			}

			return (this.main_peer_listener.SendOperation(_packet, _channel));
		}

		/// <summary>
		/// 送信の指定( Send のチャンネルに渡す。None は既定のチャンネル )
		/// </summary>
		public static class RequestOptionFlags
		{
			public const byte None = DEFAULT_SEND_CHANNEL;
		}

		/// <summary>
		/// レスポンスの代理メソッドを登録します
		/// 複数呼ぶと上書きされます
		/// </summary>
		public void RegisterResponseDelegate(ConnectionState _state, PacketCode.ResponseCode _code, StateListener.ResponseDelegate _new_func)
		{
			this.main_peer_listener.RegisterResponseDelegate(_state, _code, _new_func);
		}

		public void RegisterResponseDelegate<T_ResponsePacket>(ConnectionState _state, PacketCode.ResponseCode _code, System.Action<T_ResponsePacket> _action)
			where T_ResponsePacket : PacketBase
		{
			RegisterResponseDelegate(_state, _code,
			(_res_packet) =>
			{
				_action((T_ResponsePacket)_res_packet);
			}
			);
		}

		/// <summary>
		/// レスポンスの代理メソッドを削除します
		/// レスポンスの中でRegisterResponseDelegateして自身を上書きしても構いません
		/// </summary>
		public void UnRegistResponseDelegate(ConnectionState _state, PacketCode.ResponseCode _code, StateListener.ResponseDelegate _del_res_func)
		{
			this.main_peer_listener.UnRegistResponseDelegate(_state, _code, _del_res_func);
		}


		/// <summary>
		/// EventCode を指定して EventDelegate を登録する
		/// </summary>
		public void RegisterEventDelegate(ConnectionState _state, PacketCode.EventCode _code, StateListener.EventDelegate _new_func)
		{
			this.main_peer_listener.RegisterEventDelegate(_state, _code, _new_func);
		}

		public void RegisterEventDelegate<T_ResponsePacket>(ConnectionState _state, PacketCode.EventCode _code, System.Action<T_ResponsePacket> _action)
			where T_ResponsePacket : PacketBase
		{
			RegisterEventDelegate(_state, _code,
								  (_res_packet) =>
								  {
									  _action((T_ResponsePacket)_res_packet);
								  }
								 );
		}

		/// <summary>
		/// 登録してある EventDelegate を削除する
		/// </summary>
		public void UnRegistEventDelegate(ConnectionState _state, PacketCode.EventCode _code, StateListener.EventDelegate _delFunc)
		{
			this.main_peer_listener.UnRegistEventDelegate(_state, _code, _delFunc);
		}

		//! @name イベントパケットホールド

		/**
		 * イベントパケットホールド開始
		 */
		public void StartHoldEventPacket()
		{
			this.main_peer_listener.StartHoldEventPacket();
		}

		/**
		 * イベントパケットホールド解除
		 */
		public void EndHoldEventPacket()
		{
			this.main_peer_listener.EndHoldEventPacket();
		}

		/**
		 * photonスレッド 開始
		 */
		private void start_photon_thread()
		{
			if (this.photon_thread == null)
			{
				this.photon_thread = new Thread(new ThreadStart(thread_work));
				// A background thread, so the running thread does not keep the process alive at exit.
				this.photon_thread.IsBackground = true;
				this.photon_thread.Start();
			}
		}

		/**
		 * photonスレッド 終了
		 */
		private void abort_photon_thread()
		{
			if (this.photon_thread != null)
			{
				// Thread.Abort is not supported by this runtime; the loop ends at its next pass.
				this.is_photon_thread_stop = true;
				this.photon_thread = null;
			}
		}

		/**
		 * photonスレッド メイン処理
		 */
		void thread_work()
		{
			while (!this.is_photon_thread_stop)
			{
				try
				{
					Thread.Sleep(Photon_Thread_SLEEP_TIME);
					if (this.pause_elapsed_ms < BACK_GROUND_UPDATE_LIMIT_MS)
					{
						if (main_peer_listener != null)
						{
							this.main_peer_listener.UpdateService();
							this.service_counter++;
						}
						// ゲームサーバの何コール（or パケット送信）に1回マスタサーバを処理するかを決定する
						if (this.service_counter % MASTERSERVER_PER_GAMESERVER == 0)
						{
							this.MasterServerPeer.UpdateService();
						}
					}
					this.pause_elapsed_ms += Photon_Thread_SLEEP_TIME;
				}
				catch (System.Exception)
				{
				}
			}
		}
	}
}
