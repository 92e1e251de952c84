/*
 * Drives the character select scene: it creates the light and the sub-managers, switches between
 * the SELECT and CREATE panels with fades and BGM, and runs a chain of server requests once a
 * player is chosen. SceneChange and BeginSceneChange only record a requested scene, and Update
 * applies it after Start has run and any UI fade has finished. RetainPlayerReq starts the chain
 * held in select_wait_state. Each step sends its request in next_select_wait_state, and
 * update_retain_player_wait polls every frame until that step reports it is done. At
 * ChangeNextScene, change_next_scene either hands control to the tutorial or fades out and
 * requests party and order data before moving to Briefing.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// キャラ選択シーンで扱われるシーン管理を行うクラス.
/// </summary>
public class CharaSelectSceneManager : SingletonDeletableMonoBehaviour<CharaSelectSceneManager>
{
	/// <summary>
	/// キャラ選択シーンで扱われるシーンタイプ.
	/// </summary>
	public enum Scene
	{
		SELECT,
		CREATE,
		/// <summary>
		/// NONE means no panel is active. It is the value before the first change and after
		/// finalize_scene.
		/// </summary>
		NONE,
	}

	/// <summary>
	/// プレイヤー選択が完了しているかどうか
	/// </summary>
	public bool isPlayerSelectComp { get; private set; }

	/// <summary>
	/// Loadが終了しているかどうか
	/// </summary>
	public bool isLoadEnd
	{
		get
		{
			// Returns false until the CharaCreatePlayerCtrl instance exists (Start creates it and
			// DestroyAll deletes it), so polling outside that span never reaches the controller.
			if (SingletonDeletableMonoBehaviour<CharaCreatePlayerCtrl>.IsEntityInstance == false)
			{
				return false;
			}

			// Loading counts as finished only when the player controller and the player color data
			// have both finished.
			bool is_load_end = SingletonDeletableMonoBehaviour<CharaCreatePlayerCtrl>.Instance.isLoadEnd && Singleton<PlayerColorDataManager>.Instance.IsLoadEndOnGameStart;
			return is_load_end;
		}
	}

	/// <summary>
	/// BGMフェード時間.
	/// </summary>
	private const float BGM_FADE_TIME = 0.5f;

	/// <summary>
	/// フェードイン時間.
	/// </summary>
	private const float fadein_time = 0.3f;
	
	/// <summary>
	/// フェードアウト時間.
	/// </summary>
	private const float fadeout_time = 0.3f;

	/// <summary>
	/// ライディングポジション.
	/// </summary>
	private readonly Vector3 light_pos = new Vector3( 106f, 522f, -775f );

	/// <summary>
	/// ライディング角度.
	/// </summary>
	private readonly Vector3 light_rot = new Vector3( 11.8f, 359.190002f, 7.020538f );

	/// <summary>
	/// でぃれくしょなるの設定.
	/// </summary>
	private readonly LightType light_type = LightType.Directional;

	/// <summary>
	/// ライトの色.
	/// </summary>
	private readonly Color light_color = Color.white;

	/// <summary>
	/// 光量.
	/// </summary>
	private readonly int light_intensity = 1;

	/// <summary>
	/// 非同期処理状態.
	/// </summary>
	private enum SelectWaitState
	{
		/// <summary>
		/// The members are consecutive and next_select_wait_state advances by adding one. The
		/// declaration order is therefore the order in which the requests run, and inserting a
		/// member changes the sequence.
		/// </summary>
		None = 0,
		WaitSelected,
		WaitInventory,
		WaitStatus,
		WaitTaldavexCredit,
		WaitMissionList,
		WaitItemSlot,
		WaitLoadModel,
		/// <summary>
		/// Reaching this value ends the chain and triggers change_next_scene.
		/// </summary>
		ChangeNextScene,
	}

	/// <summary>
	/// Is the scene.
	/// </summary>
	Scene scene, next_scene, prev_scene;

	/// <summary>
	/// Is the scene change.
	/// </summary>
	bool b_scene_change;

	/// <summary>
	/// The gobj select.
	/// </summary>
	GameObject gobj_select = null, gobj_create = null;

	/// <summary>
	/// Start処理が終了しているかどうか
	/// </summary>
	private bool is_start_end;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		SetParent( "SysManager" );
		// All three scene fields start at NONE, so the first SceneChange tries to apply the switch
		// at once.
		scene          = Scene.NONE;
		next_scene     = Scene.NONE;
		prev_scene     = Scene.NONE;
		b_scene_change = false;

		is_retain_player_wait = false;
		is_default_retain_player = false;
		isPlayerSelectComp = false;

		// Sets the ambient light to opaque white for the whole scene.
		RenderSettings.ambientLight = new Color(1f, 1f, 1f, 1f);
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		create_light();

		//managerの生成
		SingletonDeletableMonoBehaviour<CharaModelChangeManager>.CreateInstance();
		// These are the same instances that DestroyAll later deletes.
		SingletonDeletableMonoBehaviour<CharaParamManager>.CreateInstance();
		SingletonDeletableMonoBehaviour<CharaCreatePlayerCtrl>.CreateInstance();
		SingletonDeletableMonoBehaviour<CharaSelectManager>.CreateInstance();
		SingletonDeletableMonoBehaviour<CharaCreateManager>.CreateInstance();

		gobj_select = UIManager.FindChildObject( "CharaSelect" );
		gobj_create = UIManager.FindChildObject( "CharaCreate" );

		// Both panels stay hidden until the first scene change activates one of them.
		gobj_select.SetActive( false );
		gobj_create.SetActive( false );
		
		select_wait_state = SelectWaitState.None;
		// update_scene_change ignores requests until this flag is set.
		is_start_end = true;

		tutorial = new TutorialCharacterSelect();

		SingletonMonoBehaviour<StatusMenuManager>.Instance.RequestSetupResetButton();
	}
	
	/// <summary>
	/// Builds a single white directional light from the readonly fields. The Euler angles in
	/// light_rot are turned into a quaternion, and LightManager creates the object.
	/// </summary>
	void create_light()
	{
		Quaternion q = new Quaternion();
		q.eulerAngles = light_rot;	//回転
		LightParameter lp = new LightParameter( light_type, light_pos, q, light_color );
		lp.SetIntensity( light_intensity );
		SingletonMonoBehaviour<LightManager>.Instance.CreateLightObject( lp );	//ライトを生成
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// The pending scene switch is handled first, then the request chain is polled, then the
		// default-player fade hold is applied.
		update_scene_change();
		update_retain_player_wait();
		update_default_retain_player();
		
		if( is_once_log == false ) {
			is_once_log = true;
		}
	}

	/// <summary>
	/// Updates the scene change.
	/// </summary>
	public void update_scene_change()
	{
		//簡易にRPC連打を行わないようにする
		if( is_start_end == false ) {
			return;
		}

		if( b_scene_change == false ) {
			return;
		}

		//最初の設定まではswitch通過しないの注意
		if( SingletonMonoBehaviour<UIFadeManager>.Instance.IsAnimation() ) {
			return;
		}

		//前のシーンの終了処理
		prev_scene = scene;
		// The old scene is finalized, then the new one is initialized. The panel objects are
		// switched in the second step.
		scene = next_scene;

		switch( prev_scene ) {
			case Scene.SELECT:	SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.OnFinalize();	break;
			case Scene.CREATE:	SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.OnFinalize();	break;
			default:																					break;
		}

		//次のシーンの初期化
		switch( scene ) {
			case Scene.SELECT:
				gobj_select.SetActive( true );
				gobj_create.SetActive( false );
				SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.InitCharaSelect();
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM( SoundManager.BGM_SYS_MENU_1, BGM_FADE_TIME );
				break;

			case Scene.CREATE:
				gobj_select.SetActive( false );
				gobj_create.SetActive( true );
				SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.Init();
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM( SoundManager.BGM_SYS_BRIEFING, BGM_FADE_TIME );
				// Only CREATE starts a fade-in here. SELECT leaves the fade state as it is.
				SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn( fadein_time );
				break;

			default:
				// For NONE the pending flags are left set, so this method runs again on later
				// frames.
				return;
		}

		next_scene = Scene.NONE;
		b_scene_change = false;

		// The page sound plays only when leaving a real panel, so the first switch from NONE is
		// silent.
		if( prev_scene != Scene.NONE ) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_PAGE1 );
		}
	}

	/// <summary>
	/// Begins the scene change.
	/// </summary>
	public void BeginSceneChange()
	{
		// With the tutorial enabled, the tutorial chooses the first scene. Otherwise the first
		// scene is SELECT.
		var nextScene = tutorial.isEnableTutorial ? tutorial.BeginCharaSelectScene() : Scene.SELECT;

		// NONE cancels the transition. The default player is retained instead, which starts the
		// request chain.
		if( nextScene == Scene.NONE ) {

			// シーン遷移要求をキャンセル=アカウント作成開始前は必ずデフォルトプレイヤーを選択させる
			SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.DefaultRetainPlayerReq();
			return;
		}

		// チュートリアルの初回シーン遷移
		SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.SceneChange( nextScene );
	}

	/// <summary>
	/// Scenes the change.
	/// </summary>
	/// <param name="_scene">Scene.</param>
	public void SceneChange( Scene _scene )
	{
		// A request for the scene already shown does nothing, including its BGM stop and fade.
		if( scene == _scene ) {
			return;
		}

		b_scene_change = true;
		next_scene = _scene;

		SingletonMonoBehaviour<SoundManager>.Instance.StopBGM( fadeout_time, true );

		// On the first change, while scene is still NONE, the switch is tried in this call instead
		// of on the next Update. It still returns early before Start or during a fade.
		if( scene == Scene.NONE ) {
			update_scene_change();
		}
		
		// For later changes, update_scene_change waits for this fade-out to finish before it swaps
		// panels.
		SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut( fadeout_time );
	}

	/// <summary>
	/// Determines whether this instance is current scene the specified _scene.
	/// </summary>
	/// <returns><c>true</c> if this instance is current scene the specified _scene; otherwise, <c>false</c>.</returns>
	/// <param name="_scene">Scene.</param>
	public bool IsCurrentScene( Scene _scene )
	{
		if( scene == _scene ) {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// 現在のシーンを文字扱い.
	/// </summary>
	/// <returns>The to string.</returns>
	public string SceneToString()
	{
		// For example, with SELECT shown and nothing pending this gives "scene:SELECT
		// next_scene:NONE".
		return "scene:" + scene.ToString() + " next_scene:" + next_scene.ToString();
	}

	/// <summary>
	/// シーンをリセットする.
	/// </summary>
	private void finalize_scene()
	{
		//前のシーンの終了処理
		switch( scene ) {
			// Unlike update_scene_change, this leaves next_scene and b_scene_change untouched.
			case Scene.SELECT:	SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.OnFinalize();	break;
			case Scene.CREATE:	SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.OnFinalize();	break;
			default:																					break;
		}

		prev_scene = scene;
		scene = Scene.NONE;
	}

	/// <summary>
	/// 初期化したEntity類を破棄
	/// </summary>
	public void DestroyAll()
	{
		// The current scene is finalized before the managers' own DestroyAll runs and before their
		// instances are deleted.
		finalize_scene();
		SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.DestroyAll();
		SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.DestroyAll();

		SingletonDeletableMonoBehaviour<CharaCreateManager>.DeleteInstance();
		SingletonDeletableMonoBehaviour<CharaSelectManager>.DeleteInstance();
		SingletonDeletableMonoBehaviour<CharaModelChangeManager>.DeleteInstance();
		SingletonDeletableMonoBehaviour<CharaCreatePlayerCtrl>.Instance.Uninit();	//中で自身が削除されるため
		SingletonDeletableMonoBehaviour<CharaCreatePlayerCtrl>.DeleteInstance();	//削除
		SingletonDeletableMonoBehaviour<CharaParamManager>.DeleteInstance();
	}

	//選択に必要な一連のリクエストにかかる事務処理待ち
	bool is_retain_player_wait;
	//対象選択に必要な一連のリクエストフラグ
	SelectWaitState select_wait_state;

	/// <summary>
	/// Set by DefaultRetainPlayerReq and cleared in change_next_scene. While it is set,
	/// update_default_retain_player keeps the screen faded out.
	/// </summary>
	bool is_default_retain_player;

	/// <summary>
	/// Request Initialize.
	/// </summary>
	public void RetainPlayerReq()
	{
		// Repeated requests while the chain is running are ignored.
		if( is_retain_player_wait ) {
			return;
		}

		is_retain_player_wait = true;
		// The state is expected to be None here (Start and change_next_scene set it), so this
		// moves to WaitSelected.
		next_select_wait_state();
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
	}

	/// <summary>
	/// 対象キャラクター未選択時の事務処理
	/// </summary>
	public void DefaultRetainPlayerReq()
	{
		// Resets the player controller, loads the model for the selected player ID and sex, and
		// selects slot 0 before the request chain starts.
		SingletonDeletableMonoBehaviour<CharaCreatePlayerCtrl>.Instance.Init();
		SingletonDeletableMonoBehaviour<CharaModelChangeManager>.Instance.ModelChange( SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.selectPlayerID, SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam.sexType );
		SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.SetSelectSlotIndex( 0 );

		RetainPlayerReq();

		// FadeOut with zero time covers the screen immediately while loading is shown.
		SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut( 0f );
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();

		is_default_retain_player = true;
	}

	/// <summary>
	/// 対象キャラクター未選択時の事務処理
	/// </summary>
	private void update_default_retain_player()
	{
		if( ! is_default_retain_player ) {
			return;
		}

		// Any fade animation that starts while this flag is set is cut short by an instant
		// fade-out, so the screen stays covered.
		if( SingletonMonoBehaviour<UIFadeManager>.Instance.IsAnimation() ) {
			SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut( 0f );
		}
	}

	/// <summary>
	/// Updates the retain player.
	/// </summary>
	public void update_retain_player_wait()
	{
		if( ! is_retain_player_wait ) {
			return;
		}

		// Each case returns until its condition holds. Passing a case falls through to
		// next_select_wait_state.
		switch( select_wait_state )
		{
			//選出終了or選出失敗待ち
			case SelectWaitState.WaitSelected:
				if( !SingletonDeletableMonoBehaviour<CharaSelectCommManager>.Instance.isFinishedOrKickCharaSelect ) {
					return;
				}
				break;

			//インベントリ取得
			case SelectWaitState.WaitInventory:
				if( !SingletonDeletable<InventoryCommManager>.Instance.isFinishInventoryReq ) {
					return;
				}
				break;

			//ステータス情報取得
			case SelectWaitState.WaitStatus:
				if( !SingletonMonoBehaviour<PlayerStatusManager>.Instance.isRequestReceive ) {
					return;
				}
				break;
			//フェンリルクレジット情報取得
			case SelectWaitState.WaitTaldavexCredit:
				if( !SingletonMonoBehaviour<CreditManager>.Instance.isTaldavexCreditRequestRecieved ) {
					return;
				}
				break;
			case SelectWaitState.WaitMissionList:
				if( !SingletonMonoBehaviour<MissionCommManager>.Instance.isRecvMissionList ) {
					return;
				}
				break;
			//スロット共通設定
			case SelectWaitState.WaitItemSlot:
				// WaitItemSlot has no condition, so the chain moves past it on the frame after
				// InitSlotConfig is called.
				break;
			case SelectWaitState.WaitLoadModel:
				//モデルのLoad終了待ち
				if( SingletonDeletableMonoBehaviour<CharaModelChangeManager>.Instance.isLoadEnd == false ) {
					return;
				}
				break;
			default:
				// None and ChangeNextScene never advance from here.
				return;
		}
		
		next_select_wait_state();
	}

	/// <summary>
	/// 順次進める
	/// </summary>
	private void next_select_wait_state()
	{

		// Example: from WaitStatus (3) the value becomes WaitTaldavexCredit (4), and that step's
		// request is sent.
		select_wait_state = (SelectWaitState)( ( int )select_wait_state + 1 );
		// Each case sends the request that the same state waits for in update_retain_player_wait.
		switch( select_wait_state )
		{
			//選出終了or選出失敗待ち
			case SelectWaitState.WaitSelected:
				// Nothing is sent here. The result of the selection is awaited.
				break;

			//インベントリ取得
			case SelectWaitState.WaitInventory:
				// The selected character's parameters are copied to GameManager before the
				// inventory request.
				SingletonMonoBehaviour<GameManager>.Instance.SetCharaParam( SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam );
				SingletonDeletable<InventoryCommManager>.Instance.InventoryListReq( InventoryCommManager.InventoryListReqType.All, false );
				break;

			//ステータス情報取得
			case SelectWaitState.WaitStatus:
				SingletonMonoBehaviour<PlayerStatusManager>.Instance.RequestRefleshStatus();
				break;
			//フェンリルクレジット情報取得
			case SelectWaitState.WaitTaldavexCredit:
				SingletonMonoBehaviour<CreditManager>.Instance.TaldavexCreditDataReq();
				break;
			case SelectWaitState.WaitMissionList:
				SingletonMonoBehaviour<MissionCommManager>.Instance.MissionListReq();
				break;
			//スロット共通設定
			case SelectWaitState.WaitItemSlot:
				SingletonMonoBehaviour<GameManager>.Instance.InitSlotConfig();
				break;
			case SelectWaitState.WaitLoadModel:
				// Nothing is sent here. The step waits for the model load that
				// DefaultRetainPlayerReq or other callers started.
				break;
			//一進待ち終了、シーン変更
			case SelectWaitState.ChangeNextScene:
				// The flag is set before the transition starts, so code reacting to the transition
				// already sees the selection as complete.
				isPlayerSelectComp = true;
				change_next_scene();
				break;
		}
	}


	/// <summary>
	/// 次のシーンへ遷移
	/// </summary>
	private void change_next_scene()
	{
		// Returning the chain to None lets a later RetainPlayerReq start again from WaitSelected.
		select_wait_state = SelectWaitState.None;
		SingletonMonoBehaviour<SoundManager>.Instance.StopBGM( fadeout_time, true );
		is_retain_player_wait = false;
		is_default_retain_player = false;

		SingletonMonoBehaviour<UILoadingManager>.Instance. Hide();

		SingletonMonoBehaviour<SkillMenuManager>.Instance.SetCharacterDirtyFlag( true );

		// In the tutorial, the screen is blacked out at once and TutorialClear runs. On success
		// tutorial.SceneChange continues, and on failure send_request_fail is called.
		if( tutorial.isEnableTutorial ) {

			SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut( 0f );

			OrderCommon.TutorialClear( 

				() => {
					tutorial.SceneChange();
				},
			
				() => {
					send_request_fail();
				}
				
			);

		} else {

			// Otherwise, after the fade-out the requests run one inside another: control player,
			// then party comeback, then order comeback. Briefing is loaded only when the order
			// callback reports false.
			StartCoroutine( fade_out( 

				() => {
	
					//プレイヤー権限の取得
					SingletonMonoBehaviour<GameManager>.Instance.AttachControllPlayer();
					//パーティ情報取得
					SingletonMonoBehaviour<PartyManager>.Instance.ComebackReq( 
						
						() => {
							//オーダ情報取得
							SingletonMonoBehaviour<OrderManager>.Instance.ComebackReq(
								
								( bool _is_change_scene ) => {
									if( !_is_change_scene ) { 
										SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene( Scenes.Briefing, SceneManager.ChangeType.Normal );
									}
								}
							);
						}
					);
				}
			) );

		}
	}

	/// <summary>
	/// Starts a fade-out and yields each frame while it animates. It then waits one more frame
	/// before invoking the callback.
	/// </summary>
	private IEnumerator fade_out( Action _callback )
	{
		SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut( fadeout_time );
		while( SingletonMonoBehaviour<UIFadeManager>.Instance.IsAnimation() ) {
			yield return null;
		}

		yield return null;
		_callback();
	}

	private bool is_once_log;
	/// <summary>
	/// Created in Start. BeginSceneChange and change_next_scene both read it.
	/// </summary>
	private TutorialCharacterSelect tutorial;

	/// <summary>
	/// server向けのチュートリアル処理に失敗
	/// </summary>
	private void send_request_fail()
	{
	}
}
