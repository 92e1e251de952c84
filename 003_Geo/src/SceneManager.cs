/*
 * Drives scene transitions as a per-frame state machine in Update. A requested change waits in
 * Idle, fades out and finalizes the current SceneInfo, and unloads unused assets. It then creates
 * the next SceneInfo, loads its Unity scene asynchronously, initializes it, fades in and returns
 * to Idle. ChangeScene and its wrappers only record the target and change type; the work happens
 * over later frames, so callers can poll isIdle. Per-scene behaviour comes from SCENE_SETTINGS,
 * indexed by the Scenes value, and the logout helpers queue callbacks, may request a server
 * logout, then switch to WebLogin.
 */
using UnityEngine;
using Geo.Client.Comm;
using Geo.Client.AssetBundle;

/// <summary>
/// シーン遷移管理クラス
/// </summary>
class SceneManager : SingletonMonoBehaviour<SceneManager> {

	/// <summary>
	/// 遷移処理の種類
	/// </summary>
	public enum ChangeType
	{
		Normal,	//!< フェードイン＞現在のシーン終了＞次のシーンロード＞次のシーン開始＞フェードアウト
		Immediate,//!< フェード無し＞現在のシーン終了＞次のシーンロード＞次のシーン開始
		/// <summary>
		/// Force is the only type ChangeScene accepts while a transition is running; it drops the
		/// state back to Idle, and FinalizeInvoke later receives true for it.
		/// </summary>
		Force,	//!< 強制的にシーン移行
	}
	
	/// <summary>
	/// 状態
	/// </summary>
	private enum State
	{
		/// <summary>
		/// Invalid and MAX are never assigned by this class, and Update ignores them through its
		/// default case.
		/// </summary>
		Invalid,
		WaitLoading,		//!< 次のシーンロード待ち
		WaitFadeInBegin,	//!< フェードイン開始待ち
		WaitFadeInFinished,	//!< フェードイン終了待ち
		Idle,				//!< 待機
		WaitFadeOut,		//!< フェードアウト開始待ち
		WaitObjDeleted,		//!< オブジェクト削除待ち
		FinishedLoad,		//!< ロード後
		MAX,
	}

	/// <summary>
	/// One row of per-scene behaviour. SceneName is the Unity scene passed to the loader and the
	/// name of the SceneInfo object. UseFade enables fading and UseLoad the loading screen.
	/// CancelMission cancels a running mission when this scene is the destination. WaitInit is read
	/// only for the startup scene, in Start.
	/// </summary>
	private struct SceneSetting
	{
		public SceneSetting( string _scene_name, bool _use_fade, bool _use_load, bool _cancel_mission, bool _wait_init )
		{
			this.SceneName = _scene_name;
			this.UseFade = _use_fade;
			this.UseLoad = _use_load;
			this.CancelMission = _cancel_mission;
			this.WaitInit = _wait_init;
		}
		public string SceneName { get; private set; }
		public bool UseFade { get; private set; }
		public bool UseLoad { get; private set; }
		public bool CancelMission { get; private set; }
		public bool WaitInit { get; private set; }
	}

	/// <summary>
	/// Fade-out length passed to UIFadeManager.FadeOut for Normal changes; Immediate and Force pass
	/// 0 instead.
	/// </summary>
	private const float FADE_TIME = 0.8f;

	/// <summary>
	/// Indexed directly by (int)Scenes, so the row order must match the enum's values; a scene
	/// added without a row at the matching position reads the wrong row or throws
	/// IndexOutOfRangeException.
	/// </summary>
	private readonly SceneSetting[] SCENE_SETTINGS = new SceneSetting[]
		{
			new SceneSetting( string.Empty, false, false, false, true ),
			new SceneSetting( "startup", true, false, false, false ),
			new SceneSetting( "movie", true, false, true, true ),
			new SceneSetting( "weblogin", true, false, false, false ),
			new SceneSetting( "title", true, true, true, true ),
			new SceneSetting( "resource_download", true, true, true, true ),
			new SceneSetting( "main_menu", true, true, true, true ),
			new SceneSetting( "field_3d", true, true, false, true ),
			new SceneSetting( "chara_select", true, true, true, true ),
			new SceneSetting( "alpha_chara_select", true, true, true, true ),
			new SceneSetting( "result", false, true, false, true ),
			new SceneSetting( "empty", false, false, false, true ),
		};


	/// <summary>
	/// デフォルトで移行されるシーン
	/// </summary>
	private Scenes current_scene = Scenes.Startup;
	/// <summary>
	/// シーン移行先
	/// </summary>
	private Scenes change_scene;
	/// <summary>
	/// シーン情報
	/// </summary>
	private SceneInfo scene_info;
	/// <summary>
	/// 状態
	/// </summary>
	private State loading_state = State.Idle;
	/// <summary>
	/// シーン遷移終了
	/// </summary>
	private bool is_load_end_scene = false;
	/// <summary>
	/// 遷移処理の種類
	/// </summary>
	private ChangeType change_type = ChangeType.Normal;

	/// <summary>
	/// Destination remembered by ChangeToField while the Empty scene is shown; RecallFromEmpty
	/// changes to it.
	/// </summary>
	private Scenes stack_scene;

	/// <summary>
	/// Handle from Resources.UnloadUnusedAssets started during fade-out; update_wait_obj_deleted
	/// waits for isDone before loading the next scene.
	/// </summary>
	private AsyncOperation unload_unused_assets_operation;

	/// <summary>
	/// Multicast delegate: each change_to_title call appends to it, and logout_finish_scene_change
	/// invokes all queued callbacks once, then clears it.
	/// </summary>
	private System.Action logout_finish_callback;

	/// <summary>
	/// Change type stored by change_to_title and used for the later switch to WebLogin.
	/// </summary>
	private ChangeType logout_change_type;

	public bool isCurrentScene( Scenes _chkScene ) {
		return _chkScene == current_scene;
	}
	/// <summary>
	/// キャラクター選択シーンかどうか
	/// </summary>
	public bool isCharaSelectScene() {
		return isCurrentScene( Scenes.CharaSelect ) || isCurrentScene( Scenes.CharaSelect2 );
	}
	/// <summary>
	/// フィールドシーンかどうか
	/// </summary>
	/// <returns></returns>
	public bool isCurrentField3D() {
		return isCurrentScene( Scenes.Field3D );
	}
	/// <summary>
	/// 待機状態か？
	/// </summary>
	public bool isIdle{
		get {
			return ( State.Idle == loading_state );
		}
	}
	/// <summary>
	/// シーン移行
	/// </summary>
	/// <param name="_nextScene">シーン移行先</param>
	/// <param name="_change_type">遷移処理の種類</param>
	/// <returns>成功ならtrue</returns>
	public bool ChangeScene( Scenes _nextScene, ChangeType _change_type = ChangeType.Normal ){
		if( Scenes.Startup == _nextScene ){
			return false;
		}
		if( !isIdle && _change_type != ChangeType.Force ){
			return false;
		}
		if( _nextScene == Scenes.Invalid ){
			return false;
		}
		if( _nextScene == current_scene ){
			return false;
		}
		if( SingletonMonoBehaviour<UIToastMessage>.IsEntity ){
			SingletonMonoBehaviour<UIToastMessage>.Instance.Init();
		}

		check_mission_cancel( _nextScene );

		// Force abandons whatever step was in progress, so the next Update runs update_idle with
		// the new target.
		if( _change_type == ChangeType.Force ){
			loading_state = State.Idle;
		}
		change_type = _change_type;
		change_scene = _nextScene;
		return true;
	}

	/// <summary>
	/// Goes through the Empty scene first. For example, from Briefing the transition runs to Empty
	/// with tips on the loading screen, and a later RecallFromEmpty call moves on to Field3D.
	/// </summary>
	public bool ChangeToField() 
	{
		stack_scene = Scenes.Field3D;
		return ChangeScene(Scenes.Empty, ChangeType.Normal);
	}

	

    /// <summary>
    /// Holding LeftShift, or not being logged in with a world entered, skips the server logout and
    /// switches at once. Otherwise the loading screen stays up until RequestLogout calls back.
    /// </summary>
    public void LogoutSceneChange(ChangeType _change_type, System.Action _logout_finish_callback)
    {
        change_to_title(_change_type, _logout_finish_callback);
        if (SingletonMonoBehaviour<NetworkManager>.Instance.isLoginAndWorldEntered
        && !Input.GetKey( KeyCode.LeftShift ) )
        {
            SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
            SingletonMonoBehaviour<NetworkManager>.Instance.RequestLogout(logout_finish_callback_by_goto_title);
        } else {
            logout_finish_scene_change();
        }
    }

    /// <summary>
    /// Like a logout but never contacts the server: queued callbacks run and WebLogin is requested
    /// at once.
    /// </summary>
    public void DiscconectSceneChange(ChangeType _change_type, System.Action _logout_finish_callback)
    {
        change_to_title(_change_type, _logout_finish_callback);
        logout_finish_scene_change();
    }

    /// <summary>
    /// Must run before logout_finish_scene_change, because it stores the change type that call
    /// uses; callbacks are appended, so those from repeated calls all run.
    /// </summary>
    public void change_to_title(ChangeType _change_type, System.Action _logout_finish_callback)
    {
        logout_change_type = _change_type;
        if (null != _logout_finish_callback) {
            logout_finish_callback += _logout_finish_callback;
        }

        SingletonMonoBehaviour<PartyManager>.Instance.ResetTitle();

        SingletonMonoBehaviour<OrderManager>.Instance.ResetTitle();
    }

    private void logout_finish_callback_by_goto_title(bool _is_success)
    {
        SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

        logout_finish_scene_change();
    }

    /// <summary>
    /// Callbacks run before the scene change is requested, and they are cleared even if ChangeScene
    /// then rejects it, for example during another transition with a non-Force type.
    /// </summary>
    private void logout_finish_scene_change() {
        if (null != logout_finish_callback) {
            logout_finish_callback();
        }
        logout_finish_callback = null;

        SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(Scenes.WebLogin, logout_change_type);
    }

    public void ChangeToMainMenuWithFieldExit()
    {
        // The change to Briefing is requested in the response callback whether or not the field
        // exit succeeded.
        SingletonMonoBehaviour<NetworkManager>.Instance.SendRequestFieldExit(false, (_is_success) =>
        {
            SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(Scenes.Briefing, SceneManager.ChangeType.Normal);
        });
    }

	/// <summary>
	/// Forwards only while idle; stack_scene keeps its value, so repeated calls target the same
	/// scene.
	/// </summary>
	public bool RecallFromEmpty()	
	{
		if(loading_state == State.Idle)
		{
			return ChangeScene(stack_scene, ChangeType.Normal);
		}

		return false;
	}


	/// <summary>
	/// 初期化前に呼び出されるAwake
	/// </summary>
	void Awake() {
		SetParent( "SysManager" );

		// The startup SceneInfo is created directly rather than through start_loading, so
		// current_scene starts as Startup without any load.
		scene_info = create_scene( Scenes.Startup );
	}

	/// <summary>
	/// 初期化後に呼び出されるStart
	/// </summary>
	void Start() {
		// Startup never passes through the state machine's load steps, so its InitializeInvoke
		// happens here unless its WaitInit flag is set.
		if( !SCENE_SETTINGS[(int)Scenes.Startup].WaitInit ){
			scene_info.InitializeInvoke();
		}
	}

	/// <summary>
	/// アップデート
	/// </summary>
	private void Update(){
		// One step per frame; each handler advances loading_state once its wait condition holds. A
		// full change runs Idle, WaitFadeOut, WaitObjDeleted, WaitLoading, FinishedLoad,
		// WaitFadeInBegin, WaitFadeInFinished and back to Idle.
		switch( loading_state ){
			case State.WaitLoading:			update_wait_loading();			break;
			case State.FinishedLoad:		update_finished_load();			break;
			case State.WaitFadeInBegin:		update_wait_fade_in_begin();	break;
			case State.WaitFadeInFinished:	update_wait_fade_in_finished();	break;
			case State.Idle:				update_idle();					break;
			case State.WaitFadeOut:			update_wait_fade_out();			break;
			case State.WaitObjDeleted:		update_wait_obj_deleted();		break;
			default:	break;
		}
	}

	/// <summary>
	/// 次のシーンロード待ちの更新
	/// </summary>
	private void update_wait_loading() {
		// Waits for load_level_callback to set the flag.
		if( !is_load_end_scene ){
			return;
		}

		loading_state = State.FinishedLoad;
	}

	/// <summary>
	/// 次のシーンロード後の更新
	/// </summary>
	private void update_finished_load(){
		// current_scene changes only here, after the new Unity scene has loaded; from this point
		// SCENE_SETTINGS lookups use the new scene.
		current_scene = change_scene;
		change_scene = Scenes.Invalid;

		string scene_name = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

		// 一旦開始処理.
		if( null != scene_info ){
			scene_info.InitializeInvoke();

			loading_state = State.WaitFadeInBegin;
		}
		else{
			loading_state = State.Idle;
		}

		// Runs after current_scene is updated because its per-scene switch reads the new scene.
		call_common_initialize();
	}

	/// <summary>
	/// フェードイン開始待ちの更新
	/// </summary>
	private void update_wait_fade_in_begin() {
		// 有効なシーン情報無し
		if( null == scene_info ){
			loading_state = State.Idle;
			return;
		}

		// Waits until the new SceneInfo reports IsRunning after InitializeInvoke, so fade-in and
		// hiding the loading screen follow scene setup.
		if( !scene_info.IsRunning ){
			return;
		}

		// Reads the incoming scene's settings, while update_idle read the outgoing scene's. A
		// scene with UseFade left for one without therefore fades out but gets no fade-in here.
		if( SCENE_SETTINGS[(int)current_scene].UseFade ){
			SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn();
		}

		// Hides only a loading screen that is actually up; on entering Briefing,
		// ReviewInducingManager's RequestDisplayDialog is also handed to Hide.
		if( SCENE_SETTINGS[(int)current_scene].UseLoad && SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad ){
            if ( isCurrentScene( Scenes.Briefing )) {
                SingletonMonoBehaviour<UILoadingManager>.Instance.Hide(SingletonMonoBehaviour<ReviewInducingManager>.Instance.RequestDisplayDialog);
            } else {
                SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
            }
		}
		// EndHoldEventPacket is skipped when the new scene is Empty.
		if( current_scene != Scenes.Empty ){
			CommunicationBehaviour.Instance.EndHoldEventPacket();
		}

		loading_state = State.WaitFadeInFinished;
	}
	/// <summary>
	/// フェードイン終了待ちの更新
	/// </summary>
	private void update_wait_fade_in_finished() {
		// 有効なシーン情報無し
		if( null == scene_info ){
			loading_state = State.Idle;
		}

		// Returns to Idle once UIFadeManager reports no running animation.
		if( !SingletonMonoBehaviour<UIFadeManager>.Instance.IsAnimation() ){
			loading_state = State.Idle;
		}

	}

	/// <summary>
	/// 待機中の更新
	/// </summary>
	private void update_idle() {
		// A pending target starts the transition. Whether to fade out follows the outgoing scene's
		// UseFade, and the length is FADE_TIME for Normal and 0 for Immediate or Force.
		if( Scenes.Invalid != change_scene ){
			if( SCENE_SETTINGS[(int)current_scene].UseFade ){
				float fade_time = ( ChangeType.Normal == change_type ? FADE_TIME : 0.0f );
				SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut( fade_time );
			}
			loading_state = State.WaitFadeOut;
		}
	}
	/// <summary>
	/// フェードアウト開始待ち中の更新
	/// </summary>
	private void update_wait_fade_out() {
		// Waits for the fade-out to finish before anything is torn down.
		if( SingletonMonoBehaviour<UIFadeManager>.Instance.IsAnimation() ){
			return;
		}
		if( SingletonDeletableMonoBehaviour<StoryPartSystemManager>.IsEntityInstance
		&& SingletonDeletableMonoBehaviour<StoryPartSystemManager>.Instance.isStarted ){
			SingletonDeletableMonoBehaviour<StoryPartSystemManager>.Instance.FinishStory();
		}

		// The loading screen also follows the outgoing scene's settings; tips are requested only
		// for the transitions is_draw_tips accepts.
		if( SCENE_SETTINGS[(int)current_scene].UseLoad ){
			if( is_draw_tips() ){
				SingletonMonoBehaviour<UILoadingManager>.Instance.RequestTipsRandom();
			}
			SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
		}

		// Finalization may take several frames; update_wait_obj_deleted waits for IsFinalized
		// before destroying the object.
		if( null != scene_info ){
			bool is_force = ( change_type == ChangeType.Force );
			scene_info.FinalizeInvoke(is_force);

			// ライト破棄
			destroy_light();
			SingletonMonoBehaviour<UIManager>.Instance.menuExecutor.ForceCloseAll();
			call_common_finalize();
		}
		// Started even without a SceneInfo, so the next state always has an operation to wait on.
		unload_unused_assets_operation = Resources.UnloadUnusedAssets();

		loading_state = State.WaitObjDeleted;
	}

	/// <summary>
	/// ヒント描画するか
	/// </summary>
	/// <returns></returns>
	private bool is_draw_tips(){
		if( Scenes.Briefing == current_scene && Scenes.Empty == change_scene ){
			return true;
		}
		if( Scenes.Field3D == current_scene && Scenes.Empty == change_scene ){
			return true;
		}

		return false;
	}

	/// <summary>
	/// オブジェクト削除待ちの更新
	/// </summary>
	private void update_wait_obj_deleted() {
		// シーン情報がアクティブ
		if( null != scene_info && !scene_info.IsFinalized ){
			return;
		}

		if( null != unload_unused_assets_operation && !unload_unused_assets_operation.isDone ){
			return;
		}

		if( null != scene_info ){
			Destroy( scene_info.gameObject );
			scene_info = null;
		}
		// On failure the state stays WaitObjDeleted, so the load is retried on the next frame with
		// scene_info already cleared.
		if( !start_loading( change_scene ) ){
			return;
		}

		loading_state = State.WaitLoading;
	}

	/// <summary>
	/// シーン情報の作成
	/// </summary>
	private SceneInfo create_scene( Scenes _scene ){
		// The name from SCENE_SETTINGS labels the new object, which is parented under this
		// manager.
		string scene_name = SCENE_SETTINGS[(int)_scene].SceneName;

		// シーン情報作成
		SceneInfo ret_scene_info = SceneFactory.Create( _scene );
		ret_scene_info.gameObject.transform.parent = transform;
		ret_scene_info.gameObject.name = scene_name;

		return ret_scene_info;
	}

	/// <summary>
	/// シーンロード
	/// </summary>
	/// <param name="_nextScene">シーン移行先</param>
	/// <returns>成功ならtrue</returns>
	private bool start_loading( Scenes _nextScene ){
		// シーン情報生成
		scene_info = create_scene( _nextScene );
		if( null == scene_info ){
			return false;
		}

		// prevScene still gets the outgoing scene, because current_scene changes only in
		// update_finished_load.
		scene_info.prevScene = current_scene;

		// シーン名
		string next_level_name = SCENE_SETTINGS[(int)_nextScene].SceneName;

		// A fresh GameObject hosts each load, and load_level_callback signals its completion.
		KickLoadLevelAS load_level = ( new GameObject() ).AddComponent<KickLoadLevelAS>();
		load_level.Load( next_level_name, load_level_callback );

		// Cleared so that update_wait_loading waits for this load's callback.
		is_load_end_scene = false;
		return true;
	}
	
	/// <summary>
	/// シーンロード終了時に呼び出されるコールバック
	/// </summary>
	private void load_level_callback( bool _bSuccess ){
		is_load_end_scene = true;
	}

	private void call_common_initialize(){
		// Per-scene UI visibility; scenes without a case leave UICommonManager and UIBtlManager as
		// they are.
		switch( current_scene )
		{
		case Scenes.Startup:
            SingletonMonoBehaviour<UICommonManager>.Instance.Visible = false;
			break;
		case Scenes.ResourceDownload:
            SingletonMonoBehaviour<UICommonManager>.Instance.Visible = false;
			break;
		case Scenes.Title:
            SingletonMonoBehaviour<UIBtlManager>.Instance.Visible = false;
            SingletonMonoBehaviour<UICommonManager>.Instance.Visible = false;
			break;
		case Scenes.CharaSelect:
            SingletonMonoBehaviour<UICommonManager>.Instance.Visible = false;
			break;
		case Scenes.CharaSelect2:
            SingletonMonoBehaviour<UICommonManager>.Instance.Visible = false;
			break;
		case Scenes.Briefing:
            SingletonMonoBehaviour<UICommonManager>.Instance.Visible = true;
			SingletonMonoBehaviour<PlayerStatusManager>.Instance.TryRequestAtDirty();
			break;
		case Scenes.Field3D:
            SingletonMonoBehaviour<UICommonManager>.Instance.Visible = true;
			SingletonMonoBehaviour<PlayerStatusManager>.Instance.TryRequestAtDirty();
			break;
		case Scenes.Result:
            SingletonMonoBehaviour<UICommonManager>.Instance.Visible = false;
			break;
		}

		// The remaining steps run for every scene and reset menus and dialogs left over from the
		// previous scene.
		SingletonMonoBehaviour<SubMenuManager>.Instance.SceneInitialize( current_scene );
		if( SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake ){
			SingletonMonoBehaviour<MessageBoxManager>.Instance.Cancel();
		}

		SingletonMonoBehaviour<GarageMenuManager>.Instance.SceneInitalize();

		SingletonMonoBehaviour<ShopMenuManager>.Instance.SceneInitalize();

		SingletonMonoBehaviour< ForgeManager >.Instance.SceneInitalize();

		// カメラとシーンのレンダラーは無効化している
		// ここで全て有効にする
		SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable( true );

		if( SingletonDeletableMonoBehaviour<DeadStateManager>.IsEntityInstance ){
			SingletonDeletableMonoBehaviour<DeadStateManager>.Instance.ForceCloseUI();
		}

		SingletonMonoBehaviour<UILockonTarget>.Instance.SceneInitalize();

		if( SingletonMonoBehaviour<UITalkMessage>.IsEntity ){
			SingletonMonoBehaviour<UITalkMessage>.Instance.Init();
		}

		if( SingletonDeletableMonoBehaviour<OrderReceiveMenuManager>.IsEntityInstance ){
            SingletonDeletableMonoBehaviour<OrderReceiveMenuManager>.Instance.SceneInitalize();
		}

		// 次のシーンをロードしてから写すようにシーン移動前に書き出してください
		AssetBundleManager.Instance.SaveAssetBundleVersion();

		if( SingletonMonoBehaviour<MessageBoxScrollManager>.Instance.IsOpen() )
		{
			SingletonMonoBehaviour<MessageBoxScrollManager>.Instance.Close();
		}

		if (SingletonMonoBehaviour<UIMessageBoxImageManager>.Instance.IsOpen())
		{
			SingletonMonoBehaviour<UIMessageBoxImageManager>.Instance.Close();
		}
	}

	private void call_common_finalize(){
		// Runs while current_scene is still the outgoing scene and change_scene holds the target,
		// so TutorialManager receives the destination.
		SingletonMonoBehaviour<SubMenuManager>.Instance.SceneFinalize( current_scene );

		if( SingletonMonoBehaviour<UIExplanationManager>.Instance.IsOpen() )
		{
			SingletonMonoBehaviour<UIExplanationManager>.Instance.Close();
		}

		SingletonMonoBehaviour<TutorialManager>.Instance.OnSceneFinalize(change_scene);

		Singleton<ProductPurchaseManager>.Instance.OnFinalizeScene();
	}

	/// <summary>
	/// ライト破棄
	/// </summary>
	private void destroy_light(){
		if( SingletonMonoBehaviour<LightManager>.IsEntity ){
			SingletonMonoBehaviour<LightManager>.Instance.DestroyLightAll();
		}
	}

	/// <summary>
	/// Cancels only when a mission is running and the destination's row in SCENE_SETTINGS has
	/// CancelMission set.
	/// </summary>
	private void check_mission_cancel( Scenes _nextScene ){
		if( !SingletonMonoBehaviour<MissionManager>.Instance.isMission ){
			return;
		}
		if( !SCENE_SETTINGS[(int)_nextScene].CancelMission ){
			return;
		}

		SingletonMonoBehaviour<MissionManager>.Instance.MissionCancel();
	}
}
