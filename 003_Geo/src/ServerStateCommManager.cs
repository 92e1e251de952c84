using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Geo.Common.Packet;
using Geo.Common.LoadBalancing;
using Geo.Common.Utils;
using Geo.Client.Comm;

/// <summary>
/// サーバーの混み具合情報
/// </summary>
public partial class ServerStateCommManager : SingletonDeletableMonoBehaviour<ServerStateCommManager> {

	#region メンバ変数

	/// <summary>
	/// ローカル状態
	/// </summary>
	private State state = State.None;

	/// <summary>
	/// サーバー識別子ディクショナリ
	/// </summary>
	private Dictionary<string, int> dict_server_id = new Dictionary<string, int>();

	/// <summary>
	/// サーバーの混み具合レベル
	/// </summary>
	private FeedbackLevel[] a_server_feedback_level = null;

	/// <summary>
	/// 現在接続中のサーバーのID
	/// </summary>
	private int current_server_id = 0;

	/// <summary>
	/// 成功時コールバック
	/// </summary>
	private Action finish_callback_success = null;

	/// <summary>
	/// エラー時コールバック
	/// </summary>
	private Action<ErrorCode> finish_callback_error = null;

	/// <summary>
	/// サーバー情報
	/// </summary>
	private GameServerStatePacket[] state_packets = null;

	#endregion

	#region 定義
	/// <summary>
	/// 状態
	/// </summary>
	public enum State {
		/// <summary>
		/// 無
		/// </summary>
		None,
		/// <summary>
		/// 待機中
		/// </summary>
		Idle,
		/// <summary>
		/// 準備中
		/// </summary>
		Init,
		/// <summary>
		/// 開始待ち中
		/// </summary>
		StartWait,
		/// <summary>
		/// 実行中
		/// </summary>
		Exec,
		/// <summary>
		/// MasterServerの接続が切断された時の状態
		/// </summary>
		MastorDisconnect
	}

	/// <summary>
	/// エラーコード
	/// </summary>
	public enum ErrorCode {
		/// <summary>
		/// サーバー一覧取得オペレーションが失敗
		/// </summary>
		GameServerListOperation,
		/// <summary>
		/// Masterサーバーとの接続が断たれた
		/// </summary>
		MasterConnectionDisconnect,
		/// <summary>
		/// ログアウトオペレーション異常
		/// </summary>
		Logout,
		/// <summary>
		/// ログインオペレーション異常
		/// </summary>
		Login,
		/// <summary>
		/// プレイヤー情報復元オペレーション異常
		/// </summary>
		RetainPlayer,
		/// <summary>
		/// サーバー情報が見つからない
		/// </summary>
		ServerNotFound,
	};

	/// <summary>
	/// サーバーの混み具合レベル
	/// </summary>
	public enum ServerState {
		/// <summary>
		/// ゆったり
		/// </summary>
		Comfortable,
		/// <summary>
		/// やや混雑
		/// </summary>
		Busy,
		/// <summary>
		/// まんいん
		/// </summary>
		Full,
		/// <summary>
		/// とまり中
		/// </summary>
		Stop,
	}

	#endregion

	#region プロパティ

	/// <summary>
	/// 現在の状態.
	/// </summary>
	public State currentState {
		get {
			return state;
		}
	}

	/// <summary>
	/// サーバー名称（サーバー識別子）ディクショナリ.
	/// </summary>
	public Dictionary<string, int> dictServerId {
		get {
			return dict_server_id;
		}
	}

	/// <summary>
	/// 現在接続中のサーバーID.
	/// </summary>
	public int currentServerId {
		get {
			return current_server_id;
		}
	}

	/// <summary>
	/// サーバー情報パケット配列.
	/// </summary>
	public GameServerStatePacket[] gameServerStatePacket {
		get { 
			return state_packets;
		}
	}

	/// <summary>
	/// 終了状態かどうか.
	/// </summary>
	public bool isFinalized {
		get {
			return state == State.Idle ? true : false;
		}
	}

	#endregion

	#region MonoBehaviourメソッド

	/// <summary>
	/// 初期化
	/// </summary>
	public void Start() {
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update() {
		// The state starts as None, which does nothing until SendServerState is called. Init
		// becomes StartWait on one Update, and the list request goes out on the next.
		switch( state ) {
			case State.None: {
				break;
			}
			case State.Idle: {
				// 動作なし
				break;
			}
			case State.Init: {
				state = State.StartWait;
				break;
			}
			case State.StartWait: {
				send_request_server_state();
				break;
			}
			case State.Exec: {
				break;
			}
			case State.MastorDisconnect: {
				// Masterサーバーの接続が切れた
				finish_error( ErrorCode.MasterConnectionDisconnect );
				break;
			}
		}
	}

	#endregion

	#region Prop

	#endregion

	#region メソッド
	/// <summary>
	/// サーバー状態リクエストを送る.
	/// </summary>
	private void send_request_server_state() {

		// Guards against sending twice. While a reconnect is pending, the state stays Exec until
		// on_reconnect_master_event sets Init.
		if( state == State.Exec ) {
			return;
		}

		state = State.Exec;

		// The list response is handled by on_reserve_server_state. A false return is taken to mean
		// the master connection is down.
		bool result = CommunicationBehaviour.Instance.MasterServerPeer.SendGameServerListOperation( on_reserve_server_state );

		if( !result ) {

			// Masterサーバーの接続が切れている場合、再接続し、再度サーバー一覧オペレーションを送信する
			MasterPeerListener masterPeer = CommunicationBehaviour.Instance.MasterServerPeer;
			// Subscribed before Connect so an establish event raised during Connect is not missed,
			// and removed again if Connect fails.
			masterPeer.OnConnectionEstablished += on_reconnect_master_event;

			if( !masterPeer.Connect() ) {
				// 再接続も出来なかった場合はエラー
				masterPeer.OnConnectionEstablished -= on_reconnect_master_event;
				finish_error( ErrorCode.GameServerListOperation );
				return;
			}
		}

		// Also reached on the reconnect path, so a disconnect during the retry wait is reported
		// too.
		CommunicationBehaviour.Instance.MasterServerPeer.OnConnectionDisconnect -= on_master_connection_disconnect;
		CommunicationBehaviour.Instance.MasterServerPeer.OnConnectionDisconnect += on_master_connection_disconnect;
	}

	/// <summary>
	/// Masterサーバーへの再接続イベント.
	/// </summary>
	/// <param name="_this">_this.</param>
	/// <param name="newStatusCode">New status code.</param>
	void on_reconnect_master_event( MasterPeerListener _this, StatusCode newStatusCode ) {
		MasterPeerListener masterPeer = CommunicationBehaviour.Instance.MasterServerPeer;
		masterPeer.OnConnectionEstablished -= on_reconnect_master_event;

		// Init restarts the normal Init → StartWait → send cycle, so the list request is sent
		// again over the new connection.
		state = State.Init;
	}

	/// <summary>
	/// Masterサーバーの接続が切れたイベント.
	/// </summary>
	/// <param name="_master_peer">Master peer.</param>
	/// <param name="_new_status_code">New status code.</param>
	void on_master_connection_disconnect( MasterPeerListener _master_peer, StatusCode _new_status_code ) {
		// Removed before the state changes so one disconnect is reported only once.
		CommunicationBehaviour.Instance.MasterServerPeer.OnConnectionDisconnect -= on_master_connection_disconnect;
		state = State.MastorDisconnect;
	}
		
	/// <summary>
	/// エラー終了.
	/// </summary>
	/// <param name='_error_code'>Error code.</param>
	private void finish_error( ErrorCode _error_code ) {
		// Idle is set before the callback so the error handler can call SendServerState again.
		state = State.Idle;
		if( finish_callback_error != null ) {
			finish_callback_error( _error_code );
		}
	}

	/// <summary>
	/// 正常終了.
	/// </summary>
	private void finish_success() {
		state = State.Idle;
		if( finish_callback_success != null ) {
			finish_callback_success();
		}

	}

	/// <summary>
	///  サーバー状態を送信.
	/// </summary>
	/// <param name="_finish_callback_success">Finish callback success.</param>
	/// <param name="_finish_callback_error">Finish callback error.</param>
	public void SendServerState( Action _finish_callback_success, Action<ErrorCode> _finish_callback_error ) {

		// While running, a new call is ignored and neither callback is called; the earlier
		// callbacks are kept. In Init or StartWait the callbacks are replaced, and the request is
		// still sent only once.
		if( state == State.Exec ) {
			// 実行中
			return;
		}

		// Actionの保存
		finish_callback_success = _finish_callback_success;
		finish_callback_error = _finish_callback_error;
		state = State.Init;
	}

	#endregion

}
