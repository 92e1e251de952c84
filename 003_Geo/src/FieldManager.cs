/*
 * Runs one field session as a singleton MonoBehaviour. InitializeCoroutine first works out which
 * field set to enter and creates the per-field managers. It then loads the minimap, field model,
 * placed objects, NPCs, navigation data, effects, sounds and enemy resources one step at a time,
 * waiting a frame at a time until each load reports done, before entering the field on the server
 * and setting up UI, graphics and BGM. While the field is live, Update polls change points, NPC
 * talk range and event areas, and network handlers feed traps, AOEs and gather points into their
 * managers. Walking onto a change point sends a field-enter request whose callbacks either switch
 * scenes or show an error dialog, and FinalizeCoroutine tears everything down in two passes.
 */
using System.Collections;
using System.Collections.Generic;
using Geo;
using Geo.Common;
using Geo.Common.Packet;
using Geo.MasterData;
using Navigation = Geo.Common.Navigation;
using UnityEngine;




/// <summary>
/// Static members check IsEntityInstance before touching Instance, so callers get neutral values
/// (an invalid field id, NotStaying, false) when no field manager exists.
/// </summary>
public class FieldManager : SingletonDeletableMonoBehaviour<FieldManager>
{
	/// <summary>
	/// Joined with the prefab name from FieldDataManager in request_load_field_model to build the
	/// field model's resource path.
	/// </summary>
	const string path_directory = "Models/Map/";

	/// <summary>
	/// Shared by init_bgm when starting the field BGM and by FinalizeCoroutine when stopping it, so
	/// the fade in and the fade out use the same length.
	/// </summary>
	const float BGM_FADE_TIME = 1.0f;

	/// <summary>
	/// Passed to the FieldNavigationData constructor as its triangle cost, with the AABB cost below
	/// as the second argument.
	/// </summary>
	const float COLLISION_COST_TRIANGLE = 1.4f;
	const float COLLISION_COST_AABB = 0.6f;

	/// <summary>
	/// The path id is padded to four digits and followed by the size suffix from get_size_str; for
	/// example path id 7 with AREA_1100 gives Data/NavigationData/Navigation_0007_apc.
	/// </summary>
	const string NAVIGATION_DATA_PATH = "Data/NavigationData/Navigation_{0:0000}_{1}";

    /// <summary>
    /// Keys almost every FieldDataManager lookup in this class; setup_field_settings sets it either
    /// from the spawn point or from current_field_id when that id is on a field.
    /// </summary>
    ushort current_field_set_id;

    /// <summary>
    /// Filled by set_change_point and checked against the player every frame in
    /// update_field_change_point.
    /// </summary>
    List<FieldChanger> list_field_change_point = new List<FieldChanger> ();
    List<FieldEventArea> list_event_area = new List<FieldEventArea>();
    /// <summary>
    /// Holders kept so FinalizeCoroutine can Dispose them; only load_field_callback adds to this
    /// list.
    /// </summary>
    List<ResourceHolder> loaded_resource_list = new List<ResourceHolder>();

	/// <summary>
	/// Set by load_field_callback once the model is instantiated; InitializeCoroutine waits on it.
	/// </summary>
	bool is_end_load_field_model;
    GameObject field_model_object;
    /// <summary>
    /// True while a field change request is in flight or has been accepted; while set, it stops
    /// change point checks and makes OnRelogin return false.
    /// </summary>
    bool field_change_flg = false;

    /// <summary>
    /// Read through FieldAccessManager on every access rather than being stored here.
    /// </summary>
    IFieldEntrantController field_entrant_controller
    {
        get { return FieldAccessManager.Instance.fieldEntrantController; }
    }

	FieldId current_field_id;
	/// <summary>
	/// Taken from the entrant controller in setup_field_settings; it is Invalid when the field was
	/// reached through a party or order jump.
	/// </summary>
	FieldPlayerSpawnID player_spawn_id = FieldPlayerSpawnID.Invalid;

    GatherPointManager  gather_point_manager;   //採集ポイント管理クラス
    AreaOfEffectManager aoe_manager;
    TrapManager trap_manager;   //トラップ管理クラス
    EffectPlayScheduler effect_play_scheduler;  //エフェクト再生予約クラス

    VolumeCollisionManager volume_collision_manager;    //当たり判定に使用できる Volume を管理します

    PlaceableFieldObjectManager placeable_field_object_manager;

	/// <summary>
	/// Multicast delegate built by AddCallbackFieldEventArea and invoked every frame with the event
	/// area the player stands in.
	/// </summary>
	CallbackFieldEventArea callback_field_event_area = null;

	/// <summary>
	/// Created and loaded for the AREA_1100 agent size only; exposed through
	/// GetFieldNavigationDataAPC.
	/// </summary>
	FieldNavigationData field_navigation_data_apc;

	/// <summary>
	/// Set from the mission in setup_field_settings; when true, server entry is skipped,
	/// isFieldEnterd reports true, isFailureFieldEntrant reports false and OnRelogin returns true
	/// at once.
	/// </summary>
	bool			is_local_instance;

	/// <summary>
	/// Stored only after the loads finish, so FinalizeCoroutine unloads exactly the ids that were
	/// loaded; both stay null if initialization never got that far.
	/// </summary>
	int[]			loaded_se_ids;
	string[]		loaded_effect_names;

	/// <summary>
	/// Set first thing in FinalizeCoroutine so Update stops touching managers that are being torn
	/// down.
	/// </summary>
	bool is_start_delete;

	/// <summary>
	/// Returns the exact field id when it is on a field; otherwise it builds a permanence id from
	/// the field set id, which may have come only from the spawn point in setup_field_settings.
	/// </summary>
	public static FieldId CurrentFieldId()
	{
		if( false == IsEntityInstance ){
			return FieldId.InvalidFieldId;
		}
		if( Instance.current_field_id.IsOnField ){
			return Instance.current_field_id;
		}
		return FieldId.CreatePermanenceFieldId( Instance.current_field_set_id );
	}


	/// <summary>
	/// With an instance present there are only two answers: BattleField when master data marks the
	/// current field set as a battle field, City in every other case.
	/// </summary>
	public static StayingFieldType StayingField
	{
		get
		{
			if( false == IsEntityInstance ){
				return StayingFieldType.NotStaying;
			}
			if( Instance.IsBattleField() ){
				return StayingFieldType.BattleField;
			}
			return StayingFieldType.City;
		}
	}

	public static bool IsFieldEnterd
	{
		get{
			if( false == IsEntityInstance ){
				return false;
			}
			return Instance.isFieldEnterd;
		}
	}

	/// <summary>
	/// True only when the entrant controller's field id matches the one this manager loaded and the
	/// controller reports entry, so an entry into some other field does not count.
	/// </summary>
	public bool isFieldEnterd
	{
		get{
			if( true == is_local_instance ){
				return true;
			}
			return (current_field_id == field_entrant_controller.fieldId) &&
					field_entrant_controller.isEntered;
		}
	}

	/// <summary>
	/// Local instances never fail entry because they never contact the server.
	/// </summary>
	public bool isFailureFieldEntrant
	{
		get{
			if( is_local_instance ){
				return false;
			}
			return field_entrant_controller.error;
		}
	}

	public bool isFinishInitialize
	{
		get;
		private set;
	}

	public int HitNpcId{
		get;
		private set;
	}

	/// <summary>
	/// Looked up in FieldDataManager for the current field set on every access.
	/// </summary>
	public bool isImmediateReviveField
	{
		get{
			return FieldDataManager.Instance.IsImmediateReviveField( current_field_set_id );
		}
	}

	//---------------------------------------------------------------------------------------

	void Awake()
	{
        SetParent("GameManager");
	}


	/// <summary>
	/// Order per frame: change points, NPC talk range and event areas are polled first, then the
	/// AOE, trap and effect scheduler managers are ticked.
	/// </summary>
	void Update()
	{
		if( true == is_start_delete ){
			return;
		}
        // This runs before InitializeCoroutine has finished, so the change point and event area
        // lists are empty until set_change_point and set_event_area fill them near the end of
        // initialization.
        update_field_change_point();
		update_npc();
		update_field_event_area();

        //エリアオブエフェクトの更新
        aoe_manager.Update();

		//トラップの更新
		trap_manager.Update();
		
		//EffectPlaySchedulerの更新
		effect_play_scheduler.Update();
	}

	//----------------------------------------------------------------------------------------

	public IEnumerator InitializeCoroutine()
	{
		// Cleared so anyone polling isFinishInitialize waits for this run; it only becomes true at
		// the very end, and a failed field entry leaves it false.
		isFinishInitialize = false;
		// Creates the field singletons (comm, text, link gauge, enemy, NPC, shadow, talk, lock-on,
		// visibility restriction and order managers) and the plain manager objects; everything
		// below and Update depend on them existing.
		create_managers();

		Field3DCommManager.Instance.SetupCommReceiveEvent();

		// Player updates stay stopped through loading; playerController.InitField3D near the end
		// sets the player up for the field.
		GameManager.Instance.playerController.StopPlayerUpdate();

		// Decides the destination in priority order: a pending party jump, then a pending order
		// jump, then the entrant controller's spawn point and field id. Every later step reads
		// current_field_set_id, so this must come first.
		setup_field_settings();
		load_minimap();
        while (!UIBtlMinimap.Instance.isLoadEnd)
        {
			yield return null;
        }
        // The minimap must be initialized before set_change_point, which places change point
        // labels and icons on it.
        UIBtlMinimap.Instance.Initialize( current_field_set_id );

		// フィールド読み込み.
		request_load_field_model( current_field_set_id );
		while( false == is_end_load_field_model ){
			yield return null;
		}
		
		//フィールドに存在するオブジェクトの生成
        placeable_field_object_manager.Create( current_field_set_id );
        while(!placeable_field_object_manager.IsEndCreate())
        {
            yield return null;
        }

		// npcの生成
		create_npcs();
		while( false == is_end_create_npc() ){
			yield return null;
		}

		//ナビゲーションファイルの読み込み開始
		request_async_read_apc_navigation_file( current_field_set_id );
		while( false == is_finished_read_apc_navigation_file() ){
			yield return null;
		}
		
		// エフェクトコモンロード開始.
		EffectManager.Instance.LoadCommonEffects();
		while( false == EffectManager.Instance.IsEndLoadCommonEffects() ){
			yield return null;
		}

		// エフェクト先読みファイルを実際に読む
		if( null != GameManager.Instance.playerController ){
			GameManager.Instance.playerController.HitEffectController.PrePlayEffect();
		}

		// サムネが確定していないバフの先読みファイルを実際に読む
		{
			PlayerAttackStatus _dust = new PlayerAttackStatus();
			_dust.Status.Refresh( PlayerStatusSet.RefreshType.REFRESH_STATUS, new VolatileCondition( ), _dust.Level );

			List<string> _list_buff_effect = new List<string>();
			
			// Every buff effect name from master data is requested, and the wait below covers the
			// whole set at once.
			foreach( string _effect_name in MasterDataManager.activeBuffData.listEffectName ){
				EffectManager.Instance.LoadResource( _effect_name );
				_list_buff_effect.Add( _effect_name );
			}
			
			string[] _buff_effect_names = _list_buff_effect.ToArray();
			while( false == EffectManager.Instance.IsEndLoadEffects( _buff_effect_names ) ){
				yield return null;
			}
        }

		Effect2DManager.Instance.LoadFieldEffects();
		while( false == Effect2DManager.Instance.IsEndLoadEffects() )
		{
			yield return null;
		}
		
		// se管理クラスに起動と終了を伝えます
		EnemyCommonSEList.StartLoadSe();
		while( false == EnemyCommonSEList.IsEndLoadSe() ){
			yield return null;
		}

		PlayerCommonSEList.StartLoadSe();
		while( false == PlayerCommonSEList.IsEndLoadSe() ){
			yield return null;
		}
		
		EnemyID[] _enemy_ids = FieldDataManager.Instance.GetAllEnemyIdsInField( current_field_set_id );
		EnemyManager.Instance.RegisterPopEnemyIds( _enemy_ids );
		// 現在の敵IDからリソース情報を作成しキャッシュする
        EnemyManager.Instance.RequestLoadAllEnemyResources();
		while( false == EnemyManager.Instance.IsEndLoadAllEnemyResources() ){
			yield return null;
		}
		
		// Requests arms form effects for both weapon slots and effects and SE for both bullet
		// slots.
		request_load_own_player_resource();
		while( false == is_load_end_own_player_resource() ){
			yield return null;
		}

		GameManager.Instance.playerVoiceManager.StartLoad();
		while( false == GameManager.Instance.playerVoiceManager.IsEndLoad() )
		{
			yield return null;
		}
		
		// 地面エフェクトとSEのデータ読み込み.
		GroundEffectUtility.GROUND_TYPE[] _ground_types = find_ground_types();
		int[] _se_ids = MasterDataManager.groundSeData.GetGroundSeIds( _ground_types );
		request_load_ground_se( _se_ids );
		while( false == is_load_end_ground_se( _se_ids ) ){
			yield return null;
		}
		loaded_se_ids = _se_ids;

		string[] _effect_names = MasterDataManager.groundEffectData.GetGroundEffectNames( _ground_types );
		request_load_ground_effect( _effect_names );
		while( false == is_load_end_ground_effect( _effect_names ) ){
			yield return null;
		}
		loaded_effect_names = _effect_names;
		
		// フィールド突入処理
		if( true == is_local_instance ){
			Field3DCommManager.Instance.PreDeleteInstance();
			Field3DCommManager.DeleteInstance();
		}
		else{
			yield return StartCoroutine( start_field_entrant_coroutine() );

			// On failure the error dialog runs to completion and the coroutine ends here, so UI,
			// graphics, BGM and tutorial setup never run and isFinishInitialize stays false.
			if( isFailureFieldEntrant ){
				bool _is_field_full = FieldAccessManager.Instance.fieldEntrantController.isFilledField;
				yield return StartCoroutine( failure_field_entrant_dialog( _is_field_full ) );
				yield break;
			}
		}

		// 敵の生成待ち.
		PlayerStatusManager.Instance.RequestRefleshBuff();
		
		// Enemy creation is awaited only after field entry, which is what starts it.
		while( false == EnemyManager.Instance.isCreateFinished ){
			yield return null;
		}

        //チュートリアルUIの生成
        UIBtlInstructionManager.Instance.CreateInstructionRoot();

		// フィールド初期化処理
		initialize_ui();

        MissionManager.Instance.InitField3D();
        //チェンジポイントの情報をセット
        set_change_point();
        //イベントエリアの情報をセット
        set_event_area();

		// Applies bloom, the camera far clip, ambient light and fog from field master data, then
		// registers the scene's lights.
		setup_graphics();

		// BGMをフィールドに合わせて変更
        init_bgm();

		//自プレイヤーの初期化
		GameManager.Instance.playerController.InitField3D();
		GameManager.Instance.playerCamera.InitField3D();
		GameManager.Instance.aragamiBulletController.InitField3D();

        //オーダー管理クラスのフィールド初期化
        if(FieldOrderManager.IsEntityInstance == true)
        {
            FieldOrderManager.Instance.InitField3D();
        }
        //受信中のミッション情報をクリア
        MissionManager.Instance.InitalizeRecievingMissionId();

        // 初期化完了.
        isFinishInitialize = true;
        // Called only after isFinishInitialize is true, so a tutorial never starts on a
        // half-loaded field.
        StartTutorial();
	}

    /// <summary>
    /// A tutorial starts only when the field set id matches one of three values and the saved
    /// checkpoint equals the step expected there; for example field set 53 with checkpoint
    /// CompleteOrder starts TutorialId_08, while any other field set id starts nothing.
    /// </summary>
    private void StartTutorial()
    {
        if (current_field_set_id == 52)
        {
            if (PlayerPrefsManager.Instance.GetTutorialCheckPoint() == GameParameter.TutorialCheckPoint.CompleteBrefingOrder)
            {
                TutorialManager.Instance.BeginTutorial(TUTORIAL_ID.TutorialId_06);
            }
        }
        else if (current_field_set_id == 53)
        {
            if (PlayerPrefsManager.Instance.GetTutorialCheckPoint() == GameParameter.TutorialCheckPoint.CompleteOrder)
            {
                TutorialManager.Instance.BeginTutorial(TUTORIAL_ID.TutorialId_08);
            }
        }
        else if ( current_field_set_id == 3 )
        {
            if (PlayerPrefsManager.Instance.GetTutorialCheckPoint() == GameParameter.TutorialCheckPoint.CompleteArmsCraft)
            {
                TutorialManager.Instance.BeginTutorial(TUTORIAL_ID.TutorialId_09);
            }
        }
    }

    /// <summary>
    /// Collapses all ground collision components of the field model into distinct types; five
    /// components typed A, A, B, A, B yield an array of two entries, in whatever order the HashSet
    /// copies them.
    /// </summary>
    private GroundEffectUtility.GROUND_TYPE[] find_ground_types()
    {
        GroundEffectCollision[] _ground_collisions = field_model_object.GetComponentsInChildren<GroundEffectCollision>();
        if (_ground_collisions == null )
        {
            return null;
        }

        HashSet<GroundEffectUtility.GROUND_TYPE> _type_set = new HashSet<GroundEffectUtility.GROUND_TYPE>();
        for( int i=0; i < _ground_collisions.Length; ++i )
        {
            _type_set.Add(_ground_collisions[i].GroundType);
        }

        GroundEffectUtility.GROUND_TYPE[] _ground_types = new GroundEffectUtility.GROUND_TYPE[ _type_set.Count ];
        _type_set.CopyTo(_ground_types);

        return _ground_types;
    }

	/// <summary>
	/// Teardown in three stages: first the pre-delete of each manager and the stopping of player
	/// state, then the release of cached effects, sounds and held resources, and finally
	/// delete_managers.
	/// </summary>
	public IEnumerator FinalizeCoroutine()
	{
		is_start_delete = true;
		
		pre_delete_managers();

		// バフを破棄
		IPlayerBuffController _buff_controller = GameManager.Instance.playerController.GetOperationUnit<IPlayerBuffController>( OperationUnitType.BuffController );
		// Buffs and loop motions are stopped before StopPlayerUpdate, while the player
		// controller's operation units can still act on them.
		_buff_controller.StopAllBuff();

		// ループモーションを止める
		IPlayerLoopMotionEventController _loop_motion = GameManager.Instance.playerController.GetOperationUnit<IPlayerLoopMotionEventController>( OperationUnitType.LoopMotionEvent );
		_loop_motion.Cancel();

		// 処理を停める.
		GameManager.Instance.playerController.StopPlayerUpdate();

		// 他プレイヤーを消す
		FieldPlayerManager.Instance.ResetOtherPlayers();
		// Clears the received parameters of other players along with their objects, so the next
		// field starts without stale data.
		GameManager.Instance.receivedPlayersParamData.ClearAlldata();

		IPuppeteer _puppeteer = GameManager.Instance.playerController.GetOperationUnit< IPuppeteer >( OperationUnitType.Puppeteer );
		_puppeteer.DisposeEffectTimelineResource( GameManager.Instance.playerController.PlayerId );

		terminate_graphics();

        //チュートリアルUIの破棄
        UIBtlInstructionManager.Instance.DeleteInstructionRoot();

        //ナビゲーションの破棄
        UIBtlNavigationWindow.Instance.ClearNavigation();

        // キャッシュ系データを保持しているクラスRelease必須
        EffectManager.Instance.Release();
        Effect2DManager.Instance.Release();
        // Fades the BGM out over the same BGM_FADE_TIME used to fade it in.
        SoundManager.Instance.StopBGM(BGM_FADE_TIME, true);
        // ボイスの読み込み済みをクリア
        GameManager.Instance.playerVoiceManager.StartUnLoad();
        // SE管理クラスに終了を伝えます
        EnemyCommonSEList.StartReleaseSe();
        PlayerCommonSEList.StartReleaseSe();
        GameManager.Instance.playerCamera.ReleaseField3D();
        // 地面エフェクトとSE情報のデータ解放.
        unload_ground_se( loaded_se_ids );
        unload_ground_effect( loaded_effect_names );

		// Disposes every holder recorded by load_field_callback, then empties the list so a second
		// pass disposes nothing twice.
		for( int i=0; i < loaded_resource_list.Count; i++ ){
			loaded_resource_list[i].Dispose();
		}

		loaded_resource_list.Clear();
		
        // Deletes the singleton instances last, after every call above that still reaches them
        // through Instance.
        delete_managers();

		yield break;
	}

	public bool IsBattleField()
	{
        // Reads the battle flag of the current field set from master data; StayingField,
        // ChangeSkillPanels and the SE choice on field change depend on it.
        return FieldDataManager.Instance.GetIsFieldStateBattle( current_field_set_id );
	}

	// マネージャクラスのインスタンスを作成
	void create_managers()
	{
		// フィールド3D通信開始.
		Field3DCommManager.CreateInstance();

		// 文字情報管理.
		FieldTextManager.CreateInstance();
        // リンク用ゲージ管理
        LinkAidBarManager.CreateInstance();

		// 敵管理.
		EnemyManager.CreateInstance();

		// NPC管理.
		NpcManager.CreateInstance();
		
		// 影管理.
		ShadowManager.CreateInstance();
		
		// 会話管理.
		TalkManager.CreateInstance();

        //ロックオン対象管理
        LockonTargetManager.CreateInstance();

		//クリスタルの管理
		gather_point_manager = new GatherPointManager();

		//コリジョンvolumeの管理
		volume_collision_manager = new VolumeCollisionManager();

		//設置オブジェクト管理
        placeable_field_object_manager = new PlaceableFieldObjectManager();

        //エリアオブエフェクトの管理
        aoe_manager = new AreaOfEffectManager();

        //トラップの管理
        trap_manager = new TrapManager();

        //一定間隔でエフェクトを再生する管理の生成
        effect_play_scheduler = new EffectPlayScheduler();

        //出現制限管理
        VisibleResrictionManager.CreateInstance();

        //オーダー情報管理
        FieldOrderManager.CreateInstance();
	}

	/// <summary>
	/// First teardown pass: lets managers release their contents while their instances still exist.
	/// Field3DCommManager is checked first because a local instance already deleted it during
	/// initialization.
	/// </summary>
	void pre_delete_managers()
	{
		// 文字情報破棄.
		FieldTextManager.Instance.FinishDestroy();
        // リンク用ゲージ管理
        LinkAidBarManager.Instance.FinishDestroy();
		// フィールド3D通信破棄
		if( Field3DCommManager.IsEntityInstance ){
			Field3DCommManager.Instance.PreDeleteInstance();
		}
		// 敵管理インスタンス破棄.
		EnemyManager.Instance.PreDeleteInstance();

		// NPC管理インスタンス破棄.
		NpcManager.Instance.PreDeleteInstance();
		
		//TalkManager内のカメラ管理クラスの削除
		TalkManager.Instance.PreDeleteInstance();
		
		//クリスタルの破棄
		gather_point_manager.RemoveAll();

        //設置オブジェクトマネージャの破棄
        placeable_field_object_manager.PreDeleteInstance();

        //エリアオブエフェクトの破棄
        aoe_manager.Release();

		//トラップの破棄
		trap_manager.RemoveAll();

        //出現制限管理
        VisibleResrictionManager.Instance.FinishDestroy();

        //オーダー情報管理
        FieldOrderManager.Instance.FinishDestroy();
	}

	/// <summary>
	/// Second pass: deletes each singleton made in create_managers; the plain manager objects are
	/// not recreated here and are replaced by new ones on the next create_managers.
	/// </summary>
	void delete_managers()
	{
		// 文字情報削除.
		FieldTextManager.DeleteInstance();
        // リンク用ゲージ管理
        LinkAidBarManager.DeleteInstance();

		// フィールド3D通信破棄
		Field3DCommManager.DeleteInstance();

		// 敵管理削除.
		EnemyManager.DeleteInstance();

		// NPC管理削除.
		NpcManager.DeleteInstance();

		// 影管理削除.
		ShadowManager.DeleteInstance();

		// 会話管理削除.
		TalkManager.DeleteInstance();

        LockonTargetManager.DeleteInstance();

        VisibleResrictionManager.DeleteInstance();

        FieldOrderManager.DeleteInstance();
	}
	
	// field settings.

	void setup_field_settings()
	{
		// Jumpフラグ確認と設定取得
		if( PartyManager.Instance.isFieldJumpRequest ){
			// Party jump: the field id comes from the party request, which is then reset so it is
			// not taken again on the next load.
			current_field_id = PartyManager.Instance.jumpFieldId;
			PartyManager.Instance.ResetFieldJump();
			player_spawn_id = FieldPlayerSpawnID.Invalid;
		}
		else if( OrderManager.Instance.isFieldJumpRequest ){
			// Order jump: the same as the party case, but used only when no party jump is pending.
			current_field_id = OrderManager.Instance.jumpFieldId;
			OrderManager.Instance.ResetFieldJump();
			player_spawn_id = FieldPlayerSpawnID.Invalid;
		}
		else{
			// Normal entry: a valid spawn point decides the field set, and the entrant controller
			// supplies the field id and the mission decides local instance mode.
			player_spawn_id = field_entrant_controller.spawnId;

			if( player_spawn_id != FieldPlayerSpawnID.Invalid ){
				current_field_set_id = FieldDataManager.Instance.GetFieldSetIdFromSpawnPoint( player_spawn_id );
			}
			is_local_instance = MissionManager.Instance.isLocalInstanceMission;
			current_field_id = field_entrant_controller.fieldId;
            MissionManager.Instance.ResetReceiveMissionFieldId();
		}
		// An on-field id overrides any set id taken from the spawn point; in the jump cases this
		// is the only place current_field_set_id changes.
		if( current_field_id.IsOnField ){
			current_field_set_id = current_field_id.FieldSetId;
		}
	}

	// UI初期化
	void initialize_ui()
	{
		// スキルパネルのトランスペアレント更新タイミング初期化
		UIBtlSkillPanels.Instance.SetTransparentInit();
		
		// パネルを使用不可にしているフラグをリセット.
		IPlayerButtonEvent _button = GameManager.Instance.playerController.GetOperationUnit< IPlayerButtonEvent >( OperationUnitType.PlayerButtonEvent );
		// Clears input blocks left from the previous field, including the air flag, before the
		// skill panels are rebuilt.
		_button.ClearInvalidButton();
		_button.InvalidAir = false;
		
		ChangeSkillPanels();

		UIBtlBuffList.Instance.InitalizeField3D();
        //チャットウインドウの初期化
        UICommonChatWindow.Instance.InitWindowSize();
        //UIを表示にする
        UIBtlManager.Instance.Visible = true;
	}

	public bool OnRelogin()
	{
		// ローカルインスタンスのためサーバー通信は行わない.
		if( true == is_local_instance ){
			// Local instances have no server session to restore, so relogin counts as done.
			return true;
		}

		// While a field change is in flight there is no stable field to re-enter, so false is
		// returned.
		if( true == field_change_flg ){
			return false;
		}

		// まだ入場処理が完了していない.
		if( false == field_entrant_controller.isAlreadyEntered ){
			return false;
		}
		
		FieldId _field_id = CurrentFieldId();
		GameParameter.ArmsModeType _arms_mode = GameManager.Instance.playerController.armsMode;

		// Re-sends entry for CurrentFieldId with the player's current arms mode and returns what
		// RetryEntrant reports.
		return field_entrant_controller.RetryEntrant( _field_id, _arms_mode );
	}

	// プレイヤー情報を見て、プレイヤーグラフィックを読み込む.
	void request_load_own_player_resource()
	{
		// Does nothing unless both the player controller and the character parameters exist.
		PlayerController _player = GameManager.Instance.playerController;
		if( null == _player ){
			return;
		}

		CharaParam _player_param = GameManager.Instance.charaParam;
		if( null == _player_param ){
			return;
		}

		request_load_own_player_arms_form( GameParameter.EquipPartsType.WeaponRight );
		request_load_own_player_arms_form( GameParameter.EquipPartsType.WeaponLeft );
		
		request_load_own_player_bullet( _player_param.GetEquipMasterID( GameParameter.EquipPartsType.BulletRight ) );
		request_load_own_player_bullet( _player_param.GetEquipMasterID( GameParameter.EquipPartsType.BulletLeft ) );
	}

	// 自プレイヤーの装備部位から、ブレードフォームを読み込み.
	void request_load_own_player_arms_form( GameParameter.EquipPartsType _parts_type )
	{
		// 装備IDから素材IDを検索.
		int _equip_item_id = GameManager.Instance.GetEquipMasterID( _parts_type );
		// Looks up the equipped item for the slot; an unknown id loads nothing, otherwise the arms
		// form effects of its category are loaded.
		ItemMasterData _equip_item = Singleton< ItemMasterDataManager >.Instance.Find( _equip_item_id );
		if( null == _equip_item ){
			return;
		}

		EffectManager.Instance.LoadArmsFormEffects( _equip_item.ArmsFormCategory );
	}

	// 自プレイヤーリソースの読み込み終了判定.
	bool is_load_end_own_player_resource()
	{
		return true;
	}

	// 弾情報を読み込み.
	void request_load_own_player_bullet( int _equip_bullet_id )
	{
		// 弾を装備していない.
		if( 0 == _equip_bullet_id ){
			return;
		}

		// 装備している弾データ取得.
		ItemMasterData _item_master = Singleton< ItemMasterDataManager >.Instance.Find( _equip_bullet_id );
		// Either lookup failing means no effects or SE are loaded for this bullet.
		if( null == _item_master ){
			return;
		}
		PlayerProjectileEditMaster _projectile_editor = _item_master.EditProjectileMaster;
		if( null == _projectile_editor ){
			return;
		}
		
		// マズルエフェクト名取得.
		string _muzzle_effect_name = BulletEffectNameCreater.CreateMuzzleFlushName( _projectile_editor.ElementType );
		
		// 射撃エフェクト名の検索.
		if( false == string.IsNullOrEmpty( _muzzle_effect_name ) && 
			false == EffectManager.Instance.IsLoaded( _muzzle_effect_name ) ){

			EffectManager.Instance.LoadResource( _muzzle_effect_name );
		}

		// 弾ごとのエフェクトとSEを読み込み.
		for( int i=0; i < _projectile_editor.arrayProjectile.Length; ++i ){
			// Each projectile listed in the bullet's edit master gets its own effect and SE
			// preloaded.
			int _projectile_id = _projectile_editor.arrayProjectile[i].projectileId;
			load_bullet_effect_and_se( _projectile_id );
		}
	}

	// 弾のエフェクトとSE情報を読み込み.
	void load_bullet_effect_and_se( int _projectile_id )
	{
		// Projectile id 0 is treated as an empty slot.
		if( 0 == _projectile_id ){
			return;
		}

		PlayerProjectileMaster _projectile_data = MasterDataManager.projectileData.GetPlayerProjectileData( _projectile_id );
		if( null == _projectile_data ){
			return;
		}

		// 弾のエフェクト情報を先読み.
		if( false == EffectManager.Instance.IsLoaded( _projectile_data.EffectName ) ){
			EffectManager.Instance.LoadResource( _projectile_data.EffectName );
		}

		// 弾のSE情報を先読み.
		SoundManager.Instance.LoadResource( SoundManager.SoundType.SE, _projectile_data.SeId );		// 射撃SE
	}
	
	// MiniMap.
	void load_minimap()
	{
		// The map image follows the field model id, not the field set id; InitializeCoroutine
		// waits on isLoadEnd before initializing the minimap.
		FieldModelId _model_id = FieldDataManager.Instance.GetFieldModelId( current_field_set_id );
		UIBtlMinimap.Instance.SetMapImage( _model_id );
		UIBtlMinimap.Instance.LoadResource();
	}

	void setup_graphics()
	{
		// ブルーム有効.
		ImageEffectBloomOptimized.SetEnable( true );

		// ファークリップ設定
		GameManager.Instance.playerCamera.SetFarClip( FieldDataManager.Instance.GetCameraFarClip( current_field_set_id ) );

		// アンビエント設定.
		RenderSettings.ambientLight = FieldDataManager.Instance.GetAmbientColor( current_field_set_id );

		// フォグ設定.
		FieldDataManager.FogParamData _fog_param = FieldDataManager.Instance.GetFogParam( current_field_set_id );
		// Without fog data the RenderSettings fog values stay as they were; fogLength's x is the
		// start distance and its y is the end distance.
		if( null != _fog_param ){
			RenderSettings.fog = _fog_param.isFogUse;
			RenderSettings.fogMode = _fog_param.fogMode;
			RenderSettings.fogDensity = _fog_param.fogDensity;
			RenderSettings.fogStartDistance = _fog_param.fogLength.x;
			RenderSettings.fogEndDistance = _fog_param.fogLength.y;
			RenderSettings.fogColor = _fog_param.fogColor;
		}
		
		// フィールドシーンに存在するライトをLightManagerに登録する
		LightManager.Instance.SearchLightSceneAndAddLight();
	}

	void terminate_graphics()
	{
		// UIを非表示にする
		UIBtlManager.Instance.Visible = false;
		// Hides the UI, turns off bloom and unloads the minimap, reversing setup_graphics and
		// initialize_ui.
		ImageEffectBloomOptimized.SetEnable( false );
		UIBtlMinimap.Instance.UnloadMap();
	}

	void create_npcs()
	{
		// Asks NpcManager to create each NPC the master data lists for this field set; completion
		// is checked by is_end_create_npc.
		NpcData[] _create_npc_datas = FieldDataManager.Instance.GetAllNpcDatasInField( current_field_set_id );

		for( int i=0; i < _create_npc_datas.Length; i++ )
		{
			NpcManager.Instance.CreateNpc( _create_npc_datas[i] );
		}
		
	}

	bool is_end_create_npc()
	{
		// Queries the list again on each poll and returns true for a field with no NPCs.
		NpcData[] _create_npc_datas = FieldDataManager.Instance.GetAllNpcDatasInField( current_field_set_id );
		for( int i=0; i < _create_npc_datas.Length; ++i )
		{
			if( false == NpcManager.Instance.IsCreatedNpc( _create_npc_datas[i].Id ) ){
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Switches the talk button only when the touched NPC changes from the last frame, where id 0
	/// means no NPC. Starting from -1, a first frame at 0 sends TALK_OFF, 0 to 12 sends TALK_ON,
	/// and 12 to 12 sends nothing.
	/// </summary>
	void update_npc()
	{
		if( false == NpcManager.IsEntityInstance ){
			return;
		}

		int current_hit_npc_id = NpcManager.Instance.GetCurrentPlayerHitNpcId();

		//これは前回フレームと比べて会話範囲に入っているかどうかの判定に使用します
		if( current_hit_npc_id != save_check_hit_npc_talk_area )
		{
			if( current_hit_npc_id != 0 )
			{
                //話しかけボタンの有効化
				GameManager.Instance.buttonConfig.actionButtons.SwitchSkillPanelTalk( UIBtlSpritesManager.TalkType.TALK_ON );
			}
			else
			{
                //話しかけボタンの無効化
				GameManager.Instance.buttonConfig.actionButtons.SwitchSkillPanelTalk( UIBtlSpritesManager.TalkType.TALK_OFF );
			}
		}
		
		save_check_hit_npc_talk_area = current_hit_npc_id;
		// HitNpcId mirrors the latest touched NPC id, with 0 meaning none.
		HitNpcId = save_check_hit_npc_talk_area;
	}

    /// <summary>
    /// Starts at -1, a value GetCurrentPlayerHitNpcId is not expected to return, so the first frame
    /// always switches the talk button.
    /// </summary>
    int 		save_check_hit_npc_talk_area= -1;	//これは NPC と話してる時に一応保持しておきます

	// スキルアイコン変更
	public void ChangeSkillPanels()
	{
		// Battle fields get the panel for the current arms mode; cities always get the CITY page.
		if( IsBattleField() ){
			change_skill_panels_in_battle_field();
		}
		else{
			change_skill_panels_in_city();
		}

		//アイテムベルトが開かれているなら閉じる.
		if( ItemBeltManager.Instance.isOpen == true )
		{
			// Closes the item belt and opens the chat selector so every panel change leaves the UI
			// in the same state.
			ItemBeltManager.Instance.Close();
		}

		//セレクタが閉じられているなら開く.
		if( UICommonChatWindow.Instance.isActiveSelector != true )
		{
			UICommonChatWindow.Instance.SetActiveChatSelector( true );
		}
	}
	
	void change_skill_panels_in_battle_field()
	{
		// BLADE is the default, so any arms mode other than BLADE or GUN shows the blade page.
		UIBtlSpritesManager.PageType _page_type = UIBtlSpritesManager.PageType.BLADE;
		switch( GameManager.Instance.playerController.armsMode ){
		case GameParameter.ArmsModeType.BLADE:
			_page_type = UIBtlSpritesManager.PageType.BLADE;
			break;
		case GameParameter.ArmsModeType.GUN:
			_page_type = UIBtlSpritesManager.PageType.GUN;
			break;
		default:
			break;
		}
		
		GameManager.Instance.buttonConfig.actionButtons.SetPanels( _page_type );
	}

	void change_skill_panels_in_city()
	{
		GameManager.Instance.buttonConfig.actionButtons.SetPanels( UIBtlSpritesManager.PageType.CITY );
	}


	// フィールド読み込み.

	void request_load_field_model( ushort _field_set_id )
	{
		// The result arrives in load_field_callback; 0 is the kickback id handed back to it.
		string _request_path = path_directory + FieldDataManager.Instance.GetFieldPrefabName(_field_set_id);
		ResourceManager.Instance.LoadResourceAsync<GameObject>( _request_path , 0 , load_field_callback, ResourceManager.ResourceLocation.Auto );
	}

	void load_field_callback( ResourceHolder _loaded_object , int _kickback_id ){

		GameObject _request_object = ResourceHolder.GetResource<GameObject>( _loaded_object );
		// A null resource returns before setting is_end_load_field_model and before recording the
		// holder.
		if( null == _request_object ){
			return;
		}

		loaded_resource_list.Add(_loaded_object);

		// The instance, not the loaded prefab, is what find_ground_types scans later.
		field_model_object = GameObject.Instantiate( _request_object ) as GameObject ;

		is_end_load_field_model = true;
	}

	// navigation 非同期読み込み.
	void request_async_read_apc_navigation_file( ushort _field_set_id )
	{
		// ナビゲーションファイルのパス生成
		int _path_id = FieldDataManager.Instance.GetPathId( _field_set_id );
		// Only the AREA_1100 size is loaded, so the path ends with "apc".
		string _size_str = get_size_str( Navigation.AgentSizeType.AREA_1100 );
		string _path = string.Format( NAVIGATION_DATA_PATH, _path_id, _size_str );

		// A new FieldNavigationData replaces any earlier one before the asynchronous load starts.
		field_navigation_data_apc = new FieldNavigationData( COLLISION_COST_TRIANGLE, COLLISION_COST_AABB );
		field_navigation_data_apc.LoadFromResourceAsync( _path );
	}

	// navigation 非同期読み込み終了判定.
	bool is_finished_read_apc_navigation_file()
	{
		// False until the navigation object exists, so polling before the request simply keeps
		// waiting.
		if( null == field_navigation_data_apc ){
			return false;
		}
		
		return field_navigation_data_apc.isEndResourceLoad;
	}

	//某enumに定義されている各サイズのファイル名の末尾を返す
	string get_size_str( Navigation.AgentSizeType _size_type )
	{
		// Maps each agent size to its file name suffix; a size not listed gives an empty string.
		switch( _size_type ){
		case Navigation.AgentSizeType.SMALL:
			return "S";
		case Navigation.AgentSizeType.MIDDLE:
			return "M";
		case Navigation.AgentSizeType.BIG:
			return "L";
		case Navigation.AgentSizeType.MIDDLE_TEST:
			return "LL";
		case Navigation.AgentSizeType.AREA_1100:
			return "apc";
		default:
			return string.Empty;
		}
	}

	public FieldNavigationData GetFieldNavigationDataAPC()
	{
		return field_navigation_data_apc;
	}



	//フィールド内のチェンジポイントの管理

	void set_change_point()
	{
		//掃除係
		for (int i = 0; i < list_field_change_point.Count; i++)
		{
			// Clears the points from the previous field before the list is refilled, so repeated
			// initialization does not stack duplicates.
			list_field_change_point[i].ClearAll();
		}
		list_field_change_point.Clear ();

		//新規登録
		FieldChanger[] _field_change_points = FieldDataManager.Instance.GetFieldChangePoint ( current_field_set_id );
		// A field with no change points leaves the list empty, and update_field_change_point then
		// finds nothing.
		if (_field_change_points == null) 
		{
			return;
		}
		
		for ( int i = 0; i < _field_change_points.Length; i++ ) 
		{
			FieldChanger _changer = _field_change_points[i];
			list_field_change_point.Add ( _changer );

            //ミニマップにTEXTとアイコンを表示
            UIBtlMinimap.Instance.SetAreaPoint(_changer.GetTextMeshPosition(), _changer.GetText(), _changer.minimapIconPosID);
        }
	}

	void update_field_change_point()
	{
		// No check while a change is pending, while the player is dead, or while the player's own
		// order is starting or getting ready.
		if( true == field_change_flg ){
			return;
		}

		// HPがゼロの時は処理しない.
		if( null != GameManager.Instance.playerController ){
			if( GameManager.Instance.playerController.IsDead ){
				return;
			}
		}

		// オーダー開始中は処理しない
		if(	OrderManager.Instance.isMyOrderStart ){
			return;
		}

		// オーダー準備中は処理しない
		if( OrderManager.Instance.isMyReady == true ){
			return;
		}

		// The first change point the player touches decides the result, and only it is acted on in
		// this frame.
		for (int i = 0; i < list_field_change_point.Count; i++) 
		{
			FieldPlayerSpawnID _hit_check_result = list_field_change_point[i].HitCheck( GameManager.Instance.player, 0.0f );
			if(_hit_check_result == FieldPlayerSpawnID.Invalid)
			{
				continue;
			}
			// While an order is enabled in the HimalayanBranch_Lobby field, only change points
			// that lead to HImalayanBranch_Business count; the others are skipped as if untouched.
			if(OrderManager.Instance.isEnable == true)
			{
				ushort field_set_id = CurrentFieldId().FieldSetId;

				FieldModelId _field_id = FieldDataManager.Instance.GetFieldModelId ( field_set_id );
				if (_field_id == FieldModelId.HimalayanBranch_Lobby)
				{
					ushort check_field_set_id = FieldDataManager.Instance.GetFieldSetIdFromSpawnPoint ( _hit_check_result );
					FieldModelId check_field_id = FieldDataManager.Instance.GetFieldModelId ( check_field_set_id );
					if (check_field_id != FieldModelId.HImalayanBranch_Business)
					{
						continue;
					}
				}
			}

			// Sends the request only on the first frame the player is on a point; standing still
			// afterwards does not resend it.
			if( false == is_staying_on_change_point ){
				is_staying_on_change_point = true;
				StartCoroutine( coroutine_request_field_change( _hit_check_result ) );
			}
			
			return;
		}

		// Reached only when no point is touched, so leaving every point allows a new request next
		// time.
		is_staying_on_change_point = false;
	}

	/// <summary>
	/// Set on entering a change point and cleared on leaving all of them.
	/// </summary>
	bool is_staying_on_change_point = false;

	// フィールド入場リクエストを送信.
	IEnumerator coroutine_request_field_change( FieldPlayerSpawnID _player_spawn_id )
	{
		// It sets field_change_flg before the request so the per-frame checks stop at once, and it
		// never yields, so everything runs inside StartCoroutine.
		if( _player_spawn_id == FieldPlayerSpawnID.Invalid ){
			yield break;
		}
		
		field_change_flg = true;

		FieldAccessManager.Instance.RequestFieldEnter( FieldId.InvalidFieldId, _player_spawn_id, callback_entrant_success, callback_entrant_fail );
		yield break;
	}

	public void callback_entrant_success()
	{
		// The spawn point confirmed by the server decides the new field set, used below only to
		// pick the SE.
		FieldPlayerSpawnID _enter_spawn_id = FieldAccessManager.Instance.fieldEntrantController.spawnId;

        // サブメニューが開いていたら閉じる
        if (SubMenuManager.Instance.isOpen)
        {
            SubMenuManager.Instance.ForceClose();
        }

		//メッセージボックスが開いていたら閉じる
		MessageBoxManager.Instance.Cancel();

		// SE choice: city to city plays the foot SE; any move involving a battle field on either
		// side plays the helicopter SE.
		ushort _new_field_set_id = FieldDataManager.Instance.GetFieldSetIdFromSpawnPoint( _enter_spawn_id );

		// 街 -> 街
		if( false == FieldDataManager.Instance.GetIsFieldStateBattle( current_field_set_id ) && 
			false == FieldDataManager.Instance.GetIsFieldStateBattle( _new_field_set_id ) ){
			// テレポートSE
			SoundManager.Instance.PlayOneShotSE( SoundManager.SE_BTL_MT_FOOT );
		}
		// それ以外
		else{
			// ゲート成功SE
			SoundManager.Instance.PlayOneShotSE( SoundManager.SE_BTL_MT_HELICOPTER );
		}

		// Set again here so on_field_change, reached through start_field_exit, passes its flag
		// check.
		field_change_flg = true;
					
		//新規Jump
		start_field_exit();
	}

	public void callback_entrant_fail()
	{
		// Shows the error dialog; whether the scene changes is decided when it is confirmed.
		bool _is_field_full = FieldAccessManager.Instance.fieldEntrantController.isFilledField;
		StartCoroutine( failure_field_entrant_dialog( _is_field_full ) );
	}

	IEnumerator failure_field_entrant_dialog( bool _is_field_full )
	{
		bool _is_finished = false;

		string _title = string.Empty;
		string _message = string.Empty;

		// A full field gets its own title and message; every other failure uses the generic field
		// entrant error.
		if( true == _is_field_full ){
			_title = Singleton< TextDataManager >.Instance.GetErrorText( WordsAndText.ErrorTextID.FilledFieldErrorTitle );
			_message = Singleton< TextDataManager >.Instance.GetErrorText( WordsAndText.ErrorTextID.FilledFieldErrorMessageFromField );
		}
		else{
			_title = Singleton< TextDataManager >.Instance.GetErrorText( WordsAndText.ErrorTextID.TitleError );
			_message = Singleton< TextDataManager >.Instance.GetErrorText( WordsAndText.ErrorTextID.FieldEntrantError );
		}

		DialogBoxParameter _parameter = new DialogBoxParameter( _title, _message );
		DialogBoxButtonParameter _button = new DialogBoxButtonParameter( Singleton< TextDataManager >.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Confirm ),
																		() => {
																			_is_finished = true;
                // フィールドからブリーフィングへ戻ります
																			if( ( false == _is_field_full && true == field_change_flg ) || false == field_change_flg ){
																				SceneManager.Instance.ChangeScene( Scenes.Briefing, SceneManager.ChangeType.Force );

                                // お知らせUIを消します
                                                                                if( FieldUIManager.IsEntityInstance ){
                                                                                        FieldUIManager.Instance.OnStartFieldExit();
                                                                                }
																			}

																			// Cleared in every case so change point checks
																			// resume after the dialog closes.
																			field_change_flg = false;
																		}, true );
		_parameter.AddButtonParameter( _button );
		ErrorDialogManager.Instance.CreateDialogBox( _parameter );
		
		// Waits until the button is pressed, so a caller yielding on this coroutine resumes only
		// after confirmation.
		while( false == _is_finished ){
			yield return null;
		}

		yield break;
	}

	public void AddCallbackFieldEventArea( CallbackFieldEventArea _add_callback )
	{
		// Combines delegates; removing the last one leaves the field null again, and
		// update_field_event_area checks for that.
		if( null == callback_field_event_area ){
			callback_field_event_area = _add_callback;
		}
		else{
			callback_field_event_area += _add_callback;
		}
	}

	public void RemoveCallbackFieldEventArea( CallbackFieldEventArea _remove_callback )
	{
		if( null == callback_field_event_area ){
			return;
		}
		callback_field_event_area -= _remove_callback;
	}
	
	void update_field_event_area()
	{
		// Runs every frame, and the callbacks receive Invalid when the player is in no event area.
		FieldEventAreaID _event_area_id = hit_check_event_area();
		if( null != callback_field_event_area ){
			callback_field_event_area( _event_area_id );
		}
	}

	/// <summary>
	/// The first area in list order that reports a hit wins; the check uses 10.0f as its second
	/// argument, whereas change points use 0.0f.
	/// </summary>
	FieldEventAreaID hit_check_event_area()
	{
		for (int i = 0; i < list_event_area.Count; i++) 
		{
			FieldEventAreaID _hit_check_result = list_event_area[i].HitCheck( GameManager.Instance.player, 10.0f );
			if( _hit_check_result != FieldEventAreaID.Invalid )
			{
				return _hit_check_result;
			}
		}

		return FieldEventAreaID.Invalid;
 	}

	
	void set_event_area()
	{
		//掃除係
		for (int i = 0; i < list_event_area.Count; i++)
		{
			// Areas from the previous field are cleared before the list is refilled.
			list_event_area[i].Clear();
		}
		list_event_area.Clear ();
		
		//新規登録
		FieldEventArea[] _field_event_areas = FieldDataManager.Instance.GetFieldEventArea ( current_field_set_id );
		for ( int i = 0; i < _field_event_areas.Length; i++ ) 
		{
			list_event_area.Add ( _field_event_areas[i] );
		}
	}


	//退室開始
	void start_field_exit()
	{
		// 切り替え処理を開始.
		on_field_change( true );
	}
	
	
	// シーン切り替え.
	void on_field_change( bool _is_success )
	{
		// A failed change only clears the flag; a successful one requires field_change_flg to
		// still be set before it changes the scene.
		if( false == _is_success ){
			field_change_flg = false;
			return;
		}
		
		if( false == field_change_flg ){
			return;
		}
		
		// シーン切り替えリクエスト.
		SceneManager.Instance.ChangeToField();

        // お知らせUIを消します
        if (FieldUIManager.IsEntityInstance)
        {
            FieldUIManager.Instance.OnStartFieldExit();
        }
	}


	//トラップ配置イベント受付
	public void OnReceiveTrapPopEvent(TrapPopEvent _trap_pop_event)
	{
		// Unpacks the event's three-float position, Y rotation and owner, then hands them to
		// trap_manager, which tracks the pop id for later removal.
		int _pop_id = _trap_pop_event.TrapId;
		int _master_id = _trap_pop_event.MasterId;
		Vector3 _position = new Vector3 (_trap_pop_event.Position [0], _trap_pop_event.Position [1], _trap_pop_event.Position [2]);			//生成ポジション（トラップの場合置いた人の足元）
		float _rotation_y = _trap_pop_event.RotateY;	//生成時の向き(Y軸回転)(単位：度）
		FieldObjectId _owner = _trap_pop_event.OwnerObjectId;		//設置者のオブジェクトID

		//設置（内部でIDを控えて、時間を制御する）
		trap_manager.Play ( _pop_id, _master_id, _position, _rotation_y, _owner );
	}
	

	//トラップ破棄イベント受け付け
	public bool OnReceiveTrapRemoveEvent(int _trap_pop_id)
	{
		 // Returns whatever trap_manager reports for the pop id.
		 return trap_manager.Remove ( _trap_pop_id );
	}


    //エリアオブエフェクトの配置イベント受付
    public bool OnReceiveAOEPopEvent(AOEPopEvent _aoe_pop_event)
    {
		// The first vector is the position and the second the direction, each built from three
		// floats.
		int _pop_id	= _aoe_pop_event.AOEId;
		int _master_id	= _aoe_pop_event.Masterid;
		Vector3 _pos = new Vector3( _aoe_pop_event.VectorValue1[0],  _aoe_pop_event.VectorValue1[1],  _aoe_pop_event.VectorValue1[2]);
		Vector3 _dir = new Vector3( _aoe_pop_event.VectorValue2[0],  _aoe_pop_event.VectorValue2[1],  _aoe_pop_event.VectorValue2[2]);
		//生成を決めたサーバー時間を渡します。AOE内はサーバー時間を使用しているので、
		//ローカル時間などを使用する場合は、各要素で時間を保持する必要があります。
		int _time	= _aoe_pop_event.TimeFromActivatedMSec;		
		int _user_object_id = _aoe_pop_event.UserObjectId;
		
		return aoe_manager.Pop( _pop_id, _master_id, _pos, _dir, _time, _user_object_id );
    }

    //エリアオブエフェクト破棄イベント受付
    public bool OnReceiveAOERemoveEvent(int _aoe_pop_id)
    {
        // Returns whatever aoe_manager reports for the pop id.
        return aoe_manager.Remove( _aoe_pop_id );
    }

	public void OnReceiveGatherPopEvent( GatherPopEvent _gather_pop_event )
	{
        // Walks every slot up to the event's maximum and creates a gather point only for slots
        // that GetGatherPoint reports as filled.
        int _max_gather_point = _gather_pop_event.MAX_GATHER_POINT;
        int point_id;
        float[] position;
        for ( int i = 0; i < _max_gather_point; ++i ) 
        {
            if ( false == _gather_pop_event.GetGatherPoint( i, out point_id, out position ) ) 
            {
                continue;
            }
            create_gather_point( point_id, new Vector3( position[0], position[1], position[2] ) );
        }
	}

	// 地面エフェクト系
	void request_load_ground_effect( string[] _effect_names )
	{
		// Only requests the loads; InitializeCoroutine polls is_load_end_ground_effect until each
		// one is done.
		for( int i=0; i < _effect_names.Length; ++i )
		{
			EffectManager.Instance.LoadResource( _effect_names[i] );
		}
	}

	void unload_ground_effect( string[] _effect_names )
	{
	}

	bool is_load_end_ground_effect( string[] _effect_names )
	{
		// Each name must report load end; an empty array counts as finished.
		for( int i=0; i < _effect_names.Length; ++i )
		{
			if( false == EffectManager.Instance.IsLoadEnd( _effect_names[i] ) )
			{
				return false;
			}
		}

		return true;
	}

	public void RequestGather( Vector3 _position )
	{
        int _point_id;
		// チェックに失敗したのなら処理を抜ける.
		if( false == FieldManager.Instance.GatherPointHitCheck( _position, out _point_id ) ){
			return;
		}

        // コリジョンを削除
        gather_point_manager.Remove( _point_id );
        // 適正距離だと判断できたので、相手に情報を送る.
        Field3DCommManager.SendGatherRequest( _point_id );
	}

	public bool GatherPointHitCheck( Vector3 _position, out int _gather_point_id )
	{
        // gather_point_manager returns 0 when no point is hit, which becomes false.
        _gather_point_id = gather_point_manager.HitCheck( _position );
        if (_gather_point_id == 0) return false;
        return true;
	}



    //プレイヤー・敵用

    public void RegisterHitVolume(Transform _hit_volume_root, int _id, bool _is_player)
    {
		// _hit_volume_root は null であって欲しくないケースでも
		// null 渡されて来ることがあるので、念のため null チェックを行う 
		if( null == _hit_volume_root ){
			return;
		}
        // Players and enemies are registered with the same call, told apart by _is_player, and
        // each kind is removed through its own call in RemoveHitVolume.
        volume_collision_manager.RegisterCollition( _hit_volume_root, _id, _is_player );     
    }

    public void RemoveHitVolume(int _id, bool _is_player)
    {
        if (_is_player)
        {
            volume_collision_manager.RemovePlayerCollisiton(_id);
        }
        else
        {
            volume_collision_manager.RemoveEnemyCollision(_id);
        }
    }

    public HitVolumeInfo CheckHitVolume(Transform _hit_transform)
    {
        // Returns the hit result that volume_collision_manager gives for the transform.
        return volume_collision_manager.CheckHit( _hit_transform );      
    }


	//エフェクト再生イベント用関数

	public void RegisterPlayEffectScheduler ( int _effect_id, float _interval_time_sec )
	{
		// Adds the effect to the scheduler that Update ticks every frame.
		effect_play_scheduler.RegisterEffect ( _effect_id, _interval_time_sec );
	}

	void init_bgm()
	{
		// The BGM id comes from master data for the current field set.
		int bgm_id = FieldDataManager.Instance.GetFieldBgmId ( current_field_set_id );
		SoundManager.Instance.PlayBGM ( bgm_id, BGM_FADE_TIME );
	}
	
	void request_load_ground_se( int[] _se_ids )
	{
		for( int i=0; i < _se_ids.Length; ++i )
		{
			// Each ground SE id is requested here; is_load_end_ground_se polls them until all are
			// loaded.
			SoundManager.Instance.LoadResource( SoundManager.SoundType.SE, _se_ids[i] );
		}
	}

	void unload_ground_se( int[] _se_ids )
	{
		// The ids are null when finalization runs before the ground SE step of initialization
		// finished.
		if( null == _se_ids ){
			return;
		}
		
		for( int i=0; i < _se_ids.Length; ++i ){
			SoundManager.Instance.UnloadSe( _se_ids[i] );
		}
	}

	bool is_load_end_ground_se( int[] _se_ids )
	{
		for( int i=0; i < _se_ids.Length; ++i )
		{
			// Any unloaded id keeps InitializeCoroutine waiting; an empty array is finished at
			// once.
			if( false == SoundManager.Instance.IsLoaded( SoundManager.SoundType.SE, _se_ids[i] ) )
			{
				return false;
			}
		}

		return true;
	}

	void create_gather_point( int _gather_point_id, Vector3 _position )
	{
		// 管理クラスへの登録処理.
		gather_point_manager.CreateGatherPoint( _gather_point_id, _position );
	}

	// 通信クラス起動待ち.
	IEnumerator start_field_entrant_coroutine()
	{
		// 再接続中はログイン処理が終わっていないので、再接続通信が終わるまで待ちます.
		while( true == NetworkManager.Instance.isReloginState ){
			// Waits until relogin is over first, since login is not complete during reconnection.
			yield return null;
		}

		// 接続完了を待ち、初期化を開始します.
		while( false == NetworkManager.Instance.isLoginAndWorldEntered ){
			yield return null;
		}

		// Attaches the received field data only after login and world entry are complete.
		FieldAccessManager.Instance.AttachReceivedData();
	}

	public static bool ExitFieldEntrant( ReqResTimeoutCallback _callback )
	{
		// Clears the entered flag when a field manager exists; the exit request below is sent
		// either way.
		if( FieldManager.IsEntityInstance ){
			// 入室中フラグをリセット.
			FieldManager.Instance.field_entrant_controller.ExitFieldEntrant();
		}

		// The exit is sent as a field entrant request with zero ids, BLADE and false; the result
		// of creating the timeout task is returned, with 10 as the task's timeout argument.
		FieldEntrantReq _request = new FieldEntrantReq( 0, 0, GameParameter.ArmsModeType.BLADE, false );
		return ReqResTimeoutTask.Create( _request, 10, _callback );
	}

	public bool IsExistRestoreTrap()
	{
		// Returns what trap_manager reports about restore traps.
		return trap_manager.IsExistRestoreTrap();
	}



}
