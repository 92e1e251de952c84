using System;

using UnityEngine;

using ExitGames.Client.Photon;
using Garnorex.Photon.Packet;
using Geo.Common.Packet;
using Geo.Common.PacketCode;
using Geo.Client.Comm.StateListener;


namespace Geo.Client.Comm
{
    /// <summary>
    /// ゲーム内通信状態の変化はここで更新する
    /// </summary>
    public class MainPeerListener : ServerPeerListenerBase
    {
        private readonly BaseStateListener[] state_listeners = new BaseStateListener[]
        {
            new DisconnectedStateListener   (),
            new ConnectedStateListener      (),
            new WaitingForConnectStateListener      (),
            new WorldEnteredStateListener   (),
        };

        public MainPeerListener(Settings _settings, int _timeout_msec) : base()
        {
            this.settings = _settings;
            this.GameServerAddress = _settings.ServerAddress;
            this.ApplicationId = _settings.ApplicationId;
            this.peer_timeout_msec = _timeout_msec;
            set_state(ConnectionState.Disconnected);
        }
        
        public string GameServerAddress { get; set; } // IPorDNSString
        public string ApplicationId { get; set; }
        public ConnectionState State { get { return this.current_state; } }

        public BaseStateListener currentStateListener { get { return this.state_listeners[(int)this.current_state]; } }

        private ConnectionState current_state;
        private readonly Settings settings;

        private int peer_timeout_msec;

        protected override bool updatePeerEnabled
        {
            get
            {
                return this.currentStateListener.updatePeerEnabled;
            }
        }

        protected override bool sendPeerEnabled
        {
            get
            {
                return this.currentStateListener.sendPeerEnabled;
            }
        }

        /// <summary>
        /// ゲームサーバー(WorkHorse上のゲームサーバー)に接続する
        /// </summary>
        public void Connect()
        {
            if (this.settings == null)
            {
                return;
            }

            if (base.Connect(this.GameServerAddress, this.ApplicationId, peer_timeout_msec))
            {
                set_state(ConnectionState.WaitForConnect);
#if UNITY_EDITOR
                Debug.Log("ConnectToGameServer");
#endif  //UNITY_EDITOR
            }
            else
            {
#if UNITY_EDITOR
                Debug.LogError("Failed to connect ConnectToGameServer");
#endif  //UNITY_EDITOR
            }
        }

        /// <summary>
        /// コネクションの状態を更新
        /// </summary>
        /// <param name="_state"></param>
        private void set_state(ConnectionState _state)
        {
            if (_state == ConnectionState.NoChange || _state == ConnectionState.Max)
            {
                return;
            }
            this.current_state = _state;
#if UNITY_EDITOR
            Debug.LogFormat("SetNetworkStatus:{0} ", this.current_state);
#endif // UNITY_EDITOR
        }

        /// <summary>
        /// ステート情報に基づいて、各変数等への参照を返却する
        /// </summary>
        /// <param name="_state"></param>
        /// <returns></returns>
        private BaseStateListener get_listener_from_state(ConnectionState _state)
        {
            BaseStateListener result = null;

            try
            {
                result = state_listeners[(int)_state];
                if (result == null)
                {
#if UNITY_EDITOR
                    Debug.LogFormat("BaseStateListenerError.NoState:{0}", _state);
#endif // UNITY_EDITOR
                }
            }
            catch (NullReferenceException)
            {
#if UNITY_EDITOR
                Debug.LogFormat("BaseStateListenerError.NullReferenceException state:{0}", _state);
#endif // UNITY_EDITOR
            }
            catch (IndexOutOfRangeException)
            {
#if UNITY_EDITOR
                Debug.LogFormat("BaseStateListenerError.IndexOutOfRangeException state:{0}", _state);
#endif // UNITY_EDITOR
            }

            return result;
        }

        /// <summary>
        /// サーバからの応答時に呼ばれるメソッドを登録
        /// </summary>
        /// <param name="_state">処理を実行するステート</param>
        /// <param name="_code">通信を行う処理に対応するレスポンスコード</param>
        /// <param name="_delegate">呼び出されるメソッドが登録されたデリゲート</param>
        public void RegisterResponseDelegate(ConnectionState _state, ResponseCode _code, ResponseDelegate _delegate)
        {
            BaseStateListener target_state_listener = this.get_listener_from_state(_state);
            if (target_state_listener == null)
            {
                return;
            }
            target_state_listener.RegisterResponseDelegate(_code, _delegate);
        }

        /// <summary>
        /// サーバからの応答時に呼ばれるメソッドの登録を解除する
        /// </summary>
        /// <param name="_state">処理を実行していたときのステート</param>
        /// <param name="_code">通信を行っていた処理に対応するレスポンスコード</param>
        /// <param name="_delegate">呼び出されるメソッドが登録されているデリゲート</param>
        public void UnRegistResponseDelegate(ConnectionState _state, ResponseCode _code, ResponseDelegate _delegate)
        {
            BaseStateListener target_state_listener = this.get_listener_from_state(_state);
            if (target_state_listener == null)
            {
                return;
            }
            target_state_listener.UnRegistResponseDelegate(_code, _delegate);
        }

        /// <summary>
        /// サーバからのイベント時に呼ばれるメソッドを登録する
        /// </summary>
        /// <param name="_state">登録を実行するステート</param>
        /// <param name="_code">通信の対象となるイベントコード</param>
        /// <param name="_delegate">呼び出されるメソッドが登録されたデリゲート</param>
        public void RegisterEventDelegate(ConnectionState _state, EventCode _code, EventDelegate _delegate)
        {
            BaseStateListener target_state_listener = this.get_listener_from_state(_state);
            if (target_state_listener == null)
            {
                return;
            }
            target_state_listener.RegisterEventDelegate(_code, _delegate);
        }

        /// <summary>
        /// サーバからのイベント時に呼ばれるメソッドの登録を解除する
        /// </summary>
        /// <param name="_state">登録していたステート</param>
        /// <param name="_code">通信を行っていたイベントコード</param>
        /// <param name="_delegate">呼び出されるメソッドが登録されているデリゲート</param>
        public void UnRegistEventDelegate(ConnectionState _state, EventCode _code, EventDelegate _delegate)
        {
            BaseStateListener target_state_listener = this.get_listener_from_state(_state);
            if (target_state_listener == null)
            {
                return;
            }
            target_state_listener.UnRegistEventDelegate(_code, _delegate);
        }

        protected override void OnOperationResponse(short returnCode, PacketBase packet)
        {
            ConnectionState next_state = this.currentStateListener.OnOperationReturn(returnCode, packet);

            // 状態の遷移
            set_state(next_state);
        }

        protected override void OnEvent(PacketBase packet)
        {
            this.currentStateListener.OnEventReceive(packet);
        }

        /// <summary>
        /// 送受信処理ステータスの変更時に呼ばれる
        /// </summary>
        /// <param name="_status_code"></param>
        public override void OnStatusChanged(StatusCode _status_code)
        {
            ConnectionState next_state = this.currentStateListener.OnPeerStatusCallback(this, _status_code);

            // 状態の遷移
            set_state(next_state);

            //親メソッドの呼出し
            base.OnStatusChanged(_status_code);
        }

        /// <summary>
        /// イベントの受け取りを止める
        /// </summary>
        public void StartHoldEventPacket()
        {
            if (this.current_state != ConnectionState.WorldEntered)
            {
                return;
            }

            WorldEnteredStateListener _listenr = this.currentStateListener as WorldEnteredStateListener;
            if (_listenr == null)
            {
                return;
            }

            _listenr.StartHoldEventPacket();
        }

        /// <summary>
        /// イベントの受け取りを開始する
        /// </summary>
        public void EndHoldEventPacket()
        {
            if (this.current_state != ConnectionState.WorldEntered)
            {
                return;
            }

            WorldEnteredStateListener _listenr = this.currentStateListener as WorldEnteredStateListener;
            if (_listenr == null)
            {
                return;
            }

            _listenr.EndHoldEventPacket();
        }
    }
}
