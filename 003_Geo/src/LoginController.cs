/*
 * Runs the client's login and logout as a state machine that is polled each frame. Update must be
 * called repeatedly: it dispatches on the current State, and the Request methods start a flow that
 * later frames and network callbacks carry forward. A master-server login first connects the
 * master peer and asks it for a free game server. It then connects to the returned address, sends
 * a LoginReq, and waits for both the response and a world-entered connection state. Logouts send a
 * LogoutReq and wait for the connection to leave that state. Every flow shares one state field and
 * one elapsed timer, and results reach callers only through the public events.
 */
using System;
using Garnorex.UI;
using UnityEngine;
using Garnorex.Configuration;
using Garnorex.NetworkSystem;
using Garnorex.Photon.Packet;
using DG.Tweening;
using ExitGames.Client.Photon;
using Geo.Client.Comm;
using Geo.Common.ApplicationSetting;
using Geo.Common.GameParameter;
using Geo.Common.Message;
using Geo.Common.Packet;
using Geo.Common.ServerMaster;

public class LoginController
{
    /// <summary>
    /// Limit for the connect wait, summed from Time.deltaTime. start_login does not reset the
    /// count, so the login wait draws on the same budget. At 60 frames per second, 91 seconds is
    /// 5460 frames.
    /// </summary>
    const float TIMEOUT_SECONDS = 91f;

    public LoginController()
    {
        state = State.Disconnect;
    }
    /// <summary>
    /// FirstConnectionFailuerAtMasterServer lasts a single frame, because its handler sets
    /// Disconnect before it builds the error dialog.
    /// </summary>
    public enum State{
        Disconnect,
        WaitForConnect,
        WaitForLogin,
        LoggedIn,
        WaitForLogout,
        WaitForGameServerLogout,

        FirstConnectionFailuerAtMasterServer,
    }
    public State currentState{ get { return state;} }
    State state;
    /// <summary>
    /// Seconds spent in WaitForConnect and WaitForLogin. It is set to 0 whenever a connection is
    /// started and when the timeout fires.
    /// </summary>
    float elapsed_connection_wait_time;
    
    

    public event Action onLoginSucceeded;
    /// <summary>
    /// The bool is passed on unchanged from call_login_failed_event. Every call site passes true
    /// except the default branch of the login result switch.
    /// </summary>
    public event Action<bool> onLoginFailed;
    public event Action onMaintenance;
    public event Action onLoginTimeout;  //ログイン待機タイムアウト
    public event Action onLoginServerFull;  //ログインサーバーが満員
    
    public event Action onLogoutSucceeded;
    public event Action onLogoutFailed;
    public event Action onLogoutTimeout;
    public event Action onGameServerLogoutSucceeded;
    public event Action onGameServerLogoutFailed;
    public event Action onGameServerLogoutTimeout;
    public event Action onGameServerDisconnected;
    
    /// <summary>
    /// Enters the connect wait without starting a connection or resetting
    /// elapsed_connection_wait_time, so time already counted still counts toward TIMEOUT_SECONDS.
    /// </summary>
    public void ForcedChangeStateToWaitForConnect()
    {
        state = State.WaitForConnect;
    }
    
    /// <summary>
    /// Timeouts and the polled waits advance only through this method; network callbacks change the
    /// state between calls.
    /// </summary>
    public void Update()
    {
        switch (state) {
        case State.Disconnect:
            update_disconnect_state();
            break;
        case State.WaitForConnect:
            update_wait_for_connect_state();
            break;
        case State.WaitForLogin:
            update_wait_for_login_state();
            break;
        case State.LoggedIn:
            update_logged_in_state();
            break;
        case State.WaitForLogout:
            update_wait_for_logout_state();
            break;
        case State.WaitForGameServerLogout:
            update_wait_for_gameserver_logout_state();
            break;
        case State.FirstConnectionFailuerAtMasterServer:
            update_first_connection_failuer_at_master_server();
            break;
        default:
            string _error = "### Invalid LoginState";
            break;
        }
    }

    //サーバーと切断(ログアウトしない)
    /// <summary>
    /// サーバーと切断(ログアウトしない)
    /// </summary>
    public void ForceDisconnect()
    {
        // Only the state changes: the connection is left open and no event is raised.
        state = State.Disconnect;
    }

    /// <summary>
    /// ログイン with コールバック
    /// </summary>
    public void RequestLogin()
    {
        // Starts the master-server route. The outcome arrives later through onLoginSucceeded,
        // onLoginFailed, onLoginTimeout, onMaintenance, onLoginServerFull or the master-server
        // error dialog.
        start_master_connection();
    }
    /// <summary>
    /// ゲームサーバーログイン with コールバック
    /// </summary>
    public void RequestGameServerLogtin(string _address)
    {
        // Connects straight to the given address whatever the current state, then sends the login
        // once the connection is up.
        start_gameserver_change_connect(_address);
    }
    /// <summary>
    /// 再ログイン(ゲームサーバーで落ちた時再ログインを試みる)
    /// </summary>
    public void RequestReloginGamingServer()
    {
        // Reconnects without an address and then logs in. It is refused with onLoginFailed(true)
        // unless the state is Disconnect.
        start_connection();
    }

    //ログアウト in コールバック
    /// <summary>
    /// ログアウト in コールバック
    /// </summary>
    public void RequestLogout()
    {
        start_logout();
    }
    
    public void RequestGameServerLogout()
    {
        start_gameserver_logout();
    }
    
    
    //未接続ステート
    /// <summary>
    /// 未接続ステート
    /// </summary>
    private void update_disconnect_state(){}
    
    //サーバーとの接続開始待ち
    /// <summary>
    /// サーバーとの接続開始待ち
    /// </summary>
    private void update_wait_for_connect_state()
    {
        //ConnectionBehaviourの状態が到達状態になるまで待機
        if(wait_connection()) return;
        
        // Reached only in frames where wait_connection reports no change, so frames that send the
        // login or handle a drop add no time.
        elapsed_connection_wait_time += Time.deltaTime;
        // For example, at 0.016 seconds per frame the sum reaches 91 after about 5688 frames. The
        // timer is zeroed so the next attempt starts from nothing.
        if( elapsed_connection_wait_time >= TIMEOUT_SECONDS ){
            elapsed_connection_wait_time = 0f;
            state = State.Disconnect;
            call_login_timout_event();
        }
        
                
    }
    
    //ログイン応答待ち
    /// <summary>
    /// ログイン応答待ち
    /// </summary>
    private void update_wait_for_login_state()
    {
        // wait_login turns true once the connection reports WorldEntered. On Disconnected it drops
        // to Disconnect and raises onLoginFailed itself before returning false.
        if(wait_login())
        {
            state = State.LoggedIn;
            call_login_succeeded_event();
        }

        // Counting goes on from the connect phase, because start_login leaves the timer as it was.
        elapsed_connection_wait_time += Time.deltaTime;
        if( elapsed_connection_wait_time >= TIMEOUT_SECONDS ){
            elapsed_connection_wait_time = 0f;
            state = State.Disconnect;
            call_login_timout_event();
        }

    }

    //ログイン済み 
    /// <summary>
    /// ログイン済み 
    /// </summary>
    private void update_logged_in_state()
    {
        // While logged in, the only work each frame is watching for a dropped connection.
        monitoring_disconnect();
    }
    
    //ログアウト応答待ち
    /// <summary>
    /// ログアウト応答待ち
    /// </summary>
    private void update_wait_for_logout_state()
    {
        // wait_logout returns true once the connection has left WorldEntered, including when it is
        // Disconnected. The stop and the state change therefore follow the connection, not the
        // logout response.
        if( wait_logout() )
        {
            Singleton<CommunicationBehaviour>.Instance.StopConnection();
            state = State.Disconnect;
            return;
        }
    }
    
    //ログアウト応答待ち
    /// <summary>
    /// ログアウト応答待ち
    /// </summary>
    private void update_wait_for_gameserver_logout_state()
    {
        if( wait_gameserver_logout() )
        {
            // Calls StopConnectionMainPeerListener, where the normal logout path calls
            // StopConnection.
            Singleton<CommunicationBehaviour>.Instance.StopConnectionMainPeerListener();
            state = State.Disconnect;
            return;
        }
    }
    
    private void update_first_connection_failuer_at_master_server()
    {
        // The state is set first so the dialog is built only once; the next Update finds
        // Disconnect.
        state = State.Disconnect;
        string _message_title = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.TitleCommunicationError);
        string _message_body = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.MessageMasterServerError);
        var _parameter = new DialogBoxParameter(_message_title, _message_body);

        // Both buttons force the WebLogin scene and stop the connection; the second button also
        // opens ApplicationSettings.OFFICIAL_SITE_URL.
        var _button_return = new DialogBoxButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close), () => {
            SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(Scenes.WebLogin, SceneManager.ChangeType.Force);
            Singleton<CommunicationBehaviour>.Instance.StopConnection();
        }, true);
        _parameter.AddButtonParameter(_button_return);

        var _button_return2 = new DialogBoxButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.JumpOfficialSite), () => {
            SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(Scenes.WebLogin, SceneManager.ChangeType.Force);
            Singleton<CommunicationBehaviour>.Instance.StopConnection();
            Application.OpenURL(ApplicationSettings.OFFICIAL_SITE_URL);
        });
        _parameter.AddButtonParameter(_button_return2);
        SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox(_parameter);
    }

    /// <summary>
    /// Returns true when this frame's check moved the flow on, so the caller skips the timeout
    /// count for that frame.
    /// </summary>
    bool wait_connection()
    {
        // Checked before IsNotConnectedState, so a drop counts as a retryable login failure rather
        // than a timeout.
        if( Singleton<CommunicationBehaviour>.Instance.isDisconnected ){
            state = State.Disconnect;
            call_login_failed_event(true);
            return true;
        }
        
        // Once the connection has left the not-connected state, the login request is sent and
        // WaitForLogin takes over.
        if(!Singleton<CommunicationBehaviour>.Instance.IsNotConnectedState){
            //接続確立できたのでログインするよ
            start_login();
            return true;
        }
        
        return false;
    }

    void start_master_connection()
    {
        // Handlers are attached before Connect is called. Each handler detaches both, so they
        // apply only to this one master connection attempt.
        MasterPeerListener masterserver_peer = Singleton<CommunicationBehaviour>.Instance.MasterServerPeer;
        masterserver_peer.OnConnectionEstablished += on_master_connection_established;
        masterserver_peer.OnConnectionDisconnect += on_failuer_first_master_connection;

        // On a false return the handlers are removed here, and the failure state shows the
        // master-server error dialog on the next Update.
        if (!masterserver_peer.Connect())
        {
            masterserver_peer.OnConnectionEstablished -= on_master_connection_established;
            masterserver_peer.OnConnectionDisconnect -= on_failuer_first_master_connection;
            string _error_message = "MasterServer Connecting is Failed.";
            state = State.FirstConnectionFailuerAtMasterServer;
        }
    }

    void on_master_connection_established(MasterPeerListener masterPeer, StatusCode newStatusCode)
    {
        masterPeer.OnConnectionEstablished -= on_master_connection_established;
        masterPeer.OnConnectionDisconnect -= on_failuer_first_master_connection;

        // Asks the master peer for a free game server, and on_selected_free_game_server receives
        // the answer. A false return means the request was not sent.
        if (!masterPeer.SendSelectFreeServerOperation(on_selected_free_game_server))
        {
            string _error_message = "Send Error";
            state = State.FirstConnectionFailuerAtMasterServer;
        }
    }

    void on_failuer_first_master_connection(MasterPeerListener masterPeer, StatusCode newStatusCode)
    {
        string _error_message = "[LoginController] MasterServer connection failuer. (StatusCode : " + newStatusCode + ")";
        masterPeer.OnConnectionEstablished -= on_master_connection_established;
        masterPeer.OnConnectionDisconnect -= on_failuer_first_master_connection;
        state = State.FirstConnectionFailuerAtMasterServer;
    }

    void on_selected_free_game_server(Geo.Common.Packet.SelectFreeGameServerRes obj)
    {
        // ServerFull ends the flow with the server-full dialog. null is passed because that
        // handler never reads its argument.
        if (obj.Result == Geo.Common.Packet.SelectFreeGameServerRes.ResultCode.ServerFull)
        {
            error_handling_server_full(null);
            return;
        }

        // Any other result starts the game-server connection at obj.Address with the timer zeroed,
        // and WaitForConnect carries on from the next frame.
        state = State.WaitForConnect;
        elapsed_connection_wait_time = 0f;
        Singleton<CommunicationBehaviour>.Instance.StartConnection(obj.Address);
    }

    //回線開く、
    private void start_connection()
    {
        //ログイン状態
        if(state != State.Disconnect)
        {
            string _error = "## Can't start connection";
            // Any state other than Disconnect refuses the reconnect with a retryable failure.
            call_login_failed_event(true);
            return;
        }
        
        //回線開いてるなら飛ばす
        if(!Singleton<CommunicationBehaviour>.Instance.IsNotConnectedState){
            // An open connection skips straight to the login request.
            start_login();
            return;
        }
        
        //回線開く
        state = State.WaitForConnect;
        elapsed_connection_wait_time = 0f;
        // No address is passed here, unlike the free-server and redirect routes, which pass the
        // game-server address.
        Singleton<CommunicationBehaviour>.Instance.StartConnection();
        
    }
    
    private void start_gameserver_change_connect(string _address)
    {
        // Sets WaitForConnect unconditionally, so any wait or logged-in state in progress is
        // replaced.
        state = State.WaitForConnect;
        elapsed_connection_wait_time = 0f;
        Singleton<CommunicationBehaviour>.Instance.StartConnection(_address);
        
    }
    
    
    //ログインリクエスト
    private void start_login()
    {
        // The login request carries the AuthManager token and always reports PlatformType.Android.
        LoginReq _login_req = new LoginReq(SingletonMonoBehaviour<AuthManager>.Instance.GarnorexToken, PlatformType.Android);
        // on_receive_login runs when the response arrives or after WaitSeconds.login. In the
        // meantime Update polls wait_login and the shared timer.
        ReqResTimeoutTask.Create(_login_req, WaitSeconds.login, on_receive_login);
        state = State.WaitForLogin;    
    }

    /// <summary>
    /// Polls only the connection state; the login response itself is handled in on_receive_login.
    /// </summary>
    private bool wait_login()
    {
        if(Singleton<CommunicationBehaviour>.Instance.State == ConnectionState.WorldEntered){
            
            return true;
        }
        
        if(Singleton<CommunicationBehaviour>.Instance.State == ConnectionState.Disconnected){
            state = State.Disconnect;
            call_login_failed_event(true);
            return false;
        }
        
        return false;        
    }

    private void on_receive_login(ReqResTimeoutResult _result, PacketBase _packet_base)
    {
        //返ってきたパケットを解析
        bool _is_success_login = false;

        // A received packet always overwrites this value, and a missing packet returns before the
        // value is read.
        LoginRes.ResultType _result_type = LoginRes.ResultType.ClientActivateError;
        // The ReqResTimeoutResult argument is not consulted. A null cast result is treated as a
        // timed-out request and ends the attempt in Disconnect.
        LoginRes _response_packets = ReqResTimeoutTask.ResponsePacketCast<LoginRes>(_packet_base);
        if (_response_packets != null)
        {
            _is_success_login = _response_packets.Result == Geo.Common.GameParameter.RequestResult.Success;
            _result_type = _response_packets.ResultCode;
        }
        else
        {
            string _error_message = "[LoginController] Responce packet is NULL (Request timeout).";
            state = State.Disconnect;
            call_login_failed_event(true);
            return;
        }

        if (!_is_success_login)
        {
            switch (_result_type)
            {
                // Maintenance is shown as maintenance; unknown codes fail with no retry, while
                // the option and internal error codes allow a retry.
                case LoginRes.ResultType.RedirectSuspendingServer: error_handling_redirect(_response_packets); break;
                case LoginRes.ResultType.ServerFull: error_handling_server_full(_response_packets); break;
                case LoginRes.ResultType.Maintenance: call_maintenance_event(); break;
                case LoginRes.ResultType.ClientActivateError:
                case LoginRes.ResultType.FatalError:
                    call_login_failed_event(true);
                    string _error_message = "### LoginReq failed!! Result= " + _response_packets.Result.ToString() + ", ResultCode= " + _response_packets.ResultCode;
                    break;
                default:
                    call_login_failed_event(false);
                    break;
            }

            // The state drops to Disconnect only if the connection has already gone. Otherwise it
            // stays as it was, so Update keeps polling the connection and the shared timer.
            if(Singleton<CommunicationBehaviour>.Instance.State == ConnectionState.Disconnected){
                state = State.Disconnect;
            }
            return;
        }

        //////////////////////////////  ログイン成功ならば？  /////////////////////////////
        state = State.LoggedIn;

        // Reconciles the server's tutorial checkpoint with the one stored locally.
        set_tutorial_check_point(_response_packets.TutorialCheckPoint);
        Singleton<PlayerPrefsManager>.Instance.SaveUserId(_response_packets.UserId);

        // Listeners run only after the checkpoint and the user id have been stored.
        call_login_succeeded_event();
    }

    /// <summary>
    /// Keeps whichever checkpoint is further along on both sides, comparing enum values by number.
    /// For example, client 3 and server 5 saves 5 locally; client 5 and server 3 sends 5 to the
    /// server.
    /// </summary>
    private void set_tutorial_check_point(TutorialCheckPoint _server_check_point)
    {
        TutorialCheckPoint _client_check_point = Singleton<PlayerPrefsManager>.Instance.GetTutorialCheckPoint();

        bool _is_out_of_range = false;
        // A value not defined in the enum is treated as Finish and flagged, so the corrected value
        // gets written back.
        if(!Enum.IsDefined(typeof(TutorialCheckPoint),_client_check_point))
        {
            _client_check_point = TutorialCheckPoint.Finish;
            _is_out_of_range = true;
        }

        if(!Enum.IsDefined(typeof(TutorialCheckPoint),_server_check_point))
        {
            _server_check_point = TutorialCheckPoint.Finish;
            _is_out_of_range = true;
        }
        
        if(_client_check_point == _server_check_point)
        {
            // The sides agree only after a correction, so SendWithSavePrefs sends and stores
            // Finish. When both values were already valid and equal, nothing is sent.
            if(_is_out_of_range){
                Singleton<TutorialCheckPointComm>.Instance.SendWithSavePrefs(_client_check_point);
            }
            return;
        }
        
        if(_server_check_point < _client_check_point)
        {
            Singleton<TutorialCheckPointComm>.Instance.Send(_client_check_point);
        }
        else
        {
            Singleton<PlayerPrefsManager>.Instance.SaveTutorialCheckPoint(_server_check_point);
        }
    }


    //ログイン失敗時のエラー対策 リダイレクト

    private void error_handling_redirect(LoginRes _login_res)
    {
        string _text = "[LoginController] Try to redirect...";
        // Without a SuspendingServerId there is nothing to redirect to, so the login fails with
        // retry allowed.
        if( !_login_res.SuspendingServerId.HasValue ){
            call_login_failed_event(true);
            return;
        }
        
        // Asks the master peer for that server's address and reconnects when the reply comes; see
        // on_receive_redirect_address.
        send_request_redirect( _login_res.SuspendingServerId.Value );
        
    }
    
    /// <summary>
    /// Used both for a full free-server selection and for a ServerFull login result. _login_res is
    /// never read, so null is accepted.
    /// </summary>
    private void error_handling_server_full(LoginRes _login_res)
    {
        // Unlike the master-failure dialog, the scene change happens at once rather than on a
        // button press.
        SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(Scenes.WebLogin, SceneManager.ChangeType.Force);
        string _message_title = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.FilledServerErrorTitle);
        string _message_body = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.FilledServerErrorMessageOnTitle);
        var _parameter = new DialogBoxParameter(_message_title, _message_body);


        // The Close button's action is empty; the second button opens
        // ApplicationSettings.OFFICIAL_SITE_URL.
        DialogBoxButtonParameter _button_return = new DialogBoxButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close), () => { return; }, true);
        _parameter.AddButtonParameter(_button_return);

        var _button_return2 = new DialogBoxButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.JumpOfficialSite), () => { Application.OpenURL(ApplicationSettings.OFFICIAL_SITE_URL); });
        _parameter.AddButtonParameter(_button_return2);

        SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox(_parameter);

        if (onLoginServerFull != null)
        {
            onLoginServerFull();
        }

        // The connection stops after listeners have been told. The state is not changed here.
        Singleton<CommunicationBehaviour>.Instance.StopConnection();
    }

    private void send_request_redirect(int _server_id)
    {
        // The master peer resolves the server id, and on_receive_redirect_address receives the
        // reply. A false return means nothing was sent, and the login fails with retry allowed.
        bool _result = Singleton<CommunicationBehaviour>.Instance.MasterServerPeer.SendSelectServerOperation(_server_id, on_receive_redirect_address);
        if (!_result)
        {
            string _error = "[ServerMoveCommManager] Faild to send request, for redirect. (ServerId : " + _server_id + ")";
            call_login_failed_event(true);
        }
    }

    private void on_receive_redirect_address(Geo.Common.Packet.SelectGameServerRes _res)
    {
        // Mirrors the free-server route: WaitForConnect with a zeroed timer, and the login is sent
        // again once the new connection is up.
        state = State.WaitForConnect;
        elapsed_connection_wait_time = 0f;
        Singleton<CommunicationBehaviour>.Instance.StartConnection(_res.Address);
    }

    //ログアウト開始 
    private void start_logout()
    {
        //ログアウト可能な状態じゃない！
        if(state != State.LoggedIn){
            //ログイン状態にないのでログアウト不可
            call_logout_failed_event();
            return;
        }
        
        //既に接続状態にないのなら、ログアウトする必要がない
        if(Singleton<CommunicationBehaviour>.Instance.State != ConnectionState.WorldEntered){
            // Reported as success without sending a request, and the state stays LoggedIn.
            call_logout_succeeded_event();
            return;
        }
                
        // The state changes before the request so that Update polls wait_logout from the next
        // frame.
        state = State.WaitForLogout;
        
        ReqResTimeoutTask.Create(new LogoutReq(), WaitSeconds.logout, on_receive_logout);
                
    }
    

    /// <summary>
    /// true ends the wait, and the caller then stops the connection and drops to Disconnect. It
    /// stays false only while the connection is still WorldEntered.
    /// </summary>
    private bool wait_logout()
    {
        //切断された
        if(Singleton<CommunicationBehaviour>.Instance.State == ConnectionState.Disconnected){
            //切断を検知したらログアウトと同等扱いでよし
            //もはやログアウトのやり直し意味がないので切断を伝える
            call_logout_failed_event();
            return true;
        }

        //接続状態になってない
        if(Singleton<CommunicationBehaviour>.Instance.State != ConnectionState.WorldEntered){
            //どういう状態でも接続待ち状態なら待機を貫く
            return true;
        }
        
        return false;        
    }

    private void on_receive_logout(ReqResTimeoutResult _result, PacketBase _packet)
    {
        // The response only raises the event. The state stays WaitForLogout until wait_logout sees
        // the connection leave WorldEntered.
        if(_result == ReqResTimeoutResult.Success){
            call_logout_succeeded_event();
            return;    
        }
        
        //ログアウトのレスポンスを受け取らずに回線を切る、クリーンログアウトでない。
        Singleton<CommunicationBehaviour>.Instance.StopConnection();
        call_logout_failed_event();        
    }

    //ゲームサーバーログアウト開始 
    private void start_gameserver_logout()
    {
        //ログアウト可能な状態じゃない！
        if(state != State.LoggedIn){
            //ログイン状態にないのでログアウト不可
			call_gameserver_logout_failed_event();
			return;
        }
        
        //既に接続状態にないのなら、ログアウトする必要がない
        if(Singleton<CommunicationBehaviour>.Instance.State != ConnectionState.WorldEntered){
            // As in start_logout, success without a request leaves the state at LoggedIn.
            call_gameserver_logout_succeeded_event();
            return;
        }
                
        state = State.WaitForGameServerLogout;
        
        //ログアウトリクエスト
        ReqResTimeoutTask.Create(new LogoutReq(), WaitSeconds.logout, on_receive_gameserver_logout);
                
    }
    

    /// <summary>
    /// Same rule as wait_logout, but its caller stops only the main peer listener.
    /// </summary>
    private bool wait_gameserver_logout()
    {
        //切断された
        if(Singleton<CommunicationBehaviour>.Instance.State == ConnectionState.Disconnected){
            //切断を検知したらログアウトと同等扱いでよし
            //もはやログアウトのやり直し意味がないので切断を伝える
            call_gameserver_logout_failed_event();
            return true;
        }

        //接続状態になってない
        if(Singleton<CommunicationBehaviour>.Instance.State != ConnectionState.WorldEntered){
            //どういう状態でも接続待ち状態なら待機を貫く
            return true;
        }
        
        
        
        return false;        
    }

    private void on_receive_gameserver_logout(ReqResTimeoutResult _result, PacketBase _packet)
    {
        if(_result == ReqResTimeoutResult.Success){
            call_gameserver_logout_succeeded_event();
            return;    
        }
        
        
        // Unlike on_receive_logout, a failed game-server logout does not stop the connection here.
        call_gameserver_logout_failed_event();        
    }

    
    /// <summary>
    /// Called each frame while LoggedIn. A Disconnected connection moves the state to Disconnect
    /// and raises onGameServerDisconnected once, since the new state ends these calls.
    /// </summary>
    private void monitoring_disconnect()
    {
        if(Singleton<CommunicationBehaviour>.Instance.State != ConnectionState.Disconnected)
        {
            return;
        }
        
        state = State.Disconnect;
        call_gameserver_disconnected_event();
        
    }

    /// <summary>
    /// Each call_ helper checks for null because an event with no subscribers is null. The handlers
    /// run synchronously inside the calling method.
    /// </summary>
    private void call_login_succeeded_event()
    {
        if(onLoginSucceeded != null){
            onLoginSucceeded();
        }
    }
    private void call_login_failed_event(bool _is_enable_retry)
    {
        if(onLoginFailed != null){
            onLoginFailed(_is_enable_retry);
        }
    }
    
    private void call_maintenance_event()
    {
        if(onMaintenance != null){
            onMaintenance();
        }
    }
    
    private void call_login_timout_event()
    {
        if(onLoginTimeout != null){
            onLoginTimeout();
        }
    }
    
    private void call_logout_succeeded_event()
    {
        if(onLogoutSucceeded != null){
            onLogoutSucceeded();
        }
    }
    private void call_logout_failed_event()
    {
        if(onLogoutFailed != null){
            onLogoutFailed();
        }
    }
    
    private void call_logout_timout_event()
    {
        if(onLogoutTimeout != null){
            onLogoutTimeout();
        }
    }
    
    private void call_gameserver_logout_succeeded_event()
    {
        if(onGameServerLogoutSucceeded != null){
            onGameServerLogoutSucceeded();
        }
    }
    private void call_gameserver_logout_failed_event()
    {
        if(onGameServerLogoutFailed != null){
            onGameServerLogoutFailed();
        }
    }
    
    private void call_gameserver_logout_timout_event()
    {
        if(onGameServerLogoutTimeout != null){
            onGameServerLogoutTimeout();
        }
    }
    
    private void call_gameserver_disconnected_event()
    {
        if(onGameServerDisconnected != null){
            onGameServerDisconnected();
        }
    }
    
    
}
