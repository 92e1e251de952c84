/*
 * Sends a request packet and tracks its matching response with a time limit, retry prompts and
 * error dialogs. Create builds a TimeoutTaskParameter and hands the task to
 * NetworkManager.RequestTask. Each Update then moves the task through Begin (register the response
 * delegate and send once the connection allows), Execute (count time, or force a timeout when the
 * connection state no longer matches), then RetryTask and WaitDialogSelect (show a retry or
 * give-up dialog), until Finish. The caller's callback receives Success, InvalidPacketCode, Error
 * or Timeout, and the response delegate is unregistered before any retry and on finishing.
 */
using System;
using Real = System.Single;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.GameParameter;
using Geo.Client.Comm;
using Garnorex.Photon;
using Garnorex.Photon.Packet;

/// <summary>
/// リクエスト(送信)とレスポンス(受信)の間にタイムアウトを
/// 複数の引数を持てるデリゲートに束ねた物
/// </summary>
public class TimeoutTaskParameter
{
	/// <summary>
	/// Receives each outcome; Timeout calls pass a null packet.
	/// </summary>
	public readonly ReqResTimeoutCallback handler;

	/// <summary>
	/// リクエストの番号に対応したレスポンスの番号
	/// Response側を登録して待つ
	/// </summary>
	public readonly byte response_code;

	public readonly PacketBase request_packet;

	/// <summary>
	/// Set to true by the only constructor, so the retry limit alone decides when the give-up
	/// dialog appears.
	/// </summary>
	public readonly bool is_retryable;

	/// <summary>
	/// タイムアウトまでの秒数
	/// </summary>
	public readonly Real timeout_seconds;

	public TimeoutTaskParameter( PacketBase _request_packet, byte _response_code, ReqResTimeoutCallback _handler, Real _timeout_seconds = ReqResTimeoutTask.TIME_OUT_SECONDS )
	{
		request_packet	= _request_packet;
		response_code	= _response_code;
		handler			= _handler;
		is_retryable	= true;
		timeout_seconds	= _timeout_seconds;
	}

	/// <summary>
	/// Requires a request packet and a handler; the response code and timeout are not checked.
	/// </summary>
	public bool isValid
	{
		get
		{
			if( request_packet == null )	return false;
			if( handler == null )			return false;

			return true;
		}

	}
} // class TimeoutTaskParameter

/// <summary>
/// レスポンス受信不可の時があるリクエストを送り、
/// ハンドリングするためのタスク
/// </summary>
public class ReqResTimeoutTask
{
	private enum TaskState
	{
		None,

		// 開始
		Begin,
		// 実行中
		Execute,
		// リトライ
		RetryTask,
		// ダイアログ処理待ち
		WaitDialogSelect,

		// 完了
		Finish,
	} // enum TaskState

	/// <summary>
	/// [秒]
	/// タイムアウトになるまでの秒数
	/// </summary>
	public const Real TIME_OUT_SECONDS = 91.0f;

	/// <summary>
	/// Compared after incrementing, so with 3 the retry dialog appears for retries 1 to 3, and
	/// retry 4 gets the give-up dialog.
	/// </summary>
	const int MAX_RETRY_COUNT = 3;

	// タイムアウトのパラメータ
	private TimeoutTaskParameter task_parameter;
	// 経過時間[秒]
	private Real elapsed_time_sec;
	// 通信エラー受信時のパケットデータ
	private PacketBase error_response_packet;
	// 通信が帰ってくるまでにかなり時間がかかるか
	private bool is_no_timeout;
	// タスクの状態
	private TaskState task_state;
	// リトライ回数
	private int retry_count;


	/// <summary>
	/// A new task starts in Begin, so the first Update tries to send.
	/// </summary>
	public ReqResTimeoutTask()
	{
		this.set_state( TaskState.Begin );
	}

	public bool isFinishedTask
	{
		get { return this.task_state == TaskState.Finish; }
	}

	/// <summary>
	/// Login responses are awaited while the connection is only Connected, and every other code
	/// after WorldEntered. The same state is used both to register and to unregister the delegate.
	/// </summary>
	private static Geo.Client.Comm.ConnectionState response_connection_state( byte _response_code )
	{
		switch( ( PacketCode.ResponseCode )_response_code )
		{
		case PacketCode.ResponseCode.Login:
			return Geo.Client.Comm.ConnectionState.Connected;

		default:
			return Geo.Client.Comm.ConnectionState.WorldEntered;
		}
	}

	/// <summary>
	/// リラログの状態が必要ないものは人数制限情報が該当
	/// 何があるかはプロトコルリストを確認
	/// 勝手に行かないように情報が必要でも必要ないと指定する
	/// </summary>
	private static bool need_check_relogin( byte _response_code )
	{
		switch( ( PacketCode.ResponseCode )_response_code )
		{
		case PacketCode.ResponseCode.Login:
		case PacketCode.ResponseCode.LoginCheck:
		case PacketCode.ResponseCode.RetainPlayer:
		case PacketCode.ResponseCode.LoggingServerChange:
			// These four codes stay usable during a relogin; any other request is held back while
			// NetworkManager reports the relogin state.
			return false;
		default:
			break;
		}

		return true;
	}

	private static bool is_disconnect_timeout( byte _response_code )
	{
		switch( ( PacketCode.ResponseCode )_response_code )
		{
		// LoggingServerChange is the only code for which a timeout after the connection state
		// changes reports Timeout at once instead of offering a retry.
		case PacketCode.ResponseCode.LoggingServerChange:
			// 切断でタイムアウトするときはあるか
			return true;
		}

		return false;
	}

	public bool canExexuteTask
	{
		get
		{
			// Both checks must pass: the communication state must equal the one the response code
			// needs, and for codes outside the relogin exemptions no relogin may be in progress.
			Geo.Client.Comm.ConnectionState connection_state = ReqResTimeoutTask.response_connection_state( this.task_parameter.response_code );
			if( Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.State != connection_state )
			{
				return false;
			}

			if( ReqResTimeoutTask.need_check_relogin( this.task_parameter.response_code ) )
			{
				if( SingletonMonoBehaviour<NetworkManager>.Instance.isReloginState )
				{
					return false;
				}
			}

			// OK
			return true;
		}
	}

	public void Update()
	{
		switch( task_state )
		{
		case TaskState.None:			break;
		case TaskState.Begin:			this.update_begin();			break;
		case TaskState.Execute:			this.update_execute();			break;
		case TaskState.RetryTask:		this.update_retry();			break;
		// Does nothing here; a dialog button moves the task on.
		case TaskState.WaitDialogSelect:break;
		default:						break;
		}
	}

	private void update_begin()
	{
		// Sending is attempted every frame until the connection allows it; the timer restarts at
		// zero only once the request has gone out.
		if( this.execute_task() )
		{
			this.elapsed_time_sec = 0.0f;

			this.set_state( TaskState.Execute );
		}
	}

	private void update_execute()
	{
		// * エラーパケットを受け取った時は時間制限を無効化して
		// * エラーハンドリングして終了させる
		if( this.error_response_packet != null )
		{
			// Once an error dialog is shown the timer stops, and the task ends through
			// on_error_dialog_finish instead of a retry.
			return;
		}

		// 正規の通信待ち状態か
		// それ以外の状態だったらタイムアウトとする
		if( this.canExexuteTask )
		{
			// Time advances only while the connection is in the expected state; otherwise elapsed
			// time jumps to the limit, so the retry path starts this same frame.
			this.elapsed_time_sec += UnityEngine.Time.deltaTime;
		}
		else
		{
			// タイムアウトにする
			this.elapsed_time_sec = this.task_parameter.timeout_seconds;
		}

		// Set by an over-capacity login response, it keeps the task waiting past the limit.
		if( this.is_no_timeout )
		{
			return;
		}

		// With the default of 91 seconds, a response still missing after 91 seconds of connected
		// time triggers the retry path.
		if( this.elapsed_time_sec < this.task_parameter.timeout_seconds )
		{
			return;
		}

		// 次のステップへ
		this.start_retry_task();
	}

	private void update_retry()
	{
		// リトライステートから切り替わるタイミング
		if( !canExexuteTask )
		{
			// The retry dialog is held back until the connection state allows sending again.
			return;
		}

		// Never reset, so this counts every retry over the task's life, including retries
		// requested by the server through exec_error_dispatch.
		++this.retry_count;
		if( !this.task_parameter.is_retryable ||
			this.retry_count > MAX_RETRY_COUNT )
		{
			this.create_retry_error_window();
		}
		else
		{
			this.create_retry_window();
		}

		this.set_state( TaskState.WaitDialogSelect );
	}

	private void set_state( TaskState _next_state )
	{
		this.task_state = _next_state;
	}

	/// <summary>
	/// リトライの通信を成功を待たずに表示する。
	/// アプリケーションが落ちて再登録を行うため、リトライの操作しない方が良さそうに見えるため。
	/// </summary>
	private void start_retry_task()
	{
		// * パケットがなくて切断になる際、休憩処理が止まって死亡される挙動がバグになる
		// * 通信が切られたタイミングで異常処理に流しレスポンスをハンドリングさせず終わらせる
		if( !this.canExexuteTask &&
			 is_disconnect_timeout( this.task_parameter.response_code ) )
		{
			// * メモリからの削除が来るのはRemove
			// * 実行終了したためFinishにしてはいけない
			this.task_parameter.handler( ReqResTimeoutResult.Timeout, null );
			this.destruct_func();
			return;
		}

		// The delegate is removed before waiting, so a late reply to the old send is not
		// delivered; Begin registers it again on a retry.
		this.destruct_response_delegate();
		this.set_state( TaskState.RetryTask );
	}

	/// <summary>Taskの実行。
	/// タスク登録前にレスポンスの受信ハンドラ(デリゲート)を
	/// 登録した後パケットを要求送信する
	/// </summary>
	private bool execute_task()
	{
		if( !this.canExexuteTask )
		{
			return false;
		}

		// * シーンの遷移の事もあるためシーンでもStaticなオブジェクト
		// * CommunicationBehaviourで受信待ちする
		Singleton<CommunicationBehaviour>.Instance.RegisterResponseDelegate(
			ReqResTimeoutTask.response_connection_state( this.task_parameter.response_code ),
			( PacketCode.ResponseCode )this.task_parameter.response_code,
			this.recv_response );

		// 送信
		Singleton<CommunicationBehaviour>.Instance.Send( this.task_parameter.request_packet, 0 );

		// The delegate is registered before Send, so a fast reply cannot arrive when no handler is
		// registered.
		return true;
	}



	/// <summary>
	/// リクエスト送信時に呼び出しタスクの作成を行う
	/// </summary>
	public static bool Create(
		PacketBase _req_packet,
		byte _response_code,
		ReqResTimeoutCallback _callback )
	{
		// A null request or callback returns false and queues no task.
		if( _req_packet == null )	return false;
		if( _callback == null )		return false;


		// ここで、以下のタイムアウトタスクを作成
		ReqResTimeoutTask task = new ReqResTimeoutTask();

		// Assigned after construction, which the constructor allows because it does not read
		// task_parameter; uses the 91-second default.
		task.task_parameter = new TimeoutTaskParameter( _req_packet, _response_code, _callback );

		SingletonMonoBehaviour<NetworkManager>.Instance.RequestTask( task );

		return true;
	}



	/// <summary>
	/// レスポンスコードを数値で指定する形
	/// </summary>
	public static bool Create( PacketBase _req_packet, int _response_code, ReqResTimeoutCallback _callback )
	{
		// Narrows to byte, so an int above 255 keeps only its low 8 bits; for example, 300 becomes
		// 44.
		return Create( _req_packet, ( byte )_response_code, _callback );
	}

	/// <summary>
	/// レスポンスコード( リクエストコード、イベントコードと同じ値 )で指定する形
	/// </summary>
	public static bool Create( PacketBase _req_packet, PacketCode.ResponseCode _response_code, ReqResTimeoutCallback _callback )
	{
		return Create( _req_packet, ( byte )_response_code, _callback );
	}

	public static bool Create( PacketBase _req_packet, PacketCode.RequestCode _response_code, ReqResTimeoutCallback _callback )
	{
		return Create( _req_packet, ( byte )_response_code, _callback );
	}

	public static bool Create( PacketBase _req_packet, PacketCode.EventCode _response_code, ReqResTimeoutCallback _callback )
	{
		return Create( _req_packet, ( byte )_response_code, _callback );
	}

	/// <summary>
	/// 待ち時間を指定する形( レスポンスはリクエストと同じコードで待つ )
	/// </summary>
	public static bool Create( PacketBase _req_packet, Real _wait_seconds, ReqResTimeoutCallback _callback )
	{
		if( _req_packet == null )	return false;
		if( _callback == null )		return false;

		ReqResTimeoutTask task = new ReqResTimeoutTask();
		// The response is awaited under the request's own Code, with the caller's wait in place of
		// the default.
		task.task_parameter = new TimeoutTaskParameter( _req_packet, _req_packet.Code, _callback, _wait_seconds );
		SingletonMonoBehaviour<NetworkManager>.Instance.RequestTask( task );

		return true;
	}

	/// <summary>
	/// 受け取ったパケットを指定のレスポンスにする( 型が違えば null )
	/// </summary>
	public static T ResponsePacketCast<T>( PacketBase _packet ) where T : PacketBase
	{
		// Returns null for a null packet or a packet of another type.
		return _packet as T;
	}

	/// <summary>
	/// レスポンスを受信したときにコールバックされる
	/// </summary>
	private void recv_response( Garnorex.Photon.Packet.PacketBase _packet )
	{
		// コードが違ったらRemove
		if( _packet.Code != this.task_parameter.response_code )
		{
			// * 登録の時にコードを登録するようにしたため
			// * 来た時点でイレギュラーの送信が挙動の妨げになる
			this.task_parameter.handler( ReqResTimeoutResult.InvalidPacketCode, _packet );
			// A packet with another code ends the task with InvalidPacketCode and passes that
			// packet to the handler.
			this.destruct_func();
			return;
		}

		// * エラーダイアログが出たら終了にする
		if( this.check_for_extending_timeout( _packet ) )
		{
			// Recomputed on every response, so a later response clears the flag again.
			this.is_no_timeout = true;
		}
		else
		{
			this.is_no_timeout = false;
		}

		// IErrorDispatchの呼び出し
		bool is_success_dispatch = this.exec_error_dispatch( _packet );
		// When dispatch returns false the task is either retrying or showing an error dialog, so
		// the handler is not called here.
		if( is_success_dispatch )
		{
			this.task_parameter.handler( ReqResTimeoutResult.Success, _packet );
			// Removeに移行
			this.destruct_func();
		}
	}

	/// <summary>
	/// ダイアログが終了したら呼び出される
	/// </summary>
	private void on_error_dialog_finish()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SoundId.SE_SYSTEM_MENU_ENTER );
		// * エラー時のパケットを渡す
		// * サーバー側でゲームを終了させられる場合
		// * エラー時にパケットが渡されてくるのでそれを元にエラーで使用するパラメータを取る
		this.task_parameter.handler( ReqResTimeoutResult.Error, this.error_response_packet );

		// The task stays in Execute until the forced logout scene change completes, and only then
		// becomes Finish.
		SingletonMonoBehaviour<SceneManager>.Instance.LogoutSceneChange(
			SceneManager.ChangeType.Force,
			() => { this.set_state( TaskState.Finish ); } );
	}

	/// <summary>
	/// Used for the normal endings: removes the delegate, then sets Finish.
	/// </summary>
	private void destruct_func()
	{
		this.destruct_response_delegate();
		this.set_state( TaskState.Finish );
	}

	private void destruct_response_delegate()
	{
		// コールバック処理の破棄
		Singleton<CommunicationBehaviour>.Instance.UnRegistResponseDelegate(
			ReqResTimeoutTask.response_connection_state( this.task_parameter.response_code ),
			( PacketCode.ResponseCode )this.task_parameter.response_code,
			this.recv_response );
	}

	/// <summary>
	/// IErrorDispatchを持っていたらエラーダイアログを表示する
	/// 持っていない場合は何もしない
	/// </summary>
	private bool exec_error_dispatch( Garnorex.Photon.Packet.PacketBase _packet_base )
	{
		// パケットがエラー表示対象か
		Geo.Common.Packet.IErrorDispatch error_dispatch_packet = _packet_base as Geo.Common.Packet.IErrorDispatch;
		if( error_dispatch_packet == null )
		{
			// Packets without IErrorDispatch count as success.
			return true;
		}

		// リトライ設定対象ならタスクをリトライ扱いにする
		if( RequestResultErrorCode.EnableRetry( error_dispatch_packet.Result ) )
		{
			// A result that the server marks as retryable goes through the same retry dialogs as a
			// timeout.
			this.start_retry_task();
			return false;
		}

		if( !RequestResultErrorCode.hasErrorCode( error_dispatch_packet.Result ) )
		{
			// 共通のエラー表示を出さない場合
			return true;
		}

		// 認証の場合は共通のエラーダイアログを出さない
		if( !is_need_error_dialog( _packet_base ) )
		{
			// A LoginRes is passed to the handler as Success even when it carries an error result,
			// leaving the caller to inspect it.
			return true;
		}

		this.create_error_code_window(
			error_dispatch_packet.Result,
			this.on_error_dialog_finish );
		// Stored so on_error_dialog_finish can pass the error packet to the handler; while it is
		// set, update_execute skips the timer.
		this.error_response_packet = _packet_base;

		// * ここでデリゲートを破棄させて、
		// * 再ログインボタンを押したとき、受信ハンドリングで
		// * 状態をFinishにしないようにする
		this.destruct_response_delegate();

		// Serverへの通信もエラーによって遮断された状態にする
		return false;
	}

	/// <summary>
	/// 指定のエラーコードでエラーウインドウを生成する
	/// </summary>
	private void create_error_code_window(
		RequestResult _result,
		System.Action _finish_action)
	{
		// The dialog text includes the result enum name, for example "Response Error
		// NotPermission".
		ErrorInfo error_info = new ErrorInfo( ErrorCode.ServerUnknown, "Response Error " + _result.ToString() );

		DialogBoxButtonParameter button_param =
		new DialogBoxButtonParameter(
			Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Confirm ),
			_finish_action,
			true );

		SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox( error_info, button_param, null );
	}

	private bool is_need_error_dialog( PacketBase _packet )
	{
		// 認証
		LoginRes login_packet = _packet as Geo.Common.Packet.LoginRes;
		if( login_packet != null )
		{
			return false;
		}

		// 認証以外の通信エラー
		return true;
	}

	private bool check_for_extending_timeout( PacketBase _packet )
	{
		// ログインのパケットの時のみ、二択のエラーダイアログ表示するのでその場合のみ引っかかるようにする
		LoginRes login_packet = _packet as LoginRes;
		if( login_packet == null )
		{
			return false;
		}

		// 人数制限の場合がタイムアウトを長くするエラー
		if( login_packet.Result == RequestResult.OverAccessLoginServerCount )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// ダイアログを表示する
	/// リトライ確認ダイアログ
	/// </summary>
	private void create_retry_window()
	{
		string title = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.RetryTitle );
		string text  = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.RetryMessage );

		DialogBoxParameter param =
		new DialogBoxParameter(
			title,
			text );

		// DialogBoxParameterにボタン追加
		string positive_text = Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.ReRequest );
		DialogBoxButtonParameter positive =
		new DialogBoxButtonParameter(
			positive_text,
			delegate()
			{
				// Re-request returns to Begin, which registers the delegate again and resends the
				// same request packet.
				this.set_state( TaskState.Begin );
				this.play_se_enter();
			},
			false );
		param.AddButtonParameter( positive );

		string negative_text = Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.GoToTitle );
		// The variable is reused for the second button, which gives up and returns to the title.
		positive =
		new DialogBoxButtonParameter(
			negative_text,
			delegate()
			{
                this.go_to_title();
				this.play_se_enter();
			},
			true );
		param.AddButtonParameter( positive );


		SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox( param );
	}

	/// <summary>
	/// ダイアログを表示する
	/// リトライもできないエラー
	/// </summary>
	private void create_retry_error_window()
	{
		string title = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.RetryTitle );
		string text  = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.RetryErrorMessage );

		DialogBoxParameter param =
		new DialogBoxParameter(
			title,
			text );

		// DialogBoxParameterにボタン追加
		string positive_text = Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Close );
		DialogBoxButtonParameter positive =
		new DialogBoxButtonParameter(
			positive_text,
			delegate()
			{
                this.go_to_title();
				this.play_se_enter();
			},
			true );
		param.AddButtonParameter( positive );

		SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox( param );
	}

	private void go_to_title()
	{
        // リトライの途中でタイトルに戻る場合はタイムアウトをコールしてから
        this.task_parameter.handler( ReqResTimeoutResult.Timeout, null );

		// シーン遷移後にレスポンスが書き込まれないように
		// リトライタスクを取りやめてFinishにする
		SingletonMonoBehaviour<SceneManager>.Instance.LogoutSceneChange(
			SceneManager.ChangeType.Force,
			() =>
		{
			// The handler receives Timeout right away, but Finish is set only after the forced
			// logout scene change completes.
			this.destruct_func();
		} );
	}

	private void play_se_enter()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SoundId.SE_SYSTEM_MENU_ENTER );
	}
} // class ReqResTimeoutTask
