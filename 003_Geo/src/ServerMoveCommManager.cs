using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.Utils;
using Geo.Client.Comm;

/// <summary>
/// サーバー移動通信マネージャ
/// </summary>
public class ServerMoveCommManager : SingletonDeletableMonoBehaviour<ServerMoveCommManager> {

	#region メンバ変数

	/// <summary>
	/// Gameサーバーに接続する際のタイムアウト時間.
	/// </summary>
	private const float CONNECT_TIMEOUT_SECOND = 5.0f;

	/// <summary>
	/// ローカル状態
	/// </summary>
	private State state = State.Idle;

	/// <summary>
	/// 接続先サーバーID
	/// </summary>
	private int move_server_id = 0;

	/// <summary>
	/// 成功時コールバック
	/// </summary>
	private Action<int> finish_callback_success = null;

	/// <summary>
	/// エラー時コールバック
	/// </summary>
	private Action<ErrorCode> finish_callback_error = null;

	/// <summary>
	/// 再接続用のGAMEサーバのIP
	/// </summary>
	private string reconnect_address = string.Empty;

	#endregion

	#region 定義

	/// <summary>
	/// 状態
	/// </summary>
	public enum State {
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
		/// 実行中のため開始できない
		/// </summary>
		Execution,
		/// <summary>
		/// サーバー選択オペレーション異常
		/// </summary>
		SelectServerOperation,
		/// <summary>
		/// サーバーがいっぱい
		/// </summary>
		SelectServerFull,
		/// <summary>
		/// ログアウトオペレーション異常
		/// </summary>
		Logout,
		/// <summary>
		/// ログインオペレーション異常
		/// </summary>
		Login,
		/// <summary>
		/// GameServerへの接続タイムアウト
		/// </summary>
		ConnectTimeOut,
		/// <summary>
		/// プレイヤー情報復元オペレーション異常
		/// </summary>
		RetainPlayer,
	};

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
		// Each call moves the state machine one step. SendServerMove only sets Init, this Update
		// turns it into StartWait, and the next Update sends the request, so the request goes out
		// on the second Update after the call.
		switch( state ) {
			case State.Idle: {
				// 動作なし
				break;
			}
			case State.Init: {
				state = State.StartWait;
				break;
			}
			case State.StartWait: {
				// Exec is set before sending so that finish_error, which resets to Idle when the
				// send fails, is not overwritten afterwards.
				state = State.Exec;
				send_request_server_change( move_server_id );
				break;
			}
			case State.Exec: {
				break;
			}
			case State.MastorDisconnect: {
				// Masterサーバーの接続が切れた
				finish_error( ErrorCode.SelectServerOperation );
				break;
			}
			default: {
				break;
			}
		}
	}

	#endregion

	#region Prop

	public bool isFinalized {
		get {
			// True only in Idle; every other state, MastorDisconnect included, counts as still
			// running.
			return this.state == State.Idle ? true : false;
		}
	}

	#endregion

	#region メソッド

	/// <summary>
	/// サーバー移動リクエストを送信する.
	/// </summary>
	public void SendServerMove( int _server_id, Action<int> _finish_callback_success, Action<ErrorCode> _finish_callback_error ) {
		// Only Idle accepts a new move. While a move is running, the caller's error callback
		// receives Execution at once, and the stored callbacks and server ID stay unchanged.
		switch( state ) {
			case State.Idle: {
				// Actionの保存
				finish_callback_success = _finish_callback_success;
				finish_callback_error = _finish_callback_error;
				move_server_id = _server_id;
				state = State.Init;
				break;
			}
			case State.Init:
			case State.StartWait:
			case State.Exec: {
				// 実行中
				if( _finish_callback_error != null ) {
					_finish_callback_error( ErrorCode.Execution );
				}
				break;
			}
			default: {
				break;
			}
		}
	}

	/// <summary>
	/// 終了時
	/// </summary>
	public void Finish() {
	}

	/// <summary>
	/// サーバー切替リクエストの送信.
	/// </summary>
	/// <param name='_server_id'>Server identifier.</param>
	private void send_request_server_change( int _server_id ) {

		var communicationBehaviour = CommunicationBehaviour.Instance;

		var serverId = _server_id;

		// The response arrives through on_receive_server_change. A false return means nothing was
		// sent, so the error is reported straight away.
		bool result = communicationBehaviour.MasterServerPeer.SendSelectServerOperation( serverId, on_receive_server_change );

		if( !result ) {
			finish_error( ErrorCode.SelectServerOperation );
			return;
		}

		// Subscribed only after a successful send. Both the response handler and the disconnect
		// handler remove it, so it fires at most once per request.
		communicationBehaviour.MasterServerPeer.OnConnectionDisconnect += on_master_connection_disconnect;

		// ネットワークローディング開始
		UILoadingManager.Instance.Show();
	}
	/// <summary>
	/// Masterサーバーの接続が切れたイベント.
	/// </summary>
	/// <param name="_master_peer">Master peer.</param>
	/// <param name="_new_status_code">New status code.</param>
	void on_master_connection_disconnect( MasterPeerListener _master_peer, ExitGames.Client.Photon.StatusCode _new_status_code ) {
		var communicationBehaviour = CommunicationBehaviour.Instance;
		communicationBehaviour.MasterServerPeer.OnConnectionDisconnect -= on_master_connection_disconnect;
		state = State.MastorDisconnect;
	}
	/// <summary>
	/// サーバー切替リクエストのレスポンス.
	/// </summary>
	/// <param name='_res'>Res.</param>
	private void on_receive_server_change( SelectGameServerRes _res ) {

		var communicationBehaviour = CommunicationBehaviour.Instance;
		// Unsubscribed first so that a disconnect after the response cannot switch the state to
		// MastorDisconnect.
		communicationBehaviour.MasterServerPeer.OnConnectionDisconnect -= on_master_connection_disconnect;

		switch( _res.Result ) {

			case SelectGameServerRes.ResultCode.ERROR: {
				UILoadingManager.Instance.Hide();
				finish_error( ErrorCode.SelectServerOperation );
				break;
			}

			case SelectGameServerRes.ResultCode.FULL: {
				UILoadingManager.Instance.Hide();
				finish_error( ErrorCode.SelectServerFull );
				break;
			}

			case SelectGameServerRes.ResultCode.OK: {
				// サーバー切り替え処理
				NetworkManager.Instance.RequestGameServerLogout( callback_logout );
				// Kept for coroutine_reconnect_gameserver, which connects to this address once
				// logout has finished.
				reconnect_address = _res.Address;
				break;
			} // case

			default: {
				break;
			} // defalut

		} // switch

	}

	/// <summary>
	/// ログアウトコールバック.
	/// </summary>
	/// <param name='_is_success'>If set to <c>true</c> is success.</param>
	void callback_logout( bool _is_success ) {

		if( !_is_success ) {
			// ログアウトに失敗
			UILoadingManager.Instance.Hide();
			reconnect_address = string.Empty;
			finish_error( ErrorCode.Logout );
			return;
		}

		StartCoroutine( coroutine_reconnect_gameserver() );
	}

	/// <summary>
	/// 新サーバー再接続. 
	/// </summary>
	IEnumerator coroutine_reconnect_gameserver() {

		var communicationBehaviour = CommunicationBehaviour.Instance;

		// Waits for logout to bring the connection back to Disconnected before connecting to the
		// new server.
		while( communicationBehaviour.State != ConnectionState.Disconnected ) {
			yield return null;
		}

		NetworkManager.Instance.ChangeServerConnect( reconnect_address );

		float wait_time = 0.0f;

		// The timeout adds up Time.deltaTime each frame and fails after CONNECT_TIMEOUT_SECOND of
		// frame time.
		while( communicationBehaviour.State != ConnectionState.Connected ) {
			wait_time += Time.deltaTime;

			if( wait_time >= CONNECT_TIMEOUT_SECOND ) {
				finish_error( ErrorCode.ConnectTimeOut );
				yield break;
			}

			yield return null;
		}

		// プレイヤー情報復元オペレーション.
		var req = new RetainPlayerReq();
		req.PlayerId = GameManager.Instance.playerController.PlayerId;
		// recv_retain_player is called with the result, whether or not it is a success.
		ReqResTimeoutTask.Create( req, 6, recv_retain_player );
	}

	/// <summary>
	/// プレイヤー情報復元レスポンスレシーバ.
	/// </summary>
	/// <param name="_result">結果</param>
	/// <param name="_packet">受信した内容</param>
	void recv_retain_player( ReqResTimeoutResult _result, PacketBase _packet ) {

		if( _result != ReqResTimeoutResult.Success ) {
			UILoadingManager.Instance.Hide();
			// 結果に関わらず通信を終了
			finish_error( ErrorCode.RetainPlayer );
			return;
		}

		// Any result other than SUCCESS has already returned above, so the packet is treated as a
		// RetainPlayerRes.
		var res = ( RetainPlayerRes )_packet;

		// プレイヤー情報を保持
		GameManager.Instance.StoreRetainPlayerResData( res );

		UILoadingManager.Instance.Hide();

		// Idle is set before the callback so the callback can start another move.
		state = State.Idle;
		if( finish_callback_success != null ) {
			CommunicationBehaviour.Instance.SetCurrentGameServerID( move_server_id );
			finish_callback_success( move_server_id );
		}

	}

	/// <summary>
	/// エラー終了.
	/// </summary>
	/// <param name='_error_code'>Error code.</param>
	private void finish_error( ErrorCode _error_code ) {
		UILoadingManager.Instance.Hide();
		// Idle is set before the callback so the error handler can call SendServerMove again
		// without getting Execution.
		state = State.Idle;
		if( finish_callback_error != null ) {
			finish_callback_error( _error_code );
		}
	}

	#endregion
}
