/*
 * Holds the controlled character's state for the whole game: its parameters and equipment, whether
 * a character is selected, the server's retained-player reply, and the own controller, camera and
 * mannequin created on demand. AttachControllPlayer reads the parameters and the stored reply, so
 * those should be set before it runs; it builds the controller, starts the async model load and
 * registers the player with the field manager. InitEquipSetting then applies each equipped part to
 * that controller. RequestLoadInitialData starts a coroutine that advances a step counter, which
 * IsEndLoadInitialData and GetLoadInitialDataProgress read.
 */
using System.Collections;
using UnityEngine;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.Player;

/// <summary>
/// ゲーム全体で共有するプレイヤー情報の管理
/// 操作キャラクターのパラメータ、装備、スロット設定、自キャラのコントローラとカメラ、マネキンを保持する
/// </summary>
public class GameManager : SingletonMonoBehaviour<GameManager>
{
	#region 定数

	/// <summary>自キャラのオブジェクト名</summary>
	private const string OWN_PLAYER_NAME = "OwnPC";

	/// <summary>初期データ読み込みの段階数( 自キャラのボイス、エフェクト、敵のアクション、アビスドライブ、瀕死メニュー )</summary>
	private const int LOAD_INITIAL_DATA_STEP = 5;

	#endregion

	#region 変数

	/// <summary>
	/// Replaced as a whole by SetCharaParam and InitializeOnTitle, so a reference taken earlier
	/// from charaParam keeps pointing at the old object.
	/// </summary>
	private CharaParam chara_param = new CharaParam();
	private EquipItemCollection equip_item_collection = new EquipItemCollection();
	private bool is_character_selected = false;
	/// <summary>
	/// Read only for its looks when the own model is created; while it is null, the model is
	/// created with null looks.
	/// </summary>
	private RetainPlayerRes retain_player_res = null;
	/// <summary>
	/// Without this flag, a fresh counter of 0 would still be read as a valid state; the flag keeps
	/// done and progress false or 0 until a request is made.
	/// </summary>
	private bool is_request_load_initial_data = false;
	/// <summary>
	/// Counts finished load steps from 0 up to LOAD_INITIAL_DATA_STEP.
	/// </summary>
	private int load_initial_data_step = 0;

	#endregion

	#region プロパティ

	/// <summary>操作キャラクターのパラメータ</summary>
	public CharaParam charaParam { get { return chara_param; } }

	/// <summary>操作キャラクターの性別</summary>
	public LooksParameters.SexTypeCode sexType { get { return chara_param.sexType; } }

	/// <summary>操作しているプレイヤーID</summary>
	public int controlPlayerId { get { return chara_param.playerId; } }

	/// <summary>操作キャラクターの名前</summary>
	public static string PlayerName
	{
		// Static, so it can be read without an instance check; it returns an empty string when no
		// instance exists.
		get { return IsEntity ? Instance.chara_param.Name : string.Empty; }
	}

	/// <summary>キャラクター選択が完了しているか</summary>
	public bool isCharacterSelected { get { return is_character_selected; } }

	/// <summary>自キャラのコントローラ</summary>
	public PlayerController playerController { get; private set; }

	/// <summary>自キャラのオブジェクト</summary>
	public GameObject player
	{
		get { return ( null == playerController ) ? null : playerController.gameObject; }
	}

	/// <summary>自キャラを映すカメラ</summary>
	public PlayerCamera playerCamera { get; private set; }

	/// <summary>メインカメラのオブジェクト</summary>
	public GameObject mainCameraGameObject
	{
		get
		{
			Camera main_camera = Camera.main;
			return ( null == main_camera ) ? null : main_camera.gameObject;
		}
	}

	/// <summary>メニュー用のマネキン</summary>
	public MannequinController mannequin { get; private set; }

	/// <summary>ボタン表示設定</summary>
	public ButtonConfig buttonConfig { get; private set; }

	/// <summary>エモートのスロット設定</summary>
	public SlotConfig slotConfig { get; private set; }

	/// <summary>アラガミバレット</summary>
	public AragamiBulletController aragamiBulletController { get; private set; }

	/// <summary>自キャラの戦闘ボイス</summary>
	public PlayerBattleVoiceEvent playerVoiceManager { get; private set; }

	/// <summary>他プレイヤーから受け取ったパラメータ</summary>
	public ReceivedPlayersParameter.DataManager receivedPlayersParamData { get; private set; }

	/// <summary>自キャラの装備</summary>
	public EquipItemCollection playerEquipItemCollection { get { return equip_item_collection; } }

	#endregion

	#region Unity

	private void Awake()
	{
		this.SetParent( "SysManager" );

		// These objects are made once here; InitializeOnTitle keeps them and only clears the
		// received-player data.
		buttonConfig				= new ButtonConfig();
		slotConfig					= new SlotConfig();
		aragamiBulletController		= new AragamiBulletController();
		playerVoiceManager			= new PlayerBattleVoiceEvent();
		receivedPlayersParamData	= new ReceivedPlayersParameter.DataManager();
	}

	#endregion

	#region 関数

	/// <summary>
	/// 操作プレイヤーIDか
	/// </summary>
	public static bool IsControlPlayerId( int _player_id )
	{
		// With no instance, no id can match, so this returns false rather than touching Instance.
		if( !IsEntity )
		{
			return false;
		}
		return Instance.controlPlayerId == _player_id;
	}

	/// <summary>
	/// タイトルに戻った時の初期化( キャラクター選択前の状態に戻す )
	/// </summary>
	public void InitializeOnTitle()
	{
		// The controller, camera and mannequin are left alone here; AttachControllPlayer creates
		// each one only when it is null.
		is_character_selected			= false;
		is_request_load_initial_data	= false;
		retain_player_res				= null;
		chara_param						= new CharaParam();
		equip_item_collection			= new EquipItemCollection();
		receivedPlayersParamData.ClearAlldata();
	}

	/// <summary>
	/// キャラクター選択完了
	/// </summary>
	public void OnCharacterSelected()
	{
		is_character_selected = true;
	}

	/// <summary>
	/// 選択したキャラクターのサーバー応答を保持する
	/// </summary>
	public void StoreRetainPlayerResData( RetainPlayerRes _retain_player_res )
	{
		retain_player_res = _retain_player_res;
	}

	/// <summary>
	/// 操作キャラクターのパラメータを設定
	/// </summary>
	public void SetCharaParam( CharaParam _chara_param )
	{
		chara_param = _chara_param;
	}

	/// <summary>
	/// スロット設定を操作プレイヤーの保存データで初期化
	/// </summary>
	public void InitSlotConfig()
	{
		// The stored player data for controlPlayerId is loaded ahead of both config setups; that
		// id comes from chara_param, so SetCharaParam should already have run.
		Singleton<PlayerPrefsManager>.Instance.LoadPlayerData( controlPlayerId );
		slotConfig.InitConfig();
		buttonConfig.actionButtons.SetSlotCurrent( controlPlayerId );
	}

	/// <summary>
	/// 現在の装備を設定
	/// </summary>
	public void SetCurrentEquip( GameParameter.EquipPartsType _parts_type, long _unique_id, int _master_id )
	{
		chara_param.SetEquipID( _parts_type, _unique_id, _master_id );
	}

	/// <summary>
	/// 装備中のユニークID
	/// </summary>
	public long GetEquipUniqueID( GameParameter.EquipPartsType _parts_type )
	{
		return chara_param.GetEquipUniqueID( _parts_type );
	}

	/// <summary>
	/// 装備中のマスターID
	/// </summary>
	public int GetEquipMasterID( GameParameter.EquipPartsType _parts_type )
	{
		return chara_param.GetEquipMasterID( _parts_type );
	}

	/// <summary>
	/// ボタンの見た目を初期化( 剣形態のスロット )
	/// </summary>
	public void InitButtonConfig()
	{
		buttonConfig.actionButtons.SetupDefault();
	}

	/// <summary>
	/// 自キャラのモデルに現在の装備を反映する( 装備の無い部位はデフォルトに戻す )
	/// </summary>
	public void InitEquipSetting()
	{
		// With no controller yet there is no model to dress, so nothing is applied.
		if( null == playerController )
		{
			return;
		}
		IPlayerModelController model_controller = playerController.GetOperationUnit<IPlayerModelController>( OperationUnitType.PlayerModelController );
		// Walks part indexes 0 to MAX - 1; MAX itself is the count, not a part.
		for( int i = 0; i < (int)GameParameter.EquipPartsType.MAX; i++ )
		{
			GameParameter.EquipPartsType parts_type = (GameParameter.EquipPartsType)i;
			ItemMasterData master_data = ItemMasterDataManager.Instance.Find( chara_param.GetEquipMasterID( parts_type ) );
			if( null == master_data )
			{
				// A master id with no data takes the removal path and skips building equip data.
				model_controller.RemoveAvatarEquip( parts_type );
				continue;
			}
			ReceivedPlayersParameter.EquipPartsData equip_data = new ReceivedPlayersParameter.EquipPartsData( parts_type, master_data );
			// Arms change the weapon model from category, form and model id; every other item type
			// goes to avatar equipment.
			if( GameParameter.ItemType.ARMS == equip_data.itemType )
			{
				model_controller.ChangeArms( equip_data.armsCategory, equip_data.armsFormCategory, equip_data.modelId );
			}
			else
			{
				model_controller.ChangeAvatarEquip( equip_data.avatarType, equip_data.modelId );
			}
		}
		// Runs once, after all parts are applied.
		playerController.SetDefaultArmsState();
	}

	/// <summary>
	/// ストーリーパートを開始する
	/// </summary>
	public void StartStoryPart( int _story_id, StoryPartSystemManager.StoryPartInitializeCallback _initialize_callback, StoryPartSystemManager.StoryPartFinalizeCallback _finalize_callback )
	{
		SingletonDeletableMonoBehaviour<StoryPartSystemManager>.CreateInstance();
		SingletonDeletableMonoBehaviour<StoryPartSystemManager>.Instance.StartStory( _story_id, _initialize_callback, _finalize_callback );
	}

	/// <summary>
	/// 装備中のアイテムか
	/// </summary>
	public bool IsEquipParts( long _unique_id )
	{
		// MAX comes back for an id that is not worn, so any other part type means it is equipped.
		return chara_param.GetEquipPartsType( _unique_id ) != GameParameter.EquipPartsType.MAX;
	}

	/// <summary>
	/// アラガミバレットを持っているか
	/// </summary>
	public bool IsThereAragamiBullet()
	{
		return aragamiBulletController.hasBullet;
	}

	/// <summary>
	/// 装備中のバレットのUI表示用パラメータ( true:メイン false:サブ )
	/// </summary>
	public GunParam GetCurrentEquipBulletUIParam( bool _is_main )
	{
		GunParam gun_param = new GunParam();
		int master_id = chara_param.GetEquipMasterID( _is_main ? GameParameter.EquipPartsType.BulletMain : GameParameter.EquipPartsType.BulletSub );
		ItemMasterData master_data = ItemMasterDataManager.Instance.Find( master_id );
		// A missing item or projectile master returns a default GunParam, never null.
		if( null == master_data || null == master_data.EditProjectileMaster )
		{
			return gun_param;
		}
		gun_param.Bullet	= BulletEnumsDefinitions.ConvertToBulletTypeUI( master_data.EditProjectileMaster.IconType );
		gun_param.Element	= BulletEnumsDefinitions.ConvertToBulletElementUI( master_data.EditProjectileMaster.ElementType );
		return gun_param;
	}

	/// <summary>
	/// カメラの描画を切り替える
	/// </summary>
	public void SetCameraRendererEnable( bool _is_enable )
	{
		GameObject main_camera = mainCameraGameObject;
		if( null == main_camera )
		{
			return;
		}
		Camera camera = main_camera.GetComponent<Camera>();
		if( null != camera )
		{
			camera.enabled = _is_enable;
		}
	}

	/// <summary>
	/// 操作プレイヤーの権限を得る( 自キャラのコントローラ、カメラ、マネキンを用意する )
	/// </summary>
	public void AttachControllPlayer()
	{
		if( null == playerController )
		{
			// Creation happens only while no controller exists; later calls go straight to
			// registration.
			playerController = PlayerControllerUtilities.CreatePlayerController( transform );
			int blade_id = chara_param.GetEquipMasterID( GameParameter.EquipPartsType.Blades );
			ItemMasterData blade_data = ItemMasterDataManager.Instance.Find( blade_id );
			// Falls back to the short blade type when the blade master id finds no data.
			BLADE_TYPE blade_type = ( null == blade_data ) ? BLADE_TYPE.Short : PlayerControllerUtilities.ArmsFormToBladeType( blade_data.ArmsFormCategory );
			// 自キャラのフィールドオブジェクトIDはログイン応答のプレイヤーIDから作る
			FieldObjectId own_object_id = FieldObjectId.CreateFieldObjectIdFromPlayerId( controlPlayerId );
			playerController.InitAtJustCreated( PlayerController.PlayerType.Own, controlPlayerId, own_object_id, blade_type, sexType, FieldObjectId.InvalidFieldObjectId );
			playerController.gameObject.name = OWN_PLAYER_NAME;
			// 自キャラのモデルをログイン応答の見た目で読み込む
			AsyncPlayerModelCreator.Create( ( null == retain_player_res ) ? null : retain_player_res.Looks, own_object_id, on_finished_load_own_model );
		}

		// フィールドのプレイヤー管理に自キャラを登録する( 登録済みなら何もしない )
		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.AttachOwnPlayer( chara_param, playerController, equip_item_collection );

		if( null == playerCamera )
		{
			// Cached once found; FindObjectOfType returns null when none is active, so a later
			// call searches again.
			playerCamera = Object.FindObjectOfType<PlayerCamera>();
		}

		// The mannequin is made once and reused across calls.
		if( null == mannequin )
		{
			mannequin = new MannequinController();
		}
	}

	/// <summary>
	/// 自キャラのモデルの読み込み完了( 他プレイヤーと同じくコントローラに組み付けて各種設定を行う )
	/// </summary>
	private void on_finished_load_own_model( GameObject _model_object, FieldObjectId _field_object_id )
	{
		if( null == _model_object )
		{
			return;
		}
		PlayerModelController model_controller = null;
		// The id check keeps a model that finished loading for a controller that has since been
		// replaced from being attached to the wrong one.
		if( null != playerController && playerController.FieldObjectId == _field_object_id )
		{
			model_controller = PlayerControllerUtilities.SetupPlayerModel( _model_object, playerController, chara_param.GetAllColorSettings(), false );
		}
		if( null == model_controller )
		{
			// A model that cannot be attached is destroyed, so it is not left in the scene.
			Object.Destroy( _model_object );
			return;
		}
		// Face and hair come from chara_param at load end, so they use the parameters current at
		// that moment.
		model_controller.SetDefaultAvatar( chara_param.GetAvatarLooksId( LooksParameterType.Face ), chara_param.GetAvatarLooksId( LooksParameterType.HairStyle ) );
		playerController.SetupModelsSetting();
	}

	/// <summary>
	/// フィールドのプレイヤー名表示を作る
	/// </summary>
	public void CreateFieldTextPlayerName()
	{
		if( null == playerController )
		{
			return;
		}
		// The name board gets the static PlayerName plus the LV status value.
		playerController.SetNameBoardText( PlayerName, chara_param.GetStatus( CharaParam.Status.LV ) );
	}

	/// <summary>
	/// ゲーム開始時の初期データ読み込み( 自キャラのボイス、エフェクト、敵のアクション、アビスドライブ、瀕死メニュー )
	/// </summary>
	public void RequestLoadInitialData()
	{
		is_request_load_initial_data = true;
		// The step is reset before starting, so a new request reports progress from 0.
		load_initial_data_step = 0;
		StartCoroutine( load_initial_data_coroutine() );
	}

	public bool IsEndLoadInitialData()
	{
		// Done only after a request and once all 5 steps have counted up.
		return is_request_load_initial_data && LOAD_INITIAL_DATA_STEP <= load_initial_data_step;
	}

	public float GetLoadInitialDataProgress()
	{
		if( !is_request_load_initial_data )
		{
			return 0.0f;
		}
		// For example, after the voice and effect steps this gives 2 / 5 = 0.4.
		return (float)load_initial_data_step / LOAD_INITIAL_DATA_STEP;
	}

	/// <summary>
	/// 初期データを順に読み込む( 1段階終わる毎に進捗を進める )
	/// </summary>
	private IEnumerator load_initial_data_coroutine()
	{
		// The voice load is polled once per frame and counts as the first step.
		playerVoiceManager.StartLoad();
		while( !playerVoiceManager.IsEndLoad() )
		{
			yield return null;
		}
		++load_initial_data_step;

		// Created together here but run one after another; each yield waits for its coroutine
		// before the step rises, giving steps 2 to 5.
		IEnumerator[] loads = {
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.LoadInitialDataCoroutine(),
			Singleton<EnemyEditorDataManager>.Instance.LoadInitialDataCoroutine(),
			Singleton<AbyssDriveDataManager>.Instance.LoadInitialDataCoroutine(),
			SingletonDeletableMonoBehaviour<DeadStateManager>.Instance.LoadInitialDataCoroutine(),
		};
		foreach( IEnumerator load in loads )
		{
			yield return StartCoroutine( load );
			++load_initial_data_step;
		}
	}

	#endregion
}
