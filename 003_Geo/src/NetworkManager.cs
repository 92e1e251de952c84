/*
 * Keeps one persistent object that coordinates server login, logout, reconnection and request
 * timeouts. Awake builds a login controller and a reconnection controller and wires the login
 * outcome events to handlers, most of which forward into the reconnection controller. Update ticks
 * both controllers and a timeout task queue every frame. Logout, game server logout and field exit
 * each store one caller callback, which is invoked with true or false when the answer arrives and
 * then cleared. A game server disconnect starts reconnection, and a successful reconnection raises
 * onSucceededReLogin only when the world is entered.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using Geo;
using Garnorex.Device;
using Garnorex.Network;
using Geo.Client.Comm;


[Inspectable]
public class NetworkManager : SingletonMonoBehaviour<NetworkManager>
{
    /// <summary>
    /// Raised only from on_finish_relogin, and only if the communication state is WorldEntered at
    /// that moment.
    /// </summary>
    public event Action onSucceededReLogin;
    
    //接続中かつ、ブリーフィングシーン（ゲームに入った状態）か
    public bool isLoginAndWorldEntered{get{
        // True only for WorldEntered; any other state, including connected but not yet in the
        // world, gives false.
        return  (Geo.Client.Comm.ConnectionState.WorldEntered == Geo.Client.Comm.CommunicationBehaviour.Instance.State );
    }}

    
    //再接続しているか
    public bool isReloginState{get{
        // Reads the controller created in Awake, so it needs Awake to have run first.
        return relogin_controller.isActive;
    }}


    /// <summary>
    /// Both controllers are created once in Awake and ticked by Update; the handlers below route
    /// outcomes from this one into the reconnection controller.
    /// </summary>
    LoginController login_controller = null;
    ReLoginController relogin_controller = null;

    /// <summary>
    /// Holds the tasks added through RequestTask; Update advances it and InitializeOnTitle empties
    /// it.
    /// </summary>
    private TimeoutTaskManager timeout_task_manager = null;


    void Awake(){
        SetParent ("SysManager");
        
        //ログイン周りの処理
        login_controller = new LoginController();
        // Each login outcome takes a different path: success and failure report to the
        // reconnection controller, timeout asks it to retry, and a full server makes it finish.
        login_controller.onLoginSucceeded += this.on_login_succeeded_event;
        login_controller.onLoginFailed    += this.on_login_failed_event;
        login_controller.onMaintenance    += this.on_login_failed_maintenance;
        login_controller.onLoginTimeout   += this.on_login_timout_event;
        login_controller.onLoginServerFull    += this.on_login_server_full_event;

        login_controller.onLogoutSucceeded    += this.on_logout_succeeded_event;
        login_controller.onLogoutFailed       += this.on_logout_failed_event;
        login_controller.onLogoutTimeout      += this.on_logout_timeout_event;

        login_controller.onGameServerLogoutSucceeded  += this.on_gameserver_logout_succeeded_event;
        login_controller.onGameServerLogoutFailed     += this.on_gameserver_logout_failed_event;
        login_controller.onGameServerLogoutTimeout    += this.on_gameserver_logout_timeout_event;
        
        // An unexpected game server disconnect is what starts reconnection.
        login_controller.onGameServerDisconnected += on_gameserver_disconnected_event;

        
        //再接続コントローラー
        relogin_controller = new ReLoginController();
        // Going to title and forcing the main menu both end reconnection through Finish; success
        // only raises the public event.
        relogin_controller.onGotoTitle   += on_goto_title;
        relogin_controller.onForceMainMenu   += this.on_force_main_menu;
        relogin_controller.onSucceeded       += on_finish_relogin;

        //リクエストレスポンスのタイムアウト処理
        timeout_task_manager = new TimeoutTaskManager();
    }
    
    void Start(){
        
        Singleton<NewsEventCommManager>.Instance.Create();
        Singleton<PartyEventCommManager>.Instance.Create();
        Singleton<OrderEventCommManager>.Instance.Create();
        Singleton<PlayerStatusCommManager>.Instance.Create();
        Singleton<TutorialCheckPointComm>.Instance.Create();
    }
    
    
    //サーバー接続系が生きていたら切る
    //タイトルに飛べるようになるのを保証しろ
    public void InitializeOnTitle ()
    {
        //中身が残ってたら、新しくログインしたときに誤わる
        timeout_task_manager.ClearTask ();

        //接続の切断。それにより、通信系は全部走る。
        Singleton<CommunicationBehaviour>.Instance.StopConnection ();
        // The main peer listener is stopped separately from the connection itself.
        Singleton<CommunicationBehaviour>.Instance.StopConnectionMainPeerListener ();
        
        if (login_controller != null) {
            // The null checks allow this to run even if the controllers have not been built.
            login_controller.ForceDisconnect ();
        }
        
        // ForceExit is called only while reconnection is active, so an idle controller is left
        // alone.
        if (relogin_controller != null && relogin_controller.isActive == true) {
            relogin_controller.ForceExit();
        }
    }
    

    void Update (){
        
        // Each frame ticks the login controller, then the reconnection controller, then the
        // timeout queue.
        login_controller.Update ();
        relogin_controller.Update ();
        
        timeout_task_manager.Update ();
        
    }
    
        
    //バックグラウンド到達イベント
    void OnApplicationPause(bool _pause_status){
        
        //ポーズから戻ってきた処理
        if(!_pause_status){
            //3Dフィールドの存在を確認できてないとポーズからの復帰処理で強制切断(これから出てくる3D画面は存在しないのだから)
            if (!Field3DCommManager.IsEntityInstance) {
                // If there is no 3D field instance, resuming leaves the connection untouched.
                return;
            }
            //ポーズに移行した際に、接続していた場合は強制的に切断する処理(サーバーがいったん死んでいる可能性がある為)
            if (CommunicationBehaviour.IsEntity && CommunicationBehaviour.Instance.isConnected) {
                // The disconnect is sent only when an instance exists and is connected, so
                // resuming while already offline does nothing.
                CommunicationBehaviour.Instance.StopConnection ();
            }
        }
    }


    //////////////////////////////////////////////////
    //ログイン
    //////////////////////////////////////////////////
    //ログイン
    public void RequestLogin (){
        login_controller.RequestLogin ();
    }


    //ゲームサーバーの再ログイン
    public void RequestReloginGamingServer ()
    {
        login_controller.RequestReloginGamingServer ();
    }
    
    
    //////////////////////////////////////////////////
    //ログアウト
    //////////////////////////////////////////////////

    private Action<bool> logout_callback = null;
    private Action<bool> gameserver_logout_callback = null;
    //ログアウト
    public void RequestLogout(Action<bool> _logout_callback){
        // Only the latest callback is kept; a second call before the answer replaces the first
        // callback, so the first is never invoked.
        logout_callback = _logout_callback;
        login_controller.RequestLogout ();
    }


    //ゲームサーバのみからのログアウト
    public void RequestGameServerLogout (Action<bool> _gameserver_logout_callback)
    {
        // The same single-slot rule as RequestLogout applies, but in a separate field, so both
        // logouts can be pending at once.
        gameserver_logout_callback = _gameserver_logout_callback;
        login_controller.RequestGameServerLogout ();
    }
    
    /// <summary>
    /// ゲームサーバへの再接続
    /// </summary>
    public void ChangeServerConnect(string _server_address){
        // No callback is stored; the result comes back only through the login controller's events.
        login_controller.RequestGameServerLogtin (_server_address);
    }
    

    //////////////////////////////////////////////////
    //ログイン
    //////////////////////////////////////////////////

    //成功
    void on_login_succeeded_event ()
    {
        relogin_controller.OnFinishedLogin ();
    }


    //失敗
    void on_login_failed_event(bool _is_enable_retry){
        // The retry flag is passed on unchanged; the reconnection controller decides what to do
        // with it.
        relogin_controller.OnFailedLogin (_is_enable_retry);
    }


    //メンテナンス中
    void on_login_failed_maintenance (){
        relogin_controller.OnFailedLoginMaintenance ();
    }


    //タイムアウト
    void on_login_timout_event(){

        //初期ロード画面の表示やめ
        if (UILoadingManager.Instance.isAwakeLoad == true) {
            // The loading screen is hidden only if it is showing; a retry is requested either way.
            UILoadingManager.Instance.Hide ();
        }
        
        relogin_controller.Retry();
    }
    
    //サーバー満杯
    void on_login_server_full_event(){
        // A full server ends reconnection instead of retrying.
        relogin_controller.Finish ();
    }
    


    //////////////////////////////////////////////////
    //ログアウト
    //////////////////////////////////////////////////
    
    //リクエストログアウト成功
    void on_logout_succeeded_event(){
        // The callback is invoked at most once and then cleared, so a repeated event finds null
        // and does nothing.
        if (null != logout_callback) {
            logout_callback (true);
            //truで返して終わり
            logout_callback = null;
        }
    }


    //リクエストログアウト失敗
    void on_logout_failed_event(){
        if (null != logout_callback) {
            logout_callback (false);
            //falseで返して終わり
            logout_callback = null;
        }
    }


    //リクエストログアウトタイムアウト
    void on_logout_timeout_event(){

    }
    
    //リクエストログアウト成功
    void on_gameserver_logout_succeeded_event(){
        // Like the full logout, it is invoked once, then cleared.
        if (null != gameserver_logout_callback) {
            gameserver_logout_callback (true);
            //truで返して終わり
            gameserver_logout_callback = null;
        }
    }


    //リクエストログアウト失敗
    void on_gameserver_logout_failed_event(){
        if (null != gameserver_logout_callback) {
            gameserver_logout_callback (false);
            //falseで返して終わり
            gameserver_logout_callback = null;
        }
    }


    //リクエストログアウトタイムアウト
    void on_gameserver_logout_timeout_event(){

    }


    //////////////////////////////////////////////////
    //切断が切断
    //////////////////////////////////////////////////
    
    void on_gameserver_disconnected_event(){
        // This handler is the only place here that starts reconnection.
        relogin_controller.Start ();
    }


    //////////////////////////////////////////////////
    //再接続
    //////////////////////////////////////////////////
    //再接続終了
    void finish_relogin(){
        relogin_controller.Finish ();
    }
    
    //再接続終了
    void on_goto_title(){
        relogin_controller.Finish ();
    }

    //再接続終了（ブリーフィング画面に移行）
    void on_force_main_menu ()
    {
        // The scene change is requested before Finish ends reconnection.
        SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(Scenes.Briefing, SceneManager.ChangeType.Normal);
        relogin_controller.Finish ();
    }
    
    void on_finish_relogin(){
        //イベントを発生できる状態なら発生
        if( isLoginAndWorldEntered && null != onSucceededReLogin ){
            onSucceededReLogin();
        }
    }

    /// <summary>
    /// [メール]フィールドから出たい、なので、それをサーバーに通知
    /// </summary>
    public void SendRequestFieldExit (bool _is_change_field, Action<bool> _field_exit_callback)
    {

        // Only one field exit may be pending at a time. If another is outstanding, the pending
        // callback is left to its own response and this new request is answered with false.
        if (null != field_exit_callback) {
            if (null != _field_exit_callback) {
                _field_exit_callback (false);
            }
            return;
        }
        
        //退出しようとしたら既に退出してた
        if(SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance && ( SingletonDeletableMonoBehaviour<FieldManager>.Instance.isFieldEnterd == false ) ){
            if(null != _field_exit_callback ){
                _field_exit_callback(false);
            }
            return;
        }
        


        // The callback is stored before sending so the response handler can find it.
        field_exit_callback = _field_exit_callback;
        FieldManager.ExitFieldEntrant (on_receive_field_exit_response);

    }
    
    void on_receive_field_exit_response(ReqResTimeoutResult _result, Garnorex.Photon.Packet.PacketBase _packet)
    {
    
        // If the cast yields null, the caller is told false.
        Geo.Common.Packet.FieldEntrantRes res = ReqResTimeoutTask.ResponsePacketCast<Geo.Common.Packet.FieldEntrantRes>(_packet);
        
        if( res == null ){
            call_field_exit_callback(false);
            return;
        }
        
        // Only NotProblem counts as success; every other result code reports false.
        bool is_success = (res.Result==Geo.Common.Packet.FieldEntrantRes.RequestResult.NotProblem) ;

        call_field_exit_callback( is_success );
    }
    
    /// <summary>
    /// Non-null while a field exit is pending; SendRequestFieldExit checks it to refuse a second
    /// request.
    /// </summary>
    Action<bool> field_exit_callback =null;
    
    void call_field_exit_callback(bool _is_success){
        if (null != field_exit_callback) {
            field_exit_callback (_is_success);
            // Clearing it here is what allows the next field exit request to go through.
            field_exit_callback = null;
        }
    }



    public void RequestTask (ReqResTimeoutTask _task)
    {
        // Tasks added here are advanced every frame in Update and discarded by InitializeOnTitle.
        timeout_task_manager.AddTask (_task);
    }
    
    
    
    /// <summary>
    /// Calls to this method, including evaluation of their arguments, are left out of builds that
    /// do not define DBG_ENABLE.
    /// </summary>
    [Conditional("DBG_ENABLE")]
    static void log_warning_with_screen_and_frame (string _logstr)
    {
        _logstr = _logstr + " [FRAME:" + Time.frameCount + "]";
    
    }


    /// <summary>
    /// Calls are left out of builds that do not define SHOW_DEBUG_INSPECTOR.
    /// </summary>
    [Conditional("SHOW_DEBUG_INSPECTOR")]
    void set_debug_inspector ()
    {
    }
}
