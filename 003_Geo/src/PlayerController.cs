/*
 * Drives one player character in the 3D field: the local player, another player, or an APC. Nearly
 * all behaviour sits in operation units. Each unit lives in one array slot per OperationUnitType,
 * and the private properties near the end of the class read it back through GetOperationUnit, so
 * any of them can be null until the unit is registered. Set-up runs in this order:
 * InitAtJustCreated creates the units, SetupModelsSetting adds the arms and Puppeteer units and
 * loads the motions, and InitField3D places the player and turns on updates. Each frame, Update
 * runs gravity, hanging, actions and stamina, and LateUpdate applies moving platforms, commits the
 * position, sends the local player's packets and moves the shadow, name board and camera.
 */
using ActionControl;
using Geo;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Player;
using Geo.Log;
using Geo.Server.MasterData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// The constructor does nothing. State is built by InitAtJustCreated and SetupModelsSetting, not by
/// Awake or Start, so a freshly added component has no operation units and only Awake's flag set.
/// </summary>
public class PlayerController : MonoBehaviour
{
	#region // 定数

	/// <summary>
	/// isEnableHangingAction compares this against the passed time of the current motion. From the
	/// Hanging state, jumps and freefall are refused until that motion has run for more than 0.5
	/// seconds.
	/// </summary>
	private const float HANGING_STAY_SPAN = 0.5f;
	private const float ON_GROUND_VELOCITY = -10f;
	private const float MOTION_SPEED = 1f;
	/// <summary>
	/// MoveMotionSelector switches from Run to Dash once moving_time, which builds up while the
	/// stick is held, goes above this value and the player is not aiming.
	/// </summary>
	private const float THRESHOLD_DASH = 1.3f; // ダッシュ移行までの経過時間
	private const float THRESHOLD_LERP = 0.005f;
	private const float LERP_WEIGHT = 0.2f;
	private const float MOVE_SIZE_EXPANDED = 3f; // 移動速度の伸び幅
	private const string PLAYER_DEFAULT_NAME = "Pc_skin";

	// 動く足場での滑りを防止するための値
	private const float CHARCTRL_SLOPE_NORMAL = 45f;
	/// <summary>
	/// act_landing sets the CharacterController slopeLimit to 60 after landing on a Ground_Moving
	/// layer object and back to 45 on normal ground.
	/// </summary>
	private const float CHARCTRL_SLOPE_MOVING = 60f;

	// 連続ジャンプを防ぐための値
	private const float jump_recover_delay_sec = 0.5f;

	/// <summary>
	/// With center y 85 and height 170, the capsule spans 0 to 170 in local y, so its bottom sits
	/// on the transform origin that the ground raycast starts from.
	/// </summary>
	private const float CHARCTRL_CENTER_Y = 85f;
	private const float CHARCTRL_RADIUS = 50f;
	private const float CHARCTRL_HEIGHT = 170f;
	private const float CHARCTRL_STEP_OFFSET = 15f;

	/// <summary>
	/// baseScale looks up this bone once and caches it in scaling_standerd_bone. Its lossy y scale
	/// then scales the name board height.
	/// </summary>
	private const string PATH_NAME_BOARD_BONE = "CHARA_OFFSET";

	/// <summary>
	/// Only the local player passes this to the area shadow receiver as its update frequency.
	/// Others keep the receiver's own setting.
	/// </summary>
	private const float AREA_SHADOW_FREQUENCY_OWN = 0.1f;

	/// <summary>
	/// exec_arms_change re-equips an abyss drive only when the factor id differs from this and the
	/// level is above zero.
	/// </summary>
	private const int INVALID_FACTOR_ID = 0;
		
	#endregion

	#region // メンバ

	private AreaShadowReceiver area_shadow_receiver;

	/// <summary>
	/// shotPosition rotates this local offset by the body rotation, plus aim pitch when aiming, and
	/// adds it to the transform position.
	/// </summary>
	private readonly Vector3 OffsetPosition_BulletShoot = new Vector3( 30f, 100f, 200f );

	/// <summary> プレイヤータイプ </summary>
	private PlayerController.PlayerType player_type;

	/// <summary> 現在地状態 </summary>
	private PlayerLocationState location_state;

	/// <summary> パラメータ </summary>
	private PlayerParameter param = new PlayerParameter();

	/// <summary>
	/// Makes InitAtJustCreated run only once. Later calls return at once, even when their arguments
	/// differ.
	/// </summary>
	private bool is_done_init_just_created = false;

	/// <summary>
	/// Set by the motion loading coroutine once Puppeteer reports that its resources are loaded.
	/// Until then SetVisible keeps the model, arms, shadow and lockon hidden and re-queues the
	/// request.
	/// </summary>
	private bool is_done_loading_basic_animaitons = false;

	/// <summary> 空中の状態 </summary>
	private PlayerAerialState aerial_state = new PlayerAerialState();

	/// <summary> プレイヤーの姿勢、状態 </summary>
	private PlayerCondition condition = new PlayerCondition();

	/// <summary>
	/// Created in init_at_just_created and passed to several units, so it is null until then.
	/// Property getters that use it check for null first.
	/// </summary>
	private MotionNamesBase motion_names_base = null;

	/// <summary> 視界に入ってることを要求しています </summary>
	private bool is_request_visible = false;

	/// <summary> 街の状態で、武器のを表示するか </summary>
	private bool is_show_arms_in_city = true;

	/// <summary> アビスドライブ読み込み中 </summary>
	private bool loading_abyss_drive = false;

	/// <summary> デフォルトエフェクト読み込み中 </summary>
	private bool loading_default_effects = false;

	/// <summary>
	/// Holds the last gather-point hit result, so the skill panel is switched only when the result
	/// changes and not every frame.
	/// </summary>
	private bool is_hit_gather_point = false;

	/// <summary> 外部から送られたアクションデータのリスト </summary>
	private List<SendActionData> list_send_data = new List<SendActionData>();

	/// <summary> 軌跡の画像id </summary>
	private int trail_gradation_id = 0;

    /// <summary> 動かしている時間 </summary>
    private float moving_time = 0;

	/// <summary> ノックバック中かどうか </summary>
	private bool is_blown_off = false;

	/// <summary> のックバック用ベロシティ </summary>
	private float blown_off_velocity = 0f;

	/// <summary> ノックバックの進行方向 </summary>
	private Vector3 blown_off_direction = Vector3.zero;

	/// <summary> スタミナを使用できるか </summary>
	private bool can_use_stamina = true;

	/// <summary>
	/// Added or fetched in init_chracter_controller before the units are made, because PlayerMove
	/// takes it in its constructor.
	/// </summary>
	private CharacterController character_controller;

	/// <summary>
	/// The receiver lives on its own new GameObject, not on the player. It is created once and then
	/// only re-initialized.
	/// </summary>
	private MovingReceiver moving_receiver = null;

	/// <summary>
	/// Becomes Moving only when act_landing lands on a Ground_Moving object. LateUpdate adds
	/// platform motion only while this is Moving and the player is Grounded.
	/// </summary>
	private GroundState ground_state = GroundState.Normal;

	/// <summary> 影オブジェクト </summary>
	private GameObject shadow = null;

	/// <summary>
	/// update_falling_state sets this to the ground hit point plus 1 in y, or to the player
	/// position when the ray hits nothing. LateUpdate then overwrites x and z with the player's
	/// current position.
	/// </summary>
	private Vector3 shadow_position;

	/// <summary> 影描画オブジェクトフラグ </summary>
	private bool shadow_is_visible = false;

	/// <summary>
	/// Filled only for other players and APCs. PlayerSexType reads the local character parameters
	/// for the local player instead.
	/// </summary>
	private Geo.Common.Player.LooksParameters.SexTypeCode other_sex_type_code;

	/// <summary>
	/// Created on the first SetNameBoardText call and reused after that. Release removes it from
	/// FieldTextManager.
	/// </summary>
	private FieldText field_text = null;

	private Transform scaling_standerd_bone;

	/// <summary>
	/// Set asynchronously by on_finish_lockon_target_create. lockonPosition and targetBone fall
	/// back to this transform while it is null.
	/// </summary>
	private LockonTarget lockon_target = null;

	#endregion

	#region // プロパティ

	/// <summary> オーナーか否か </summary>
	public bool isOwnPlayer { get { return player_type == PlayerType.Own; } }

	/// <summary> 他プレイヤーか否か </summary>
	public bool isOtherPlayer { get { return player_type == PlayerType.Others; } }

	/// <summary> APCか否か </summary>
	public bool isAPCPlayer { get { return player_type == PlayerType.Apc; } }

	/// <summary> 他プレイヤー or APCか否か </summary>
	public bool isOtherPlayerOrApc { get { return (player_type != PlayerType.Own); } }

	/// <summary> ゲームマスターか否か </summary>
	public bool isGameMaster { get; private set; }

	/// <summary> プレイヤーID </summary>
	public int PlayerId { get; private set; }

	/// <summary> プレイヤーのフィールドオブジェクトID </summary>
	public FieldObjectId FieldObjectId { get; private set; }

	/// <summary> 制御元 ( APCなど ) のフィールドオブジェクト ID </summary>
	public FieldObjectId OwnerObjectId { get; private set; }

	/// <summary> 他プレイヤーの初期化が終わったか否か </summary>
	public bool isCalledStart { get; private set; }

	/// <summary> FixedUpdateするか否か </summary>
	public bool enabledUpdate { get; private set; }

	/// <summary> 死亡状態か </summary>
	public bool IsDead { get { return condition.isDead; } }

	/// <summary> アイテム使用中かどうか </summary>
	public bool isItemUsing { get { return player_item_use.isItemUsing; } }


	/// <summary> レンダラービジブル中かどうか </summary>
	public bool isVisibleRenderer { get; private set; }

	/// <summary> SEを鳴らしてよい状態（可視状態） </summary>
	public bool isPlaySe { get { return isVisibleRenderer; } }

	/// <summary> 物陰帰投をしているか isLinkAidStarted が true かつ モーションが回復モーションかどうか </summary>
	public bool isStartLinkAid
	{
		get
		{
			// True while the link aid controller reports a start, or while either the START or END
			// link aid motion is playing. Without a puppeteer or motion names, only the controller
			// flag counts.
			bool is_playing = false;
			if( puppeteer != null && motion_names_base != null ) {
				bool is_start = puppeteer.IsPlaying( motion_names_base.GetLinkAidMotionId( MotionNamesBase.TYPE_LINKAID.START ) );
				bool is_progress = puppeteer.IsPlaying( motion_names_base.GetLinkAidMotionId( MotionNamesBase.TYPE_LINKAID.END ) );
				is_playing = ( is_start || is_progress );
			}
			return ( link_aid_controller.isStartLinkAid || is_playing );
		}
	}

	/// <summary> 可視状態にしていいか </summary>
	public bool isCanVisible
	{
		get
		{
			// All four must hold: an arms unit exists, a shadow exists, the basic animations are
			// loaded, and the public arms unit reports that it can be shown.
			return ( arms_controller != null && null != shadow && is_done_loading_basic_animaitons
					&& GetOperationUnit<IArmsController>( OperationUnitType.ArmsController ).isCanVisible );
		}
	}

	/// <summary> 何かアクションしているか ( モーションのみ ( 移動やダッシュを除く ) ) </summary>
	public bool isSomethingAction
	{
		get
		{
			// RequestArmsChange reads this and defers the arms swap while it is true. Update then
			// retries the swap every frame until it turns false.
			return ( isItemUsing || isStartLinkAid || act_ctrls_manager.isActionRunning || loop_motion_event.isRunLoopEvent || this.damage_manager.isDamaged );
		}
	}

	/// <summary> 現在装備中のアビスドライブファクターID ( アビスツリーに振っているポイントや強化素材で変化 ) </summary>
	public int currentAbyssDriveFactorId { get; private set; }

	/// <summary> 現在装備中のアビスドライブファクターの強化レベル </summary>
	public int currentAbyssDriveFactorLevel { get; private set; }

	/// <summary> プレイヤーにセットされるエフェクトのロードが終わったか </summary>
	public bool finishLoadingTimelineData
	{
		// Both flags are raised when an async master-data load starts and cleared in its callback,
		// including the null-data path. This reads true only when neither load is pending.
		get { return ( loading_default_effects == false && loading_abyss_drive == false ); }
	}

	/// <summary> 現在のプレイヤーの状態（地上か空中か） </summary>
	public PlayerLocationState LocationState { get { return location_state; } }

	/// <summary> 宙吊りアクションをしていない宙吊り状態から開始しない状態 </summary>
	public bool isEnableHangingAction
	{
		// Measures time since the current Puppeteer motion started. check_and_exec_hanging plays
		// the hanging motion on entry, so this acts as a delay after hanging begins.
		get { return ( puppeteer.GetPassedTime() > HANGING_STAY_SPAN ); }
	}

	/// <summary> 滞空アクションを踏めるか </summary>
	public bool isEnableAirStep { get { return aerial_state.EnableAirStep; } }

	/// <summary> 滞空射撃を踏めるか </summary>
	public bool isEnableAirShot { get { return aerial_state.EnableAirShot; } }

	/// <summary> カメラの回転 ( オーナーのみ実行 ) </summary>
	public float CameraRotationY { get { return cameraRotation.eulerAngles.y; } }

	/// <summary> 重力を計算するか否か </summary>
	public bool isEnabledGravity { get; private set; }

	/// <summary> アクションや回避等の操作を有効にするかどうか </summary>
	public bool isEnabledControl { get; private set; }

	/// <summary> 移動するか否か </summary>
	public bool isEnabledMove { get; private set; }

	/// <summary> 射撃構え状態か </summary>
	public bool isAimMode { get; private set; }

	/// <summary> 武器タイプ ( ブレード/銃/盾 ) </summary>
	public ArmsModeType armsMode { get; private set; }

	/// <summary> ブレードの外装タイプ </summary>
	public BLADE_TYPE bladeType { get; private set; }

	/// <summary> 銃の外装タイプ </summary>
	public GUN_TYPE gunType { get; private set; }

	/// <summary> シールドの外装タイプ </summary>
	public SHIELD_TYPE shieldType { get; private set; }

	/// <summary> 移動状態 </summary>
	public MOVE_STATE moveState { get; private set; }

	/// <summary> 装備中のアビスドライブ </summary>
	public PlayerMotionTimelineID equipedAbyssDriveID { get; private set; }

	/// <summary> 武器のオフセット Tranformを搭載 </summary>
	public Transform armsOffset
	{
		get
		{
			// The bone chosen depends on the blade type and the field currently occupied. It is
			// null without a model or when the bone is missing.
			return get_arms_offset( bladeType );
		}
	}

	/// <summary> モデルデータを持っているなら True </summary>
	public bool hasModelData
	{
		// True once a PlayerModelController unit is registered. RemoveModels clears that slot, so
		// this turns false again.
		get { return ( model_controller == null ) == false; }
	}

	/// <summary> 射撃の向き ( 自プレイヤーの射撃構え中のみ ) </summary>
	public float MuzzleDirection
	{
		get
		{
			// Only the local player aiming returns the camera-to-body pitch set through
			// jointBodyRotationDegree. Every other case returns 0.
			if ( isOtherPlayerOrApc ) {
				return 0f;
			}
			if ( isAimMode == false ) {
				return 0f;
			}
			return this.jointBodyRotationDegree;
		}
	}

	/// <summary> アビスドライブ専用コントロールを実行中かどうか </summary>
	public bool IsPlayingAbyssDriveAction
	{
		get
		{
			// This and the following getters return a neutral default while their unit is not
			// registered yet, for example during early creation or after RemoveModels.
			if ( act_ctrls_manager == null ) {
				return false;
			}
			return act_ctrls_manager.IsCurrentAbyssDrive();
		}
	}

	/// <summary> 防御状態 </summary>
	public GuardLevel CurrentGuardState
	{
		get
		{
			if ( act_ctrls_manager == null ) {
				return GuardLevel.Normal;
			}
			return act_ctrls_manager.CurrentGuardState();
		}
	}

	public bool IsEnableDamage
	{
		get
		{
			if ( damage_manager == null ) {
				return false;
			}
			return damage_manager.IsCurrentEnableDamage();
		}
	}

	/// <summary> スタミナ切れかどうか </summary>
	public bool IsTired
	{
		get
		{
			if ( player_stamina == null ) {
				return false;
			}
			return player_stamina.isEmpty;
		}
	}

	/// <summary> ループモーションイベント中かどうか </summary>
	public bool IsRunLoopMotionEvent
	{
		get
		{
			if ( loop_motion_event == null ) {
				return false;
			}
			return loop_motion_event.isRunLoopEvent;
		}
	}

	/// <summary> プレイヤーキャラクタの性別 </summary>
	public Geo.Common.Player.LooksParameters.SexTypeCode PlayerSexType
	{
		get
		{
			// When the local character parameters are missing, this returns nothing even for
			// another player whose own sex type is known.
			if ( GameManager.Instance.charaParam == null ) {
				return Geo.Common.Player.LooksParameters.SexTypeCode.nothing;
			}
			return isOwnPlayer ? GameManager.Instance.charaParam.sexType : other_sex_type_code;
		}
	}

	/// <summary> Y軸の回転角度を返す </summary>
	public float rotateYAxis { get { return transform.rotation.eulerAngles.y; } }

	/// <summary>
	/// Falls back to the origin only when the transform reference compares equal to null, as Unity
	/// reports for destroyed objects.
	/// </summary>
	public Vector3 Position { get { return ( null == transform ) ? Vector3.zero : transform.position; } }

	/// <summary> 現在のモーションの開始時から経過した時間。 </summary>
	public float PassedTime
	{
		get
		{
			// -1 marks that no Puppeteer is registered. Callers cannot tell that apart from a real
			// passed time by sign alone.
			return ( puppeteer != null ) ? puppeteer.GetPassedTime() : -1f;
		}
	}

	/// <summary> プレイヤーが走るとき、ダッシュするときの移動量を返す </summary>
	public float playerMoveSpeed
	{
		// With the values from init_move_speed, a dash gives 900 and any other move state gives
		// 500.
		get { return ( moveState == MOVE_STATE.Dash ) ? param.dash_speed : param.run_speed; }
	}

	/// <summary> スティックに入力されている方向とそれに対応するモーションを返す </summary>
	public MOVE_DIRECTION moveDirection { get { return move_direction( false ); } }

	/// <summary> 回転値も同期できる moveDirection </summary>
	public MOVE_DIRECTION moveDirectionWithSyncRotation { get { return move_direction( true ); } }

	/// <summary> 視点回転を注入 ( 通信時以外は PlayerCamera より ) </summary>
	public Quaternion cameraRotation { get; set; }


	/// <summary> カメラの角度をどれだけ砲塔ギミックに反映させるか, 0°で砲塔正面 </summary>
	public float jointBodyRotationDegree { private get; set; }

	/// <summary>
	/// Uses the lockon target object's position once it has been created, and the player's own
	/// position until then.
	/// </summary>
	public Vector3 lockonPosition
	{
		get
		{
			Vector3 lock_pos;
			if ( null != lockon_target ) {
				lock_pos = lockon_target.transform.position;
			} else {
				lock_pos = Position;
			}
			return lock_pos;
		}
	}

	public Transform targetBone
	{
		get
		{
			if ( null == lockon_target ) {
				return transform;
			}
			return lockon_target.transform;
		}
	}

	/// <summary>
	/// Pitches around the body's current right axis by the camera angle, so the shot and the body
	/// bone tilt up or down with the camera.
	/// </summary>
	private Quaternion aim_angle_rotation
	{
		get
		{
			// this.jointBodyRotationDegree == カメラと自キャラの角度差
			return Quaternion.AngleAxis( this.jointBodyRotationDegree, transform.right );
		}
	}

	/// <summary> 射撃オブジェクトの発射位置を算出 </summary>
	public Vector3 shotPosition
	{
		// Worked example: with no aim and an identity rotation at the origin, the result is (30,
		// 100, 200). Turned 90 degrees about y, the same offset gives (200, 100, -30).
		get
		{
			Quaternion shot_rotation;
			if ( isAimMode ) {
				shot_rotation = this.aim_angle_rotation * transform.rotation;
			} else {
				shot_rotation = transform.rotation;
			}
			Vector3 end_vector = ( shot_rotation * this.OffsetPosition_BulletShoot );
			return transform.position + end_vector;
		}
	}

	/// <summary> スケール値の取得 </summary>
	public float baseScale
	{
		// Example: a bone lossy y scale of 1.2 makes the city name board offset 180 × 1.2 = 216
		// above the feet. Without a model or bone the scale is 1.
		get
		{
			// 取得済みの場合は再取得しない
			if ( null == scaling_standerd_bone && model_controller != null ) {
				scaling_standerd_bone = model_controller.GetBone( PATH_NAME_BOARD_BONE );
			}
			float _base_scale = 1f;
			if ( null != scaling_standerd_bone ) {
				_base_scale = scaling_standerd_bone.lossyScale.y;
			}
			return _base_scale;
		}
	}

	/// <summary> ノックバック中かどうか </summary>
	public bool isActiveBlownOff { get { return this.is_blown_off; } }

	#endregion

	#region // イベント

	/// <summary> 死亡状態の推移シーケンスが更新された時のイベント </summary>
	public event System.Action<DeadStateController.DeadStateType> OnChangeDeadState;

	#endregion

	#region MonoBehaviour

    private void Awake()
    {
        // Update stays off until set_start_state runs, or, for others and APCs, until the motion
        // loading coroutine finishes.
        enabledUpdate = false;
    }

	/// <summary> TEST:モデル削除 </summary>
	[ContextMenu( "Remove model data" )]
	public void ModelDestroyTest()
	{
		this.RemoveModels();
	}
	
	[ContextMenu( "Add model data" )]
	public void ModelAddTest()
	{
		// Editor context menu counterpart to ModelDestroyTest. It asks FieldPlayerManager to
		// reload this player's model by field object id.
		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.RequestLoadPlayerModel( this.FieldObjectId );
	}

    private void Update()
    {
        // Update stops here until start state or motion loading enables it, and StopPlayerUpdate
        // turns it off again.
        if (!enabledUpdate) {
            return;
        }
		// Puppeteer exists only after SetupModelsSetting, so a player without a model does no
		// per-frame logic at all.
		if ( puppeteer == null ) return;
        // Creation is retried every frame because create_shadow returns early until a
        // ShadowManager instance exists.
        if (null == shadow) create_shadow();
		// Replays a visibility request that SetVisible reserved because the arms, shadow or
		// animations were not ready. SetVisible may reserve it again.
		if ( is_request_visible ) {
			is_request_visible = false;
			SetVisible( this.isVisibleRenderer );
		}
        // Everything below drives motions, so it waits until Puppeteer has loaded its animation
        // resources.
        if (!puppeteer.finishLoadingResoueces) {
			return;
        }

		// Dead players run the dead-state sequence instead of link aid. dead_state_controller
		// exists only between change_to_dead_state and recovery.
		if ( condition.isDead ) {
			dead_state_controller.Update();
		} else {
			link_aid_controller.Update();
		}
		gather_hit_check();

		this.unique_funcitons.Update();
        // The motion viewer skips gravity, falling and hanging so motions play in place, but the
        // hanging controller still runs below.
        if (!SysManager.isMotionViewer)
        {
            apply_gravity();
            check_and_exec_hanging();
        }
        hanging_controller.PlayHangingAction( this.moveDirection );

		// アクションの更新と、モーションから供給される移動量の加算
		update_action();
		// Actions update first so that this frame's action choice decides whether the motion's
		// root movement is added.
		update_delta_move();

        //空中以外の挙動
        if (isEnabledMove)
        {
			player_move_unit.UpdateStickMoveRot();
			player_move_unit.UpdateStickMovePos();
		}

        damage_manager.UpdateDamageManager();

		emotional_action_manager.Update();
		player_field_action.Update();
		loop_motion_event.TryExec();

        player_burst.Update();

		player_stamina.UpdateRecovery(moveState);

		voice_controller.UpdateStackCheck();

		// ノックバック加算
		if ( is_blown_off ) {
			Vector3 add_position = this.blown_off_velocity * Time.deltaTime * blown_off_direction;
			player_move_unit.AddDeltaPosition( add_position );
		}

		// A deferred arms change is retried every frame until RequestArmsChange can apply it and
		// clear the request.
		if ( this.request_arms_data != null ) {
			this.RequestArmsChange( this.request_arms_data );
		}
	}
	//! 更新後にカメラを演算します。
	private void LateUpdate()
	{

		// Projectile transforms are updated even while player updates are off, so projectiles
		// already fired keep moving.
		if ( null != projectile_controlelr )
		{
			projectile_controlelr.UpdateTransform();
		}

		if ( enabledUpdate == false ) {
			return;
		}

		//クリエイトのタイミングが不定でeabledUpdateがtrueになるタイミングでnew
		if ( null == moving_receiver )
		{
			this.InitMovingReceiver();
		}

		moving_receiver.UpdateDeltaParam();

		//陸地以外はスルー
		if ( LocationState == PlayerLocationState.Grounded
			&& ground_state == GroundState.Moving )
		{

			player_move_unit.AddDeltaPosition( moving_receiver.moveDeltaPos );

			var roty = moving_receiver.rotDeltaAxisY;
            player_move_unit.AddRotation( Quaternion.Euler( new Vector3( 0, roty, 0 ) ) );

			if ( isOwnPlayer ) {
				// The local camera turns with the platform. The yaw delta is converted from
				// degrees to radians for the camera call.
				GameManager.Instance.playerCamera.AddRotation( 0f, Mathf.Deg2Rad * roty );
			}
		}

		// The hanging offset and all deltas gathered this frame must be queued before
		// UpdatePosition and UpdateRotate commit them.
		hanging_controller.UpdateHangingOffset();
		player_move_unit.UpdatePosition();
		player_move_unit.UpdateRotate();

		if ( isOwnPlayer ) {
			// Sends after the position is committed, so the move packet carries this frame's final
			// position.
			send_comm_own_player();
		}

		// The shadow takes x and z from the committed position and y from this frame's ground
		// raycast.
		if ( null != shadow ) {
			Vector3 player_pos = ( transform.position );
			shadow_position.x = player_pos.x;
			shadow_position.z = player_pos.z;
			shadow.transform.position = shadow_position;
		}

		moving_receiver.DecidePlayerPositionThisFrame();

		// フィールドテキストの更新 ( ネームボード )
		if ( null != field_text ) {
			// The name board sits 160 units up in the battle field and 180 elsewhere, multiplied
			// by baseScale.
			float pos_y = ( FieldManager.Instance.IsBattleField() ) ? 160f : 180f;
			field_text.UpdateTargetPosition( new Vector3( Position.x, Position.y + ( pos_y * baseScale ), Position.z ) );
		}

		// カメラ位置をアップデート
		if ( isOwnPlayer ) {
			GameManager.Instance.playerCamera.UpdateCamera();
		}


		// Runs last so the aim rotation and body bone pitch override this frame's animated pose
		// and the rotation set above.
		update_camera_mode_rotation();
	}


	//! 生成された時に通信などから得たデータを初期化します
	public void InitAtJustCreated( PlayerController.PlayerType _player_type, int _player_id, FieldObjectId _field_object_id, BLADE_TYPE _blade_type, Geo.Common.Player.LooksParameters.SexTypeCode _sex_type, FieldObjectId _owner_object_id )
	{
		// Only the first call counts. Repeated creation messages cannot swap the type, ids or
		// blade.
		if ( is_done_init_just_created ) {
			return;
		}
		is_done_init_just_created = true;

		this.PlayerId = _player_id;
		this.FieldObjectId = _field_object_id;
		this.player_type = _player_type;
		this.OwnerObjectId = _owner_object_id;
		// Shadow visibility for others follows the visibility restriction manager, and is off when
		// no manager instance exists.
		if ( isOtherPlayerOrApc ) {
			other_sex_type_code = _sex_type;
			if ( SingletonDeletableMonoBehaviour<VisibleResrictionManager>.IsEntityInstance && SingletonDeletableMonoBehaviour<VisibleResrictionManager>.Instance.isVisibleShadow ) {
				this.shadow_is_visible = true;
			} else {
				this.shadow_is_visible = false;
			}
			this.init_at_just_created( _blade_type );
		} else {
			// For the local player, shadow_is_visible is set after initialization. The player
			// starts visible only when IsVisibleMySelf reports a test scene.
			this.init_at_just_created( _blade_type );
			this.shadow_is_visible = true;
			if ( IsVisibleMySelf() ) {
				this.SetVisible( true );
			}
		}
	}

	//! 初期化
	private void init_at_just_created( BLADE_TYPE _blade_type )
	{
		// キャラクターコントローラーの初期化
		init_chracter_controller();

        // The CharacterController must exist before create_sub_control_unit passes it to
        // PlayerMove. The gun and shield types always start as Bluster and Buckler.
        bladeType = _blade_type;
        gunType = GUN_TYPE.Bluster;
		shieldType = SHIELD_TYPE.Buckler;

        motion_names_base = new MotionNamesBase( this );
        // Runs before any units exist, so the damage, touch and jump-state steps inside it are
        // skipped by their null checks.
        reset_player_state();

		//「動いている足場」を有効にする。
		InitMovingReceiver();

		// エリア影（地形や建物 等）の初期化
		this.setup_area_shadow();

		// 足音SE リスナーを登録（再生自体はアニメーションイベントライン経由で）
		AreaFootSeReceiver.SetupAreaFootSeSettings( this.gameObject, 10001, 10002 );


		// オペーレションユニットを作成
		this.create_sub_control_unit();
	}

	public void SetToGameMaster( bool _is_really )
	{
		// Only stores the flag. Nothing else in this class changes when it is set.
		this.isGameMaster = _is_really;
	}

	//! 移動領域上の移動を受け取る受信機
	public void InitMovingReceiver()
	{
		//moving_receiver を作ります
		if ( moving_receiver == null ) {
			// The receiver GameObject is made only once per player. Initialize runs on every call,
			// so later calls re-bind it to this player.
			GameObject mr_original = new GameObject();
			mr_original.name = "MovingReceiver";
			moving_receiver = mr_original.AddComponent<MovingReceiver>();
		}

		moving_receiver.Initialize( this );
	}

    //! プレイヤーの各種動作を管理するシステムをインスタンス化したオブジェクトを作成。
    public void create_sub_control_unit() {
		// Type-specific units come first because PlayerButtonEvent and the input handler setup
		// need the unique operation unit in place.
		this.create_sub_control_unit_type_unique();

		register_operation_unit( new PlayerHitCollisionController( this ) );
		register_operation_unit( new PlayerMove( this, character_controller ) );
		register_operation_unit( GameObjectExtention.GetComponentWithAdd<PushOutOnHit>( this.gameObject ) );
		register_operation_unit( new HangingController( this ) );
		register_operation_unit( new PlayerBurst( this, isOwnPlayer ) );
		register_operation_unit( new PlayerBullet( this ) );
		register_operation_unit( new PlayerItemUse( this, isOwnPlayer || isAPCPlayer ) );
		register_operation_unit( new StealthFieldController( this.transform, this.PlayerId ) );
		register_operation_unit( GameObjectExtention.GetComponentWithAdd<MovingStuckChecker>( this.gameObject ) );
		register_operation_unit( new PlayerStamina( this, isOwnPlayer, param ) );
		register_operation_unit( new PlayerFieldAction( this, motion_names_base ) );
		register_operation_unit( new EmotionalActionManager( this ) );
		register_operation_unit( new ActCtrlsManager( this, isOwnPlayer ) );
		register_operation_unit( new DamageManager( this ) );
		register_operation_unit( new ProjectileController( this.transform ) );
		register_operation_unit( new PlayerBuffController( this ) );
		register_operation_unit( new PlayerTargetController() );
		register_operation_unit( new PlayerSkillEffectController( this ) );
		register_operation_unit( new PlayerVoiceController( this ) );
		register_operation_unit( new PlayerLoopMotionEventController( this, motion_names_base ) );
		register_operation_unit( new PassBulletController( this ) );
		// Each unit gets SetReferences only after all are registered, so units can look each other
		// up through this controller.
		this.set_operation_unit_references();

		// プロジェクタイルのダメージはオーナー側のみで計算する。
		bool enable_calc_dmg = this.isOwnPlayer;
		// Only the local player's projectile unit calculates damage, so the same hit is not
		// computed on every client.
		projectile_controlelr.SetEnableDamageCalculate( enable_calc_dmg );

		// Marks that the units exist, not that models or motions are loaded.
		this.isCalledStart = true;

		// Burst level changes switch the maximum jump count between its burst and normal values.
		player_burst.RegisterOnChangeBurstLevelEvent( aerial_state.SetMaxJumpCountBurst, aerial_state.SetMaxJumpCountNormal );
	}


	private void create_sub_control_unit_type_unique()
	{
		// Each branch registers the unit that serves the UniqueOperation slot, which other code
		// reads through unique_funcitons.
		switch ( player_type ) {
			case PlayerType.Own:
				register_operation_unit( new PlayerControllerOwn( this, motion_names_base ) );
				register_operation_unit( new PlayerButtonEvent( this ) );
				(this.unique_funcitons as IOwnPlayerOnly).InitInputEventHandler();
				register_operation_unit( new PushBackController( this ) );
				register_operation_unit( new LinkAidControllerOwn( this, motion_names_base ) );
				break;
			case PlayerType.Others:
				register_operation_unit( new PlayerControllerOthers( this ) );
				register_operation_unit( new LinkAidControllerOther( this, motion_names_base ) );
				break;
			case PlayerType.Apc:
				// An APC owned by the local player is driven locally with push-back. An APC owned
				// by anyone else is treated like another player.
				if ( this.OwnerObjectId.Value == FieldPlayerManager.Instance.fieldOwnPlayerData.fieldObjectId.Value ) {
					register_operation_unit( new PlayerControllerApc( this ) );
					register_operation_unit( new PushBackController( this ) );
					register_operation_unit( new LinkAidControllerOther( this, motion_names_base ) );
				} else {
					register_operation_unit( new PlayerControllerOthers( this ) );
					register_operation_unit( new LinkAidControllerOther( this, motion_names_base ) );
				}
				break;
		}
	}

	// モデル関連の設定を行う
	public void SetupModelsSetting()
	{
		// Needs a PlayerModelController registered from outside first, through
		// RegisterOperationUnit. Without one the call does nothing.
		if ( model_controller == null ) return;
		Transform arms_parent_transform = get_arms_offset( bladeType );

		System.Action<FieldObjectId> _callback_arms_re_visible = null;
		if ( isOtherPlayerOrApc ) {
			_callback_arms_re_visible = FieldPlayerManager.Instance.CallArmsReVisible;
		}
		bool _reserve_visible = isOwnPlayer || isOwnPlayer;

		register_operation_unit( new ArmsController( arms_parent_transform, bladeType, false, true, FieldObjectId, _reserve_visible, _callback_arms_re_visible ) );
		motion_names_base.SetFieldType( FieldManager.StayingField );

		// Puppeteer is a component on the model root. References are refreshed before its first
		// use so the other units can see it and the arms unit.
		register_operation_unit( this.model_controller.modelRoot.AddComponent<Puppeteer>() );
		this.set_operation_unit_references();
		
		puppeteer.SetControllers( model_controller.modelRoot, FieldObjectId );
		puppeteer.SetEmitProjectileCallback( on_emit_projectile );

		// アクション権注入
		act_ctrls_manager.SetActCtrlInfo( bladeType, gunType, arms_controller, puppeteer );

		// ヒット判定関係
		this.hit_collision_controller.RegisterCallbackMethods();

		// A player that was already dead when its model loads starts the dead motion at once, with
		// the true argument.
		if ( this.IsDead ) {
			this.damage_manager.StartDead( true );
		}

		// ロックオンターゲット
		Transform bone_Body = model_controller.GetBone( "joint_Body" );
		// The lockon target is created asynchronously. on_finish_lockon_target_create stores it
		// and sets its visibility.
		LockonTargetManager.CreatePlayerTarget( this.gameObject, bone_Body, this.FieldObjectId, on_finish_lockon_target_create );


		// このキャラクターが操作可能かどうか
		if ( this.isOwnPlayer ) {
			GameManager.Instance.InitEquipSetting();
			StartCoroutine( loading_cotourine_player_motions() );
		} else {
			IOthersPlayerBase unique_funcs = this.unique_funcitons as IOthersPlayerBase;
			unique_funcs.InitNonControlablePlayer();
			StartCoroutine( loading_cotourine_player_motions( unique_funcs.SetEquip ) );
		}
	}

	public void RemoveModels()
	{
		// Shuts down the shadow, visibility, arms, Puppeteer and model, then clears their three
		// slots. hasModelData and puppeteer read null from then on, so Update stops early.
		if ( model_controller == null ) return;
		GameObject.Destroy( shadow );
		SetVisible( false );
		GameManager.Instance.receivedPlayersParamData.ClearPlayerEquipChangedFlags( PlayerId );
		arms_controller.CancelStructure();
		arms_controller.Destroy();
		puppeteer.Release();
		model_controller.Destroy();
		remove_operation_unit( OperationUnitType.PlayerModelController );
		remove_operation_unit( OperationUnitType.ArmsController );
		remove_operation_unit( OperationUnitType.Puppeteer );
		this.set_operation_unit_references();
	}


	/// <summary> プレイヤーが管理するロードしたリソース類を削除します。 </summary>
	public void Release()
	{
		// Every resource is guarded by a null check. Hit collision and link aid units are assumed
		// to exist, since they are registered at creation.
		if ( arms_controller != null ) {
			arms_controller.CancelStructure();
			arms_controller.Destroy();
		}
		if ( puppeteer != null ) {
			puppeteer.DisposeEffectTimelineResource( PlayerId );
			puppeteer.Release();
		}
		if ( model_controller != null ) {
			model_controller.Destroy();
		}
		if ( SingletonDeletableMonoBehaviour<FieldTextManager>.IsEntityInstance ) {
			SingletonDeletableMonoBehaviour<FieldTextManager>.Instance.RemoveText( this.field_text );
		}
		this.hit_collision_controller.RemoveFromManager();
		link_aid_controller.Release();
	}


	private void on_emit_projectile( int _edit_projectile_id, Vector3 _position, Quaternion _rotation )
	{
		// Projectiles without player master data are dropped. For the local player, a shot is also
		// dropped when PlayerStatusManager exists and reports too little OP.
		var data = MasterDataManager.editProjectileData.GetPlayerData( _edit_projectile_id );
		if ( data == null ) {
			return;
		}

		if( isOwnPlayer ) {
            // OP が足りない場合は射出しない
			if ( SingletonMonoBehaviour<PlayerStatusManager>.IsEntity && false == PlayerStatusManager.Instance.IsEnoughOP( data.UseOP ) ) {
				return;
			}
		}

		// アビスドライブ中かどうかを射撃実行時の時点で取る
		bool is_abyss_drive = act_ctrls_manager.IsCurrentAbyssDrive();
		var status = GetPlayerAttackStatus();
		projectile_controlelr.EmitProjectilePlayer( _edit_projectile_id, _position, _rotation, is_abyss_drive, target_controller.targetEnemyObjectId, target_controller.targetPlayerObjectId, status, FieldObjectId );
	}

	//! プレイヤーのモーションデータをロード
	private IEnumerator loading_cotourine_player_motions( Action _finish_callback = null )
	{
		// 通常モーションと、パーツ差し替えモーションの ID と Name 情報を返す。
		AnimationIDandNamesPair _id_and_names = this.motion_names_base.GetAnimatonIDsAndNames();
		// Starts loading normal and part-swap motions from the Animation/Pc/ path. The loop below
		// polls Puppeteer each frame until the load reports done.
		this.puppeteer.LoadAnimationResources( _id_and_names.IDs, _id_and_names.GetNamesPairs(), "Animation/Pc/" );
		
		this.damage_manager.LoadResources();
		this.emotional_action_manager.RquestLoadEmotionResoures();

		// The wait also ends if Puppeteer is removed, for example by RemoveModels. The flag and
		// callback still run in that case.
		while( puppeteer != null && ( this.puppeteer.finishLoadingResoueces == false ) ) {
			yield return null;
		}

		is_done_loading_basic_animaitons = true;
		if( isOtherPlayerOrApc ) {
			// Others and APCs start updating here. The local player is enabled by set_start_state
			// in InitField3D instead.
			this.enabledUpdate = true;
		}

		if( _finish_callback != null ) {
			_finish_callback();
		}
	}


	//! 影の作成
	private void create_shadow()
	{
		// The shadow is parented to the player with its local position zeroed. Its active state
		// follows shadow_is_visible for the local player and isVisibleRenderer for others.
		if ( !SingletonDeletableMonoBehaviour<ShadowManager>.IsEntityInstance ) return;
		shadow = SingletonDeletableMonoBehaviour<ShadowManager>.Instance.CreateShadow();
		if ( shadow == null ) return;
		shadow.transform.SetParent( this.gameObject.transform, true );
		shadow.transform.localPosition = Vector3.zero;
		if ( isOwnPlayer ) {
			shadow.SetActive( shadow_is_visible );
		} else {//他プレイヤー
			shadow.SetActive( this.isVisibleRenderer );
		}

		Layer.SetToGameObject( shadow, Layer.Type.Player );
	}

	///<summary> this を3dFieldの初期化を行います。 </summary>
	public void InitField3D()
	{
		// Re-entering a field resets state, stops actions and emotions, and sets the field type
		// before set_start_state, the idle motion and the arms form, which depend on it.
		IFieldEntrantController entrant = FieldAccessManager.Instance.fieldEntrantController;
		this.reset_player_state();

		// アクションを停止
		act_ctrls_manager.StopAction();

		// エモーション再生を停止
		this.emotional_action_manager.Reset();

		motion_names_base.SetFieldType( FieldManager.StayingField );
		// Only takes effect while updates are still off. A player already updating keeps its
		// position.
		set_start_state( entrant.spawnDefaultPosition, entrant.spawnDefaultRotation );
		SetDefaultAnimation();
		SetDefaultArmsState();
		
		reflesh_arms_visible();

		// エリア影（地形や建物 等）の初期化
		this.setup_area_shadow();
		
		// 足音SE リスナーを登録（再生自体はアニメーションイベントライン経由で）
		AreaFootSeReceiver.SetupAreaFootSeSettings( this.gameObject, 10001, 10002 );

		// スタミナ最大まで回復
		this.player_stamina.ForceRecoveryMax();
		// Stamina is refilled on every entry but can be spent only in the battle field.
		if ( FieldManager.StayingField == StayingFieldType.BattleField ) {
			this.SwitchEnableUsingStamina( true );
		} else {
			this.SwitchEnableUsingStamina( false );
		}

		this.hit_collision_controller.AttachToManager();

		// アイテム使用コントローラーを最新の状態に更新
		player_item_use.SceneInitalize();

		stealth_field_controller.InitField3D();
		
		this.player_burst.StopBurstImmediate();

		//ロックオン対象追加
		LockonTargetManager.AddTarget( this.lockon_target );

		if ( isOwnPlayer && GameManager.Instance.charaParam != null ) {
			PersonalityType personality = GameManager.Instance.charaParam.persoalityType;
			voice_controller.SetVoiceType( (int)personality );
			voice_controller.LoadSystemVoice( true );
		}
		puppeteer.LoadEffectTimelineResource( this.FieldObjectId );

		this.ChangeAbyssGearEffect();
		
		// 体力ボーナスの注入
		if( isOwnPlayer ) {
			// The local player's recovery bonus follows the total vitality from
			// PlayerStatusManager.
			int totalVitality = PlayerStatusManager.Instance.totalVitality;
			player_stamina.SetRecoveryBonus( totalVitality );
		}
	}




	///<summary> このプレイヤーのU/Pを停止します。  </summary>
	public void StopPlayerUpdate()
	{
		enabledUpdate = false;

		// Stops the current action so a paused player does not keep running it when updates
		// resume.
		if( act_ctrls_manager != null ) act_ctrls_manager.StopAction();
	}

	public void ResetAreaShadow() 
	{
		this.setup_area_shadow();
	}

	/// <summary>エリア影レシータの初期化</summary>
	private void setup_area_shadow()
	{
		// Replaces the area shadow receiver. Arms are attached only when an arms unit exists, so
		// calling this before models load skips the arms.
		area_shadow_receiver = AreaShadowReceiver.SetupAreaShadowSettings( this.gameObject );
		if ( arms_controller != null ) {
			this.area_shadow_receiver.AttachUser( arms_controller.areaShadowUser );
			if ( isOwnPlayer ) {
				this.area_shadow_receiver.OverrideUpdateFrequency( AREA_SHADOW_FREQUENCY_OWN );	// 自キャラは距離が近い事が多いので、更新頻度を上げる			
			}
		}
	}

	/// <summary> レンダラーの有効化／無効化を切り替えます。</summary>
	//! arms_controllerと、shadow、load_modelを見ている
	public void SetVisible( bool _is_enable )
	{
		// The requested state is stored first, so a reserved request is replayed with it by Update
		// on a later frame.
		this.isVisibleRenderer = _is_enable;
		bool is_reserve = ( arms_controller == null ) || ( null == shadow ) || ( arms_controller.isCanVisible == false );
		if ( is_reserve ) {
			// まだ表示できない時は、いったん予約を入れて、次フレームで実行

			this.reserve_visible_state( _is_enable );
			return;
		}

		bool enable_arms_visible = true;
		// In the city, arms follow the is_show_arms_in_city setting. In other fields they show
		// whenever the player does.
		if ( FieldManager.StayingField == StayingFieldType.City ) {
			enable_arms_visible = is_show_arms_in_city;
		}

		// Until the basic motions load, the model, arms, shadow and lockon are all hidden, and the
		// request is reserved for retry.
		if ( is_done_loading_basic_animaitons ) {
			this.model_controller.SetVisible( _is_enable );
			this.arms_controller.SetVisible( _is_enable && enable_arms_visible );
			SetVisibleShadow( _is_enable );
			change_lockon_visible( _is_enable );
		} else {
			// 基本モーションのロードがまだ終わっていない
			this.model_controller.SetVisible( false );
			this.arms_controller.SetVisible( false );
			change_lockon_visible( false );
			SetVisibleShadow( false );
			reserve_visible_state( _is_enable );
		}
	}



	/// <summary> 街で武器を表示するかを引数で切り替えます。</summary>
	public void SetArmsVisibleInCity( bool _is_visible )
	{
		this.is_show_arms_in_city = _is_visible;
		if ( FieldManager.StayingField != StayingFieldType.City ) {
			return;
		}
		reflesh_arms_visible();
			
	}
	
	///<summary> this の is_show_arms に合わせて表示を変更 </summary>
	private void reflesh_arms_visible()
	{
		// Changes arms visibility alone and leaves the model and shadow alone. It does nothing
		// until the arms can be shown.
		if ( arms_controller == null ) return;
		if ( arms_controller.isCanVisible == false ) {
			return;
		}

		bool enable_visible = true;
		if ( FieldManager.StayingField == StayingFieldType.City ) {
			enable_visible = is_show_arms_in_city;
		}
		this.arms_controller.SetVisible( this.isVisibleRenderer && enable_visible );
	}

	/// <summary> ビジブルを予約 ( 武器が読み込み中で、表示できない時などに使用 ) </summary>
	private void reserve_visible_state( bool _state )
	{
		// Update sees is_request_visible and calls SetVisible again with isVisibleRenderer.
		this.is_request_visible = true;
		this.isVisibleRenderer = _state;
	}

	/// <summary>影の描画を切り替える（ビジブルレベル）</summary>
	public void SetVisibleShadow( bool _is_enable )
	{
		// The shadow is active only when both the player and the shadow flag are visible. The flag
		// is kept so a later visible call restores it.
		if ( shadow == null ) return;
		shadow_is_visible = _is_enable;
		if ( isVisibleRenderer ) {
			shadow.SetActive( shadow_is_visible );
		} else {
			shadow.SetActive( false );
		}
	}

	///<summary> 通常待機モーションを設定して再生する </summary>
	public void SetDefaultAnimation()
	{
		// In the city, city timeline effects are loaded before idle becomes the default and plays.
		if ( !hasModelData ) return;
		if ( puppeteer == null || motion_names_base == null ) return;
		if ( FieldManager.StayingField == StayingFieldType.City ) {
            //アビスドライブ持ってる状態で、都市から移行するタイミングだと古いものが適用されているため
            //都市でしか出てこないモーションidに対してタイムラインを探索させる
            SetDefaultEffects( PlayerTimelineSelector.GetCityID() );
		}

		puppeteer.SetDefaultAnimationID( motion_names_base.Idle );
		puppeteer.PlayAnimation( motion_names_base.Idle );
	}


	///<summary> フォーム状態をセットする </summary>
	public void SetDefaultArmsState()
	{
		if ( arms_controller == null ) return;
		StayingFieldType field_type = FieldManager.StayingField;
		// The arms form comes from the current field and arms mode, and the arms are parented to
		// the field-specific offset bone.
		ArmsMotion.ARMS_FORM arms_form = PlayerControllerUtilities.GetArmsMode( field_type, this.armsMode );
		Transform arms_parent = get_arms_offset( bladeType );
		arms_controller.SetDefaultState( arms_form, arms_parent );
	}

	///<summary> 管理してるモデル、武器、再生モーションを加速する </summary>
	public void SetFormChangeSpeed( float _speed )
	{
		// The same speed goes to the arms form-change animation and the Puppeteer playback, so
		// both stay in step.
		if( puppeteer == null || arms_controller == null ) return;
		arms_controller.SetChangeFormAnimationSpeed( _speed );
		puppeteer.ChangePlaySpeed( _speed );
	}

	///<summary> ガードキャンセル( もし準備中であれば ) </summary>
	public void CancelGuard()
	{
		if( arms_controller == null ) return;
		arms_controller.CancelGuard();
	}


    /// <summary>
    /// 走行・ダッシュの速度を初期化
    /// </summary>
    private void init_move_speed()
    {
        // These values feed playerMoveSpeed and are reset each time reset_player_state runs.
        param.run_speed = 500;
        param.dash_speed = 900;
    }

	// 起き上がりなどで戻す項目
	private void init_condition()
	{
		// The dead-state unit is dropped only when the player was dead, so a live reset leaves the
		// slot untouched.
		if ( condition.isDead ) {
			remove_operation_unit( OperationUnitType.DeadStateController );
		}
		condition.isDead = false;
	}
	
	/// <summary> プレイヤーの移動できる状態などを基本状態に戻す </summary>
	private void reset_player_state()
	{
		// Returns to a grounded, standing, controllable state with gravity on, no knockback, no
		// aim, jump counts cleared and the camera rotation reset.
		init_move_speed();
		init_condition();

		ChangeMoveStateAndResetMovingTime( MOVE_STATE.Stand );
		if( damage_manager != null ) damage_manager.InitState();
		if( isOwnPlayer && unique_funcitons != null ) ( this.unique_funcitons as IOwnPlayerOnly ).InitTouchID();
		cameraRotation = Quaternion.identity;
		location_state = PlayerLocationState.Grounded;
		SwitchGravityState( true );
		SwitchEnableMove( true );
		SwitchEnableControl( true );
		aerial_state.ResetCount();
		ground_state = GroundState.Normal;

		is_blown_off = false;
		isAimMode = false;
	}

	//! プレイヤーから見てプレイヤーの武器があるべき位置を得る（絶対位置ではありません）
	private Transform get_arms_offset( BLADE_TYPE _type )
	{
		// For fields other than battle, none and city, the name stays empty and the bone lookup is
		// done with an empty name.
		if ( !hasModelData ) return null;
		string name = string.Empty;

		switch ( FieldManager.StayingField ) {
			case StayingFieldType.BattleField:
			case StayingFieldType.NotStaying:
				name = PlayerControllerUtilities.GetArmsOffsetNameAtBattle( _type );
				break;
			case StayingFieldType.City:
				name = PlayerControllerUtilities.GetArmsOffsetNameAtCity( _type );
				break;
		}
		Transform bone = model_controller.GetBone( name );
		if ( bone == null ) return null;
		return bone;
	}

	//! プレイヤーの初期状態を決める
	private void set_start_state( Vector3 _pos, Quaternion _rot )
	{
		// Position and rotation are written in local space, the moving receiver is re-bound, and
		// updates start.
		if ( enabledUpdate == true ) return;	// 既に有効なら、上書きしない
		transform.localPosition = _pos;
		transform.localRotation = _rot;
		InitMovingReceiver();
		enabledUpdate = true;
    }

    //! プレイヤーの位置情報のセット(ローカル座標を指定)
    public void SetPosition(Vector3 _position, float _angle)
	{
        // Sets local position and yaw only. Unlike set_start_state, it does not touch
        // enabledUpdate or the moving receiver.
        transform.localPosition = _position;
        transform.localRotation = Quaternion.AngleAxis(_angle, Vector3.up);
    }



    /// <summary> ステートを変更 </summary>
    public void ChangeMoveState( PlayerController.MOVE_STATE _move_state )
    {
        moveState = _move_state;
    }

    public void ChangeMoveStateAndResetMovingTime( PlayerController.MOVE_STATE _move_state )
    {
        // Resetting moving_time here restarts the dash threshold count from zero.
        moving_time = 0f;
        moveState = _move_state;
    }

	///<summary> モーションの切り替え </summary>
	public void MoveMotionSelector()
	{
		// Example: a stick held for 1.4 seconds without aiming passes 1.3, so Dash is chosen and
		// the state becomes Dash. At 1.0 seconds Run plays.
		int new_id = 0;
		moving_time += Time.deltaTime;
		if ( moving_time > PlayerController.THRESHOLD_DASH && !isAimMode ) {
			new_id = motion_names_base.Dash;
			ChangeMoveState( PlayerController.MOVE_STATE.Dash );
		} else {
			new_id = motion_names_base.Run;
		}

		// Only a city dash plays at 1.2 speed. If the chosen motion is already playing, only its
		// speed is changed, so the motion is not restarted.
		float motion_speed = ( ( moveState == PlayerController.MOVE_STATE.Dash ) && motion_names_base.isCityFieldMotion ) ? 1.2f : 1f;
		if( emotional_action_manager.isLockOtherMotion == false ) {
			if( puppeteer.IsPlaying( new_id ) ) {
				this.puppeteer.ChangePlaySpeed( motion_speed );
			} else {
				puppeteer.PlayAnimation( new_id, motion_speed );
			}
		}
	}

    //! スティックに入力されている方向とそれに対応するモーションを返す
    private ActionControl.MOVE_DIRECTION move_direction( bool _sync_rotation )
    {
        // The local player reads raw stick input. Others read the move vector received for them
        // through their unique unit.
        Vector3 input_dir = Vector3.zero;
		if( this.isOwnPlayer ) {
			IOwnPlayerOnly own_funcs = this.unique_funcitons as IOwnPlayerOnly;
			input_dir = own_funcs.inputRawDir;
		} else {
			IOthersPlayerBase other_funcs = this.unique_funcitons as IOthersPlayerBase;
			input_dir = other_funcs.moveVectorDirection;
		}
		return PlayerControllerUtilities.CalcMoveDirection(
			input_dir, this.transform, this.cameraRotation, _sync_rotation	);
    }

	/// <summary> 宙づり処理判定 </summary>
	private void check_and_exec_hanging()
	{
		// Hanging is checked only while aerial, outside loop motion events, alive, and falling. A
		// vertical velocity of zero or more returns early.
		if( LocationState != PlayerLocationState.Aerial ) return;
		if ( IsRunLoopMotionEvent ) return;
		if( damage_manager.isDead ) return;
		float y_velocity = player_move_unit.velocityVirtical;
		float y_velocity_positive = Mathf.Abs( y_velocity );
		if( y_velocity >= 0f ) return;	// 上昇中は判定しない
		// The hanging controller receives the falling speed as a positive value.
		bool isHanging = hanging_controller.CheckHanging( y_velocity_positive );
		if ( !isHanging ) return;

		// 各種アクション、状態を設定
		this.act_ctrls_manager.StopAction();
		act_ctrls_manager.EnableAerialAction();

		// 宙づり状態へ移行
		hanging_controller.ExecHanging();

		// モーションの再生切り替え
		location_state = PlayerLocationState.Hanging;
		int motion_id = motion_names_base.Hanging;
		if ( puppeteer.IsPlaying( motion_id ) == false ) {
			puppeteer.PlayAnimation( motion_id );
		}
		aerial_state.ResetCount();
		// Blade mode keeps the blade form. Every other arms mode switches directly to the gun
		// form.
		ArmsMotion.ARMS_FORM form 
		= ( this.armsMode == ArmsModeType.Blade )
		? ArmsMotion.ARMS_FORM.Blade
		: ArmsMotion.ARMS_FORM.Gun;
		arms_controller.ChangeArmsFormDirectly( form );

		// 重力を反映しないように
		player_move_unit.ResetVirticalVelocity();
	}


	///<summary> プレイヤーに重力を与えます。 </summary>
	private void apply_gravity()
	{
		// 重力をかける
		if ( isEnabledGravity ) {
			// Gravity is applied only when enabled, but falling and landing are checked every
			// frame regardless.
			player_move_unit.gravityMove();
		}

		update_falling_state();
	}

	//! 落下判定
	private void update_falling_state()
	{
		// 床判定
		Ray ray = new Ray( transform.position, Vector3.down );
		// The two single-layer masks have different bits, so adding them gives the same mask as a
		// bitwise OR.
		int ground_mask = Layer.MaskFromType(Layer.Type.Ground) + Layer.MaskFromType(Layer.Type.Ground_Moving);
		RaycastHit hit;
		bool is_check_ground = Physics.Raycast( ray, out hit, float.MaxValue, ground_mask );
		shadow_position = ( transform.position );
		if ( is_check_ground ) {
			shadow_position = hit.point;
			// The shadow is lifted 1 unit above the hit point.
			shadow_position.y++;
		}

		// A freefall start takes priority. Otherwise landing is tested with the object the ray
		// hit, which is null when nothing was hit.
		if ( check_freefall( hit ) ) {
			StartFreefall();
		} else {

			GameObject hit_object = hit.collider != null ? hit.collider.gameObject : null;
			if ( check_landing( hit ) ) {	// 着地できるかどうかの判断
				act_landing( hit_object );
			}
		}
	}

	///<summary> 着地できるかどうかを判定する </summary>
	private bool check_landing( RaycastHit _hit )
	{
		// 落下している and 着地までの距離が一定以下なら着地
		if ( player_move_unit.velocityVirtical < 0 && _hit.distance < 30f) {	// ボスの真上から落ちるとすり抜けるため…
            return true;
		}
		return false;
    }

	/// <summary> 着地時 着地に対する各種設定（モーション再生など）を行います </summary>
	private void act_landing( GameObject _hit_object )
	{
		//空中にいない場合は処理終了
		if( ( LocationState == PlayerLocationState.Grounded ) == true ) return;
		aerial_state.ResetCount();

		if ( isEnabledControl && !act_ctrls_manager.isActionRunning ) {
			SwitchEnableMove( true );
		}
		location_state = PlayerLocationState.Grounded;
		player_move_unit.ResetVirticalVelocity();

		act_ctrls_manager.EnableAerialAction();

		if ( !act_ctrls_manager.isActionRunning ) {
			// The landing motion plays only outside an action, but idle is always set as the
			// default to return to.
			puppeteer.PlayAnimation( motion_names_base.JumpLanding );
		}
		puppeteer.SetDefaultAnimationID( motion_names_base.Idle );
        
		// Landing on a Ground_Moving layer object binds the moving receiver to it and raises the
		// slope limit. Any other ground unbinds the receiver.
		bool is_ground_moving = ( _hit_object != null ) ? Layer.CheckLayer( _hit_object, Layer.Type.Ground_Moving ) : false;
		if ( is_ground_moving ) {	// 動く足場のレイヤーかどうか
			moving_receiver.SetMoving( _hit_object.transform );
			ground_state = GroundState.Moving;
			character_controller.slopeLimit = CHARCTRL_SLOPE_MOVING;
		}else{
			moving_receiver.RemoveMoving();
			ground_state = GroundState.Normal;
			character_controller.slopeLimit = CHARCTRL_SLOPE_NORMAL;
		}

		// Stamina recovery, locked when jumping, is unlocked on landing unless an action is still
		// running.
		if ( !act_ctrls_manager.isActionRunning &&  (!player_stamina.isEnableRecovery)) {
			player_stamina.UnlockRecovery();
		}

		// For other players and APCs, a jump without actions resets the action state once they
		// land.
		if( isOtherPlayerOrApc && act_ctrls_manager.isJumpWithNoActions ) {
			act_ctrls_manager.ResetActionState();
		}
	}

	/// <summary> 隙間への落下発生時 true を返す </summary>
	private bool check_freefall( RaycastHit _hit )
	{
		bool ret = false;
        // Example: grounded with the floor 40 units below starts a fall. At 25 units, the player
        // stays grounded.
        if ((LocationState == PlayerLocationState.Grounded && _hit.distance > 30))
        {
			ret = true;
        }
		return ret;
	}

	///<summary> 隙間に落下したときの実装 </summary>
	private void act_freefall()
	{
		// Starts a fall with zero upward speed and plays the jump motion unless an action is
		// running. The falling motion becomes the default.
		location_state = PlayerLocationState.Aerial;
		player_move_unit.ResetVirticalVelocity();
		player_move_unit.InitJumpState( 0f );

		if ( !act_ctrls_manager.isActionRunning ) {
			puppeteer.PlayAnimation( motion_names_base.Jump );
		}
		
		puppeteer.SetDefaultAnimationID( motion_names_base.JumpFall );
	}

	///<summary> ジャンプ実行部分。ジャンプ回数などは StartJump() </summary>
	private void act_jump()
	{
		// The motion picks the first or the second jump from aerial_state. Stamina cost is looked
		// up per blade or gun type, and recovery stays locked until landing.
		location_state = PlayerLocationState.Aerial;
		player_move_unit.ResetVirticalVelocity();

		float power = 1;
		player_move_unit.InitJumpState( player_move_unit.jumpVelocity * power );

		// 飛べる回数によって、一回飛べる JUMP と、空中で飛ぶ JUMP_2 
		PlayerAerialState.JumpType jump_type = this.aerial_state.CurrentJumpType;
		int jump_motion_no = ( jump_type == PlayerAerialState.JumpType.First )
							? motion_names_base.Jump
							: motion_names_base.JumpSecond;
        
		puppeteer.PlayAnimation( jump_motion_no);

		puppeteer.SetDefaultAnimationID( motion_names_base.JumpFall );


		// Reports tutorial action 3 for the local player only.
		if ( TutorialManager.IsEntity && isOwnPlayer ) {		// ジャンプチュートリアル用
			TutorialManager.Instance.CheckPlayerActionForTutorial( 3 );
		}

		int useStamina = 0;
		if( armsMode ==  ArmsModeType.Blade ) {
			useStamina = Singleton<PlayerBasicActionDataManager>.Instance.GetBladeActionUseStamina( ActionControl.ACTIONS.Jump, bladeType, 0 );
		} else {
			useStamina = Singleton<PlayerBasicActionDataManager>.Instance.GetGunActionUseStamina( ActionControl.ACTIONS.Jump, gunType );
		}
		UseStamina( StaminaReduceType.Jump, useStamina );

		player_stamina.LockRecovery();
	}

	///<summary> 何かしらの被ダメージ判定で、ダウン動作を行うと同時に入力受け付けない </summary>
	public void ChangeToDeadState()
	{
		// change_to_dead_state blocks repeated deaths. Only this path plays the death voice and
		// calls StartDead with false.
		if ( !change_to_dead_state() ) {
			return;
		}
		dead_state_controller.Start();
		damage_manager.StartDead( false );
		this.PlaySystemVoice( SystemVoiceId.Dead );
	}

	///<summary> ダウン状態だったり、強制解除したりする時用 </summary>
	public void ForceChangeToDeadState( float _remain_sec )
	{
		// Starts the dead sequence with the given remaining seconds and calls StartDead with true,
		// and plays no voice.
		if ( !change_to_dead_state() ) {
			return;
		}
		dead_state_controller.Start( _remain_sec );
		damage_manager.StartDead( true );
	}


	///<summary> ダウン状態に移行します </summary>
	private bool change_to_dead_state()
	{
		// Returns false when already dead, so a second call keeps the running DeadStateController.
		// Otherwise a new controller is registered into its slot.
		if ( condition.isDead ) {
			return false;
		}
		condition.isDead = true;
		DeadStateController dead_controller = new DeadStateController( this.PlayerId, this.OnChangeDeadState, this, this.isOwnPlayer );
		register_operation_unit( dead_controller );
		return true;
	}

	///<summary> 死亡状態からの復帰させる </summary>
	public void RecoverFromDeadState( RecoveryType _recovery_type, Vector3 _pos, float _rotate_y )
	{
		// Recovery needs a registered dead-state unit. Afterwards the slot is cleared and the dead
		// flag reset.
		if ( dead_state_controller == null ) return;
		dead_state_controller.Recovery( _recovery_type, _pos, _rotate_y );
		remove_operation_unit( OperationUnitType.DeadStateController );
		condition.isDead = false;
	}

	///<summary> 物陰帰投中かどうか </summary>
	public bool IsStartLinkAid()
	{
		return link_aid_controller.isStartLinkAid;
	}

	/// <summary> 吹き飛ばされる処理実行 </summary>
	public void BlownOffPlayer( float _initial_velocity, Vector3 _direction )
	{
		// 進行ベクトルの算出
		Vector3 override_to_y0 = new Vector3( _direction.x, 0f, _direction.z );
		this.blown_off_direction = override_to_y0.normalized;

		float gravity_force = -588.39899f * 10f;
		float flight_time = GravityCalculation.CalcLandingTimeThrowVirtically( _initial_velocity, Mathf.Abs( gravity_force ) );
		float distance = ( 40f * 10f );
		// A zero flight time keeps the previous blown-off velocity instead of dividing by zero.
		if ( flight_time != 0f ) {
			this.blown_off_velocity = distance / flight_time;
		}
		player_move_unit.InitJumpState( _initial_velocity );
		location_state = PlayerLocationState.Aerial;
		this.is_blown_off = true;
		this.isEnabledMove = false;
	}
	//! ノックバックの終了宣言
	public void FinishBlownOffMove()
	{
		is_blown_off = false;
		this.isEnabledMove = false;
	}


	/// <summary> 重力を計算するかしないかの切り替え </summary>
	public void SwitchGravityState( bool _state )
	{
		// The jump state is reset only on a real change, so repeated calls with the same value do
		// nothing.
		if ( _state == isEnabledGravity ) return;
		if( player_move_unit != null ) {
			player_move_unit.InitJumpState( 0f );
		}
		
		isEnabledGravity = _state;
	}


	///<summary> 移動の有効／無効を切り替える </summary>
	public void SwitchEnableMove( bool _state )
	{
		if ( _state == isEnabledMove ) return;
		isEnabledMove = _state;
    }
    
    
    

	public void SwitchEnableControl( bool _state )
	{
		// Control also drives movement, and every real change puts the move state back to Stand
		// with a zeroed moving time.
		if ( _state == isEnabledControl ) return;
		isEnabledControl = _state;
		SwitchEnableMove( _state );
		ChangeMoveStateAndResetMovingTime( MOVE_STATE.Stand );
	}
    
    

	public void SwitchAimMode( bool _is_aim_mode )
	{
		// Blade mode never aims. A true request still switches the move state to Stand and reports
		// tutorial action 1, even in blade mode.
		this.isAimMode = ( armsMode == ArmsModeType.Blade ) ? false : _is_aim_mode;
		if ( _is_aim_mode ) {
			this.ChangeMoveState( MOVE_STATE.Stand );
			if ( TutorialManager.IsEntity ) {		// チュートリアル用
				TutorialManager.Instance.CheckPlayerActionForTutorial( 1 );
			}
		}
    }



	/// <summary> エイム・モードを解除する </summary>
	public void CancelAim()
	{
		// The local camera's aim is cancelled too, but only when a camera exists and is aiming.
		isAimMode = false;

		// カメラが無い時はしない。
		if ( this.isOwnPlayer ) {
			PlayerCamera camera = GameManager.Instance.playerCamera;
			if ( null == camera ) {
				return;
			}
			if ( camera.IsAimMode ) {
				camera.CancelAim();
			}
		}
	}



	public void SetPushOut( Vector3 _push_out )
	{
		player_move_unit.SetPushOut( _push_out );
	}

	///<summary> 入力操作方向へ回頭させる </summary>
	public void LookAtInputDirection()
	{
		// オーナーキャラのみ
		if ( isOwnPlayer ) {
			// Only the local player turns, and only when there is move input. Zero input leaves
			// the rotation as it is.
			IOwnPlayerOnly own_funcs = this.unique_funcitons as IOwnPlayerOnly;
			Vector3 input_dir = own_funcs.inputMoveDir;
			if ( input_dir != Vector3.zero ) {

				player_move_unit.ForceOverWriteRotation( Quaternion.LookRotation( input_dir ) );
			}
		}
	}


	///<summary> モーションの再生を停止して、モーションを基本モーションへ変更する </summary>
	public void ResetMotion( float _fade_span )
	{
		// Does nothing during loop motion events or death, so those motions are not overwritten.
		if ( puppeteer == null ) return;

		if ( IsRunLoopMotionEvent ) {	// `拠点帰投中に` `死亡中に` 動き方モーションを上書きしない
			return;
		}
		if ( IsDead ) {
			return;
		}

		int to_default_animation_id = 0;
		int target = 0;
		IOwnPlayerOnly own_funcs = this.unique_funcitons as IOwnPlayerOnly;
		// Other players have no local input, so on the ground they always return to Idle.
		Vector3 input_dir = ( own_funcs == null ) ? Vector3.zero : own_funcs.inputMoveDir;
		if ( location_state == PlayerLocationState.Grounded ) {
			// While grounded with input and the action manager not allowing movement, a dash in
			// progress keeps dashing and otherwise Run plays.
			if ( input_dir != Vector3.zero && !act_ctrls_manager.IsEnableMove() ) {
				if ( puppeteer.IsPlaying( motion_names_base.Dash ) ) {
					target = motion_names_base.Dash;
				} else {
					target = motion_names_base.Run;
				}
			} else {
				target = motion_names_base.Idle;
			}
			to_default_animation_id = target;
		} else {
			// In the air the jump motion plays, and the falling motion is set as the default to
			// return to.
			target = motion_names_base.Jump;
			to_default_animation_id = motion_names_base.JumpFall;
		}

		puppeteer.SetDefaultAnimationID( to_default_animation_id );
		puppeteer.PlayAnimationCrossFade( target, 1f, _fade_span );
		emotional_action_manager.Reset();

	}



	/// <summary> 武器を変更する </summary>
	public void ChangeArmsType( ArmsModeType _target )
	{
		// Switching to blade also leaves aim mode. The local camera is told the new arms mode.
		armsMode = _target;
		if( _target == ArmsModeType.Blade ) {
			this.SwitchAimMode( false );
		}

		if ( TutorialManager.IsEntity ) {		// チュートリアル用
			TutorialManager.Instance.CheckPlayerActionForTutorial( 2 );
		}

		if ( isOwnPlayer ) {
			GameManager.Instance.playerCamera.OnChangeArmsType( armsMode );
		}
	}

	/// <summary> 近接形態を変更 </summary>
	public void ChangeBladeType( BLADE_TYPE _target )
	{
		// Blade and gun type changes reload motions and refresh burst effects for that arms type.
		// A shield type change only stores the value.
		bladeType = _target;
		update_settings_related_arms();
		player_burst.RefreshArmsEffect( ArmsModeType.Blade );
	}
	///<summary> 銃形態を変更 </summary>
	public void ChangeGunType( GUN_TYPE _target )
	{
		gunType = _target;
		update_settings_related_arms();
		player_burst.RefreshArmsEffect( ArmsModeType.Gun );
	}
	///<summary> 盾形態を変更 </summary>
	public void ChangeShieldType( SHIELD_TYPE _target )
	{
		shieldType = _target;
	}

	///<summary> 武器の種類が変更されたとき呼び出され、モーションが変更 </summary>
	private void update_settings_related_arms()
	{
		// Motion names are renewed at once. Action info and motion loading follow only when
		// Puppeteer exists, and the loader calls callback_change_parts_type when done.
		motion_names_base.RenewNames();
		if ( puppeteer != null ) {
			act_ctrls_manager.SetActCtrlInfo( bladeType, gunType, arms_controller, puppeteer );
			StartCoroutine( loading_cotourine_player_motions( callback_change_parts_type ) );
		}
	}

	///<summary> プレイヤーモーションの差し替え完了を検知し、ニュートラル状態に移る </summary>
	private void callback_change_parts_type()
	{
		// After swapped motions load, the motion resets with no fade and idle plays.
		if( puppeteer == null ) return;
		ResetMotion( 0f );
		puppeteer.PlayAnimation( motion_names_base.Idle );
	}

    /// <summary>
    /// 射撃構え中、カメラ回転と機体回転を同期
    /// </summary>
	private void update_camera_mode_rotation()
	{
		// Acts only when aiming in gun mode. The body turns to the camera rotation, and the
		// joint_Body bone is pitched by the aim angle on top of the animated pose.
		if (!isAimMode) return;
		if ( armsMode != ArmsModeType.Gun ) {
			return;
		}
		player_move_unit.ForceOverWriteRotation( this.cameraRotation );
		player_move_unit.UpdateRotate();

		Transform bone_Body = ( model_controller.GetBone( "joint_Body" ) );
		Quaternion body_rotate = bone_Body.rotation;
		bone_Body.rotation = this.aim_angle_rotation * body_rotate;
	}

    //! プレイヤーの操作情報の送信データを作成。自プレイヤーのみ使用する。
    private ActionSendingData create_action_sending_data(ActionControl.ACTIONS _action) {
        // Only the local player builds packets. Others and APCs get null.
        if ( isOtherPlayerOrApc ) return null;

        Vector3 rotate_vec = Vector3.zero;
        float rotate_y = 0f;
        // The sent direction is the stick's yaw when there is input, otherwise the body's current
        // yaw. The body yaw is sent separately either way.
        bool is_successful = convert_input_dir2euler_angles( out rotate_vec );
        if ( is_successful ) {
            rotate_y = rotate_vec.y;
        } else {
            rotate_y = this.rotateYAxis;
        }
        float body_y = this.rotateYAxis;

        // The int sent with the action depends on its kind: emotion id, optional integer, 0 with a
        // link aid target, bullet or pass ids, or an arms mode value.
        if (ACTIONSComparer.IsEmotionsAction( _action )) {
            return new ActionSendingData( _action, emotional_action_manager.latestEmotionId, FieldObjectId.InvalidFieldObjectId, rotate_y, transform.position, body_y );
        } else if (ACTIONSComparer.IsMultiplePartsAction( _action )) {
            return new ActionSendingData( _action, act_ctrls_manager.currentOptionalInteger, target_controller.targetEnemyObjectId, rotate_y, transform.position, body_y );
		} else if( _action == ACTIONS.LinkAidStart ) {
			return new ActionSendingData( _action, 0, link_aid_controller.targetObjectId, rotate_y, transform.position, body_y );
		} else if( armsMode == ArmsModeType.Gun && ACTIONSComparer.IsShotAction( _action ) ) {
			// バレットタイプ変更を送信。
			if ( _action == ACTIONS.PassShot ) {
				return new ActionSendingData( _action, pass_bullet_controller.reserveAragamiBulletId, pass_bullet_controller.targetObjectId, rotate_y, transform.position, body_y );
			}
			int bullet_edit_id = player_bullet.reservedBulletEditId;
			FieldObjectId target_object_id = player_bullet.reserveTargetObjectId;
			return new ActionSendingData( _action, bullet_edit_id, target_object_id, rotate_y, transform.position, body_y );
		} else if ( _action == ACTIONS.MeleeTrample || _action == ACTIONS.RangedTrample || _action == ACTIONS.Teleport) {
			// ステップ回避の発生する装備形態を送信。
			int mode_value = (int)this.armsMode;
			// Trample actions send the opposite arms mode. For example, a blade-mode trample sends
			// the Gun value, while Teleport sends the current mode.
			if ( _action == ACTIONS.MeleeTrample || _action == ACTIONS.RangedTrample ) {
				if ( this.armsMode == ArmsModeType.Blade ) {
					mode_value = (int)ArmsModeType.Gun;
				} else {
					mode_value = (int)ArmsModeType.Blade;
				}
			}
			return new ActionSendingData(
				_action, mode_value, target_controller.targetEnemyObjectId, rotate_y, transform.position, body_y
			);
		} else {
            return new ActionSendingData( _action, 0, target_controller.targetEnemyObjectId, rotate_y, transform.position, body_y );
        }
    }

	/// <summary>
	/// One queued action with its combo count and abyss flag. send_comm_own_player turns each into
	/// a full packet at send time.
	/// </summary>
	private struct SendActionData
	{
		public ActionControl.ACTIONS actionId { get; private set; }
		public int comboCount { get; private set; }
		public bool isAbyssDrive { get; private set; }
		public SendActionData( ActionControl.ACTIONS _action, int _combo_count, bool _is_abyss_drive ) : this()
		{
			this.actionId = _action;
			this.comboCount = _combo_count;
			this.isAbyssDrive = _is_abyss_drive;
		}
	}

	/// <summary> アクションデータを予約する </summary>
	public void ReserveSendPlayerAction( ActionControl.ACTIONS _action, int _combo_count = 0, bool _is_abyss_drive = false )
	{
		// Queued actions are sent in LateUpdate of the same frame, in the order they were queued.
		this.list_send_data.Add( new SendActionData( _action, _combo_count, _is_abyss_drive ) );
	}


	/// <summary> 送信リストを全て送信 ( 最後に移動データも送信 ) </summary>
	private void send_comm_own_player()
	{
		// Every queued action is sent with position and direction from packet-build time. This
		// runs only for the local player, whose packet builder returns a packet.
		for ( int i = 0; i < list_send_data.Count; ++i ) {
			SendActionData action_data = list_send_data[i];
			ActionSendingData send_data = this.create_action_sending_data( action_data.actionId );
			if ( send_data == null ) {
				return;
			}
			PlayerCommunicator.SendCommPlayerAction( send_data, action_data.comboCount, action_data.isAbyssDrive );
		}
		list_send_data.Clear();


		// A move packet follows the actions every frame, but only while a Field3DCommManager
		// exists.
		if ( SingletonDeletableMonoBehaviour<Field3DCommManager>.IsEntityInstance ) {
			Field3DCommManager.Instance.SendPlayerMovePacket( false );
		}
	}

	/// <summary> ログ表示 </summary>
	[Conditional( "LOG_DETAIL_EULER_TO_BYTE" )]
	private void log_detail_euler_to_byte( string _title, byte _byte_angle )
	{
	}





	//------スタミナシステムここから----
	public void SwitchEnableUsingStamina( bool _can_use )
	{
		// InitField3D sets this from the field type. While false, UseStamina spends nothing.
		can_use_stamina = _can_use;
	}

	///<summary> 指定した種類で、スタミナ値を計算 </summary>
	public void UseStamina( StaminaReduceType _type, int _use_stamina )
	{
		if ( !can_use_stamina ) return;
		player_stamina.UseStamina( _type, _use_stamina );
	}
	//------スタミナシステムここまで----


	public bool UseOP( int _usage )
	{
		// Only checks that the OP is enough, and plays the error sound when it is not. No OP is
		// deducted here.
		if ( SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsEnoughOP( _usage ) ) {
			return true;
		}
		PlayerCommonSEList.PlaySE( PlayerCommonSEType.NOZZLE_ERROR, this.transform.position );
		return false;
	}
	public bool UseOPWithBullet()
	{
		// The OP needed comes from the bullet unit's current bullet.
		int use_op = player_bullet.GetNeedOP();
		return UseOP( use_op );
	}

    public bool IsEnoughOP()
	{
		int use_op = player_bullet.GetNeedOP();
		return PlayerStatusManager.Instance.IsEnoughOP( use_op );
    }
	public void IncreaseAirShotCount()
	{
		this.aerial_state.IncreaseAirShot();
	}

	///<summary> 次の射出弾道と対象とするオブジェクトを指定する </summary>
	public void ReserveShotBullet( PlayerBulletType _bullet )
	{
        // During an action, a bullet can be reserved only if that action allows gun-specific
        // shooting.
        if( this.act_ctrls_manager.isActionRunning && this.act_ctrls_manager.isShootableGunsUnique == false ) {
            return;
        }
        player_bullet.ReserveNextBulletType( 
			_bullet, this.target_controller.targetEnemyObjectId, this.target_controller.targetPlayerObjectId );
	}
	///<summary> 次の射出弾道と対象とするオブジェクトを指定する </summary>
	public void ReserveAragamiBullet()
	{
        if( this.act_ctrls_manager.isActionRunning && this.act_ctrls_manager.isShootableGunsUnique == false ) {
            return;
        }

		int agr_id = GameManager.Instance.aragamiBulletController.reserveAragamiBulletID;
		player_bullet.ReserveNextAragamiBullet(
			agr_id, this.target_controller.targetPlayerObjectId, this.target_controller.targetEnemyObjectId, this.gunType );
	}

	///<summary> 予約された弾を射出する </summary>
	public void ShotBullet()
	{
		// The local player's Aragami shot consumes the reserved bullet. The shot is announced only
		// when Use reports a first use.
		if ( isOwnPlayer && player_bullet.reservedBulletType == PlayerBulletType.Aragami ) {
			AragamiBulletController arc = GameManager.Instance.aragamiBulletController;
			int ara_id = arc.reserveAragamiBulletID;
			bool is_first_use = arc.Use();
			if ( is_first_use ) {
				FieldObjectId target_id = player_bullet.reserveTargetObjectId;
				PlayerCommunicator.SendCommAragamiBulletShot( ara_id, target_id, false );
			}
		}

		Quaternion rotate;
		// The rotation matches shotPosition: pitched by aim when aiming, otherwise the body
		// rotation.
		if ( isAimMode ) {
			rotate = this.aim_angle_rotation * this.transform.rotation;
		} else {
			rotate = this.transform.rotation;
		}

		player_bullet.ShotBullet( this.shotPosition, rotate, isOwnPlayer, gunType, isPlaySe, PlayerId );
	}

	///<summary> 攻撃の予約をキャンセルする </summary>
	public void CancelShotBullet()
	{
		player_bullet.ClearReservedBullet();
	}


	///<summary> オーナーキャラから他キャラへパスする射撃を準備する ( 他キャラでは行っていない ) </summary>
	public void ReservePassBullet()
	{
		// 他プレイヤーは行わない
		if ( isOtherPlayerOrApc ) {
			return;
		}
		
		// パス対象が存在しているか
		bool is_valid = false;
		if( target_controller.targetPlayerObjectId.isPlayerId ) {
			is_valid = FieldPlayerManager.Instance.IsAlive( target_controller.targetPlayerObjectId );
		}
		if( is_valid == false ) {
			string message = Singleton< TextDataManager >.Instance.GetToastMessage( WordsAndText.ToastMessageID.NoPassTarget );
			SingletonMonoBehaviour< UIToastMessage >.Instance.AddToast( message );
			PlayerCommonSEList.PlaySE( PlayerCommonSEType.NOZZLE_ERROR, transform.position );
			return;
		}
		
		// 送信のステートを作る
		int aragami_id = GameManager.Instance.aragamiBulletController.reserveAragamiBulletID;
		this.pass_bullet_controller.Reserve( aragami_id, target_controller.targetPlayerObjectId );
	}


	/// <summary> 物陰帰投制限時間を受け取れるかどうか </summary>
	public bool CanRecvLinkAidLimit( FieldObjectId _own_object_id, bool _check_block )
	{
		// Without a dead-state unit the answer is false. With _check_block, an active link aid
		// block refuses even when the controller would accept.
		if ( dead_state_controller == null ) {
			return false;
		}
		bool can_recv_value = this.dead_state_controller.CanRecvLinkAidLimit( _own_object_id );
		if( _check_block && dead_state_controller.isLinkAidBlocking ) {
			return false;
		}
		return can_recv_value;
	}

	/// <summary> 物陰帰投制限時間を取得する </summary>
	public float GetLinkAidLimit()
	{
		// Returns 0 when the player is not in the dead state.
		if ( dead_state_controller == null ) {
			return 0f;
		}
		return dead_state_controller.VergeOfDeathLimit;
	}



	public void SetDefaultEffects( int _timeline_id )
	{
		// The flag stays raised until callback_default_effects runs. The abyss drive coroutine
		// waits on it.
		if ( !hasModelData ) return;
		loading_default_effects = true;
		MasterDataManager.playerActionData.GetWithLoad( callback_default_effects, _timeline_id );
	}

	// コールバック
	private void callback_default_effects( ConvertedActionData[] _a_load_data, int _timeline_id )
	{
		// Null data clears the flag without registering anything. Otherwise timelines are set and
		// effect resources loaded before the flag is cleared.
		if ( _a_load_data == null ){
			loading_default_effects = false;
			return;
		}
		set_default_timeline_data( _a_load_data, _timeline_id );
		puppeteer.LoadEffectTimelineResource( FieldObjectId );
		loading_default_effects = false;
	}

	///<summary> パーティ参加時のボイス読み込み用 </summary>
	public void OnPartyJoin()
	{
		// Voice resources load only for other players or APCs, and only in a 3D field. Effect
		// voice needs a model too.
		if ( SceneManager.Instance.isCurrentField3D() && isOtherPlayerOrApc ) {
			voice_controller.LoadSystemVoice( true );
			if ( hasModelData ) {
				puppeteer.LoadEffectTilelineResourceVoice( this.FieldObjectId );
			}			
		}
	}

	///<summary> アビスドライブを登録。 </summary>
	public void SetAbyssDrive( int _factor_id, int _level )
	{
		// A timeline id of 0 clears the stored factor and removes the abyss drive. Otherwise the
		// stored factor is replaced and the current effect resources disposed before loading
		// starts.
		if( !hasModelData ) return;
		var data = Singleton<SkillDataManager>.Instance.GetAbyssDrivaTimelineID( _factor_id, _level );
		if ( data == 0 ) {
			currentAbyssDriveFactorId = 0;	// パラメータ上はクリアされたことにする
			currentAbyssDriveFactorLevel = 0;
			RemoveAbyssDrive();
			return;
		}

		currentAbyssDriveFactorId = _factor_id;	// データリストに存在している場合に変数を変更
		currentAbyssDriveFactorLevel = _level;
		// 今持ってるアビスドライブ外して、指定した強化素材に対応するアビスドライブを装備させる。
		EffectTimeLineResource effect_resource = puppeteer.GetEffectTimeLineResource();
		effect_resource.ClearId();
		puppeteer.DisposeEffectTimelineResource( PlayerId );
		// Loading goes on in the coroutine, while change_abyss_drive_effect updates the effect
		// streams at once from the new factor.
		StartCoroutine( coroutine_for_setting_abyss_drive( data ) );

		change_abyss_drive_effect();
	}
	private IEnumerator coroutine_for_setting_abyss_drive( int _id, bool _is_reflesh_load = false )
	{
		// A timeline built for a different blade type stops here without raising the loading flag.
		PlayerMotionTimelineID timeline_id = new PlayerMotionTimelineID( _id );
		if ( timeline_id.GetBladeType() != this.bladeType ) {
			yield break;
		}

		loading_abyss_drive = true;

		RemoveAbyssDrive();
		// Waits for the default effects that RemoveAbyssDrive just requested, so abyss timelines
		// register after them.
		while ( loading_default_effects ) {
			yield return null;
		}
		// Waits at most one frame for the resource to become disposable before loading.
		if( !EffectTimeLineResource.IsCanDisposeResource ) {
			yield return null;
		}
		MasterDataManager.playerActionData.GetWithLoad( callback_abyss_drive, timeline_id.Id, _is_reflesh_load );
	}

	// コールバック
	private void callback_abyss_drive( ConvertedActionData[] _load_action_datas, int _kick_back_timeline_id )
	{
		// Null data clears the loading flag and keeps the previously equipped id.
		PlayerMotionTimelineID timeline_id = new PlayerMotionTimelineID( _kick_back_timeline_id );

		if ( _load_action_datas == null ) {
			loading_abyss_drive = false;
			return;
		}

		this.equipedAbyssDriveID = timeline_id;

		int abyss_drive_unique_id = timeline_id.WithoutLevelId;	// タイムライン,アビスドライブ

		ActionControl.AbyssDriveActionData motion_control_config = new ActionControl.AbyssDriveActionData( abyss_drive_unique_id );
		// Part data starts from the config's start combo count. The same count filters timelines
		// in set_timeline_data_abyss_drive.
		ActionControl.AbyssDriveActionDataPartGroup part_group = PlayerTimelineSelector.ToAbyssDriveControlData( _load_action_datas, motion_control_config.StartComboCount );

		// 設定情報を記憶。
		motion_control_config.SetPartData( part_group );
		act_ctrls_manager.SetAbyssDrive( motion_control_config );

		// ヒットエフェクト演出
		this.hit_effect_controller.SetAbyssDriveEffect( motion_control_config.HitEffectName );

		// データ
		set_timeline_data_abyss_drive(
			_load_action_datas, motion_control_config.StartComboCount, part_group, motion_control_config.IsOriginalControl() );

		// 武器別アニメーション、エフェクトリソース類のロード
		AnimationNamesPair[] new_motion_names = get_names_pair( part_group.GetAllMotionNames() );
		// Abyss motions load through the same path as base motions, then effect resources are
		// reloaded for this player.
		puppeteer.LoadAnimationResources( part_group.GetAllMotionIDs(), new_motion_names, "Animation/Pc/" );
		puppeteer.LoadEffectTimelineResource( this.FieldObjectId );

		loading_abyss_drive = false;
	}

	///<summary> デフォルトのタイムライン ( エフェクト ) 登録用 </summary>
	private void set_default_timeline_data( ConvertedActionData[] _a_load_data, int _timeline_id )
	{
		// Example: the city id always uses blade mode. Otherwise an id whose quotient by 100000000
		// is 1, such as 123456789, picks blade, and a quotient of 2 picks gun.
		if ( _a_load_data == null ) return;
		Dictionary<string, Transform> d_bone =  model_controller.GetBonesDictionary();

		ArmsModeType mode = ArmsModeType.Blade;
		bool is_city_timeline_id = ( _timeline_id  == PlayerTimelineSelector.GetCityID() );
		if ( is_city_timeline_id == false ) {
			if ( ( _timeline_id / 100000000 ) == 1 ) {
				mode = ArmsModeType.Blade;
			} else {
				mode = ArmsModeType.Gun;
			}
		}

		for ( int i = 0; i < _a_load_data.Length; i++ )
		{
			ConvertedActionData convert_action = _a_load_data[i];

			for ( int j = 0; j < convert_action.arrayPartData.Length; j++ ) {
				ConvertedActionPartData part_data = convert_action.arrayPartData[j];

				int animation_id = 0;
				// Parts with a negative id are skipped. City and field-common actions are
				// converted to their own motion ids, and other actions combine the action and part
				// ids.
				if ( part_data.partId >= 0 ) {
					if ( is_city_timeline_id ) {
						animation_id = MotionNamesUtility.ConvertToCityMotion( convert_action.actionId );
					} else if( MotionNamesUtility.IsFieldCommonAction( convert_action.actionId ) ) {
						animation_id = MotionNamesUtility.ConvertToBattleCommon( convert_action.actionId, mode );
					} else {
						animation_id = MotionNamesUtility.CalcID( convert_action.actionId, part_data.partId );
				}

					// Default timelines carry the current trail gradation id. Abyss timelines pass
					// -1 instead.
					puppeteer.SetActionTimeline(
						animation_id,
						part_data.arrayEffectParam,
						part_data.arrayCollisionParam,
						transform,
						d_bone,
						trail_gradation_id,
						part_data.isDisablePushBack,
						FieldObjectId,
						voice_controller.PlayRandomVoice
					);
				}
			}
		}
	}

	/// <summary> 現在の形状に対応した、アビスドライブ用 アクション情報をぶち込む。 </summary>
	private void set_timeline_data_abyss_drive( ConvertedActionData[] _array_action, int _start_combo_count, ActionControl.AbyssDriveActionDataPartGroup _part_group_data, bool _is_original_control )
	{
		// Parts below the start combo count are skipped. Original-control drives look up motion
		// ids by action, part and 1-based part index.
		for( int i = 0; i < _array_action.Length; ++i ) {
			ConvertedActionData convert_action = _array_action[i];

			for( int j = 0; j < convert_action.arrayPartData.Length; ++j ) {
				ConvertedActionPartData part_data = convert_action.arrayPartData[j];
				if( part_data.partId < _start_combo_count ) continue;

				Dictionary<string, Transform> d_bone = model_controller.GetBonesDictionary();
				int animation_id = 0;
				if ( _is_original_control ) {
					animation_id = _part_group_data.GetMotionID( convert_action.actionId, part_data.partId, j + 1 );
				} else {
					animation_id = MotionNamesUtility.CalcID( convert_action.actionId, part_data.partId );
				}
				puppeteer.SetActionTimeline(
					animation_id,
					part_data.arrayEffectParam,
					part_data.arrayCollisionParam,
					transform,
					d_bone,
					-1,
					part_data.isDisablePushBack,
					FieldObjectId,
					voice_controller.PlayRandomVoice
				);
			}
		}
	}

	///<summary> モーション名ペアを取得 </summary>
	private AnimationNamesPair[] get_names_pair( string[] _request_motion_names )
	{
		// Each name becomes a pair marked as a player move name. The array has one entry per
		// requested name.
		AnimationNamesPair[] ani_names = new AnimationNamesPair[_request_motion_names.Length];
		for ( int i = 0; i < _request_motion_names.Length; i++ ) {
			ani_names[i] = new AnimationNamesPair( _request_motion_names[i] );
			ani_names[i].SetPlayerMoveName();
		}
		return ani_names;
	}

	///<summary> アビスドライブを除外する。( 初期モーション・タイムラインを再登録する場所 ) </summary>
	public void RemoveAbyssDrive()
	{
		// The abyss drive is released from actions even without Puppeteer. With one, all timelines
		// are cleared and both blade and gun default effects are requested again.
		this.act_ctrls_manager.ReleaseAbyssDrive();

		if ( puppeteer == null ) return;
		EffectTimeLineResource effect_resource = puppeteer.GetEffectTimeLineResource();
		effect_resource.ClearId();
		puppeteer.DisposeEffectTimelineResource( PlayerId );

		puppeteer.RemoveAllTimeLine();

		this.hit_effect_controller.SetAbyssDriveEffect( string.Empty );

		int blade_id = PlayerTimelineSelector.GetBladeDefaultID( bladeType );
		SetDefaultEffects( blade_id );
		int gun_id = PlayerTimelineSelector.GetGunDefaultID( gunType );
		SetDefaultEffects( gun_id );
	}

	///<summary> 軌跡の画像idを変更する </summary>
	public void SetTrailGradationID( int _id )
	{
		trail_gradation_id = _id;
	}

	/// <summary>
	/// Holds a weapon swap deferred during an action. Update retries it every frame, and
	/// isRequestedArmsChange exposes whether one is waiting.
	/// </summary>
	private ItemMasterData request_arms_data = null;

	/// <summary> 武器を変更する ( アクション中は変数へ代入し、後で変更する ) </summary>
	public void RequestArmsChange( ItemMasterData _data )
	{
		// Requests without a model or with null data are ignored. A deferred request is
		// overwritten by a newer one.
		if ( !hasModelData ) return;
		if ( _data == null ) return;

		if ( this.isSomethingAction ) {	// モーションの途中で武器を変更しないように防ぐ
			this.request_arms_data = _data;
			return;
		}
		this.exec_arms_change( _data );
		this.request_arms_data = null;
	}


	public bool isRequestedArmsChange { get { return ( this.request_arms_data == null ) ? false : true; } }


	/// <summary> 武器を交換する </summary>
	private void exec_arms_change( ItemMasterData _data )
	{
		// A blade change disposes the current effect timelines and updates the trail id. A shield
		// change cancels aim.
		if ( _data == null ) return;
		if ( _data.ArmsCategory == ArmsCategory.Blade ) {
			if ( puppeteer != null ) {
				EffectTimeLineResource effect_resource = puppeteer.GetEffectTimeLineResource();
				effect_resource.ClearId();
				puppeteer.DisposeEffectTimelineResource( this.PlayerId );
			}

			SetTrailGradationID( _data.TrailGradationID );
		}

		if ( _data.ArmsCategory == ArmsCategory.Shield ) {
			this.CancelAim();
		}

		int model_id = 0;
		// A model id that fails to parse leaves model_id at 0.
		int.TryParse( _data.ModelID, out model_id );
		model_controller.ChangeArms( _data.ArmsCategory, _data.ArmsFormCategory, model_id );

		// 戦場では武器形態エフェクトを読み込む
		if ( SceneManager.Instance.isCurrentField3D() ) {
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.LoadArmsFormEffects( _data.ArmsFormCategory );
		}

		// A blade uses the abyss factor equipped for its form. Other categories keep the current
		// factor, so SetAbyssDrive re-applies it.
		int abyss_factor_id = 0;
		int abyss_factor_level = 0;
		if ( _data.ArmsCategory == ArmsCategory.Blade ) {
			abyss_factor_id = SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.GetEquipAbyssDriveFactorId( _data.ArmsFormCategory );
			abyss_factor_level = SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.GetFactorLevel( abyss_factor_id );
		} else {
			abyss_factor_id = this.currentAbyssDriveFactorId;
			abyss_factor_level = this.currentAbyssDriveFactorLevel;
		}
		if( abyss_factor_id != INVALID_FACTOR_ID && abyss_factor_level > 0 ) {
			SetAbyssDrive( abyss_factor_id, abyss_factor_level );
		}

		// Only the local player with a shield changes the reserve gauge. It is shown for the
		// Shield_Anchor form and hidden otherwise.
		if ( isOwnPlayer && _data.ArmsCategory == ArmsCategory.Shield ) {	// 盾専用仕様
			bool switch_reserve_gauge = ( _data.ArmsFormCategory == ArmsFormCategory.Shield_Anchor );
			SingletonMonoBehaviour<UIBtlStatusBar>.Instance.SetReserveGaugeActive( switch_reserve_gauge );
		}
	}

	///<summary> レベルアップイベントを呼ぶ </summary>
	public void InvokeLevelup( int _new_level )
	{
		// Only the local player gets the level-up sound, the delayed voice, the effect, the status
		// bar update and the name board refresh.
		if ( isOtherPlayerOrApc ) {
			return;
		}
		// 効果音や声
		SoundManager.Instance.PlayOneShotSE( SoundManager.SE_BTL_LVUPUI );
		StartCoroutine( deley_play_levelup_voice() );

		// エフェクト
		ready_to_emit_levelup_effect();
		emit_level_up_effect();

		// UI の変更もやる
		SingletonMonoBehaviour<UIBtlStatusBar>.Instance.LevelUp( _new_level );

		// 名前ボードの更新
		SetNameBoardText( GameManager.PlayerName, _new_level );
	}
	// 1秒後に鳴らす
	private IEnumerator deley_play_levelup_voice()
	{
		// The voice plays one second after the level-up sound.
		yield return new WaitForSeconds( 1f );
		this.PlaySystemVoice( SystemVoiceId.LevelUp );
	}

	///<summary> エフェクト再生の予定を立てます。 </summary>
	private void ready_to_emit_levelup_effect()
	{
		// The trigger is attached to the right hand bone. emit_level_up_effect fires it once and
		// drops it.
		Transform bone = model_controller.GetBone( "joint_Hand_R" );
		level_up_effect_trigger = new LevelUpEffectTrigger( this.transform, bone, PlayerId );
	}
	private LevelUpEffectTrigger level_up_effect_trigger = null;
	///<summary> エフェクトを再生します </summary>
	private void emit_level_up_effect()
	{
		if ( level_up_effect_trigger == null ) return;
		level_up_effect_trigger.EmitEffect();
		level_up_effect_trigger = null;
	}

	/// <summary> キャラクターにエフェクトをアタッチして生成する </summary>
	public int GenerateEffectAttached( string _effect_name, string _attach_target, Vector3 _position, Quaternion _rotation )
	{
		// Returns -1 without a model. Otherwise it returns the effect id from EffectManager,
		// attached to the named bone.
		int ret_id = -1;
		if ( !hasModelData ) return ret_id;
		Transform attach = model_controller.GetBone( _attach_target );
		EffectManager.GenerateEffectParam param 
			  = new EffectManager.GenerateEffectParam(
				FieldObjectId.CreateFieldObjectIdFromPlayerId( PlayerId ),
				_effect_name, attach, _position, _rotation, false, 1f
			);
		ret_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect( param );
		return ret_id;
	}


	///<summary> 武器が壊れる実装 </summary>
	public void ArmsBroke( EquipPartsType _broke_parts_type )
	{
		if ( !hasModelData ) return;
		// The break effect is timed to the current action's branch timing.
		float time = this.act_ctrls_manager.GetCurrentBranchTiming();
		ArmsBrokeEffect.CreateEffect( this, _broke_parts_type , time );

	}

	/// <summary> 採取ポイントに当たっているか </summary>
	private void gather_hit_check()
	{
		// Only the local player checks gather points. The link aid button takes priority and
		// clears the hit.
		if ( isOtherPlayerOrApc ) {
			return;
		}
		if ( this.link_aid_controller.isLinkAidButtonEnable ) {
			is_hit_gather_point = false;
			return;
		}
		bool hit = false;

		// アクション中は回収しない
		if( act_ctrls_manager.isActionRunning == false ) {
			if ( !SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance ) return;
			int kind_id;
			hit = FieldManager.Instance.GatherPointHitCheck(transform.position, out kind_id);
		}

		// The skill panel is switched only when the hit result changes.
		if(is_hit_gather_point != hit ) {
			GameManager.Instance.buttonConfig.actionButtons.SwitchSkillPanelGather( hit );
		}
		is_hit_gather_point = hit;
	}

	/// <summary> 採取を始める </summary>
	public void GatherStart()
	{
		// Only the local player starts gathering, and only outside an action. gather_item collects
		// only when the motion reports ActionSuccess.
		if ( isOtherPlayerOrApc ) {
			return;
		}
		if ( act_ctrls_manager.isActionRunning == true ) {
			return;
		}
		ActionControl.ACTIONS action = ActionControl.ACTIONS.Collect;

		// 回収専用動作
		player_field_action.PlayMotion( action, gather_item );
		
		// 他プレイヤー回収モトーション表示用
		ReserveSendPlayerAction( action );
	}

	private void gather_item( PlayerGeneralMotionState motion_state )
	{
		if ( isOtherPlayerOrApc ) {
			return;
		}
		// 特殊なことが無かった場合は回収
		if ( !( motion_state == PlayerGeneralMotionState.ActionSuccess ) ) return;
		if ( !SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance ) return;
		SingletonDeletableMonoBehaviour<FieldManager>.Instance.RequestGather( transform.position );

	}
	public void SetUINameActive( bool _is_active )
	{
		if ( null == field_text ) {
			return;
		}
		field_text.gameObject.SetActive( _is_active );
	}

	//! 名前ボードの表示
	public void SetNameBoardText( string _player_name, int _level )
	{
		// APCs show the bare name. Players get name and level text. The board is created once,
		// with a priority that depends on whether the player is local.
		string text = isAPCPlayer ? _player_name : Singleton<TextDataManager>.Instance.CreatePlayerNameBoardText( _player_name, _level );
		if ( null == field_text ) {
			FieldTextManager.ViewPriority priority = isOwnPlayer ? FieldTextManager.ViewPriority.PlayerName : FieldTextManager.ViewPriority.StrangerName;
			field_text = FieldPlayerNameCreater.CreateTextBoard( text, priority );
			this.SetUINameActive( this.isVisibleRenderer );
		}

		// テキストをセットする
		field_text.SetText( text );
	}


	///<summary> アクション終了時の状態に戻す（移動OK,重力は加味） </summary>
	public void ResetStateAtActionFinish()
	{
		// After an action, movement comes back only on the ground, gravity is turned on, and the
		// local stuck check stops.
		if ( location_state == PlayerLocationState.Grounded ) {
			SwitchEnableMove( true );
		} else {
			SwitchEnableMove( false );
		}
		SwitchGravityState( true );
		if( isOwnPlayer ) {
			moving_stuck_checker.StopCheck();
		}
	}

	public void IncreaseAirStepCount()
	{
		// Air steps are counted only while still allowed.
		if ( ! aerial_state.EnableAirStep ) {
			return;
		}
		aerial_state.IncreaseAirStep();
	}

	/// <summary> アクションの更新 </summary>
	private void update_action()
	{
		// The local player stops its action when stuck, feeds button state and input to the action
		// manager, and clears the button info once a task completes or is interrupted.
		if ( !act_ctrls_manager.isValid ) {
			return;
		}

        ButtonEventState current_state = 0;
        ActionButtons.ACTION_BUTTONS current_action_key = ActionButtons.ACTION_BUTTONS.None;
        if (isOwnPlayer)
        {
			if ( moving_stuck_checker.IsCheckStarted && moving_stuck_checker.IsStuck ) {
				act_ctrls_manager.StopAction();
				return;
			}
            current_state = button_event.current_button_state;
            current_action_key = button_event.current_button;

			IOwnPlayerOnly own_unique_funcs = this.unique_funcitons as IOwnPlayerOnly;
			Vector3 _input_vector = own_unique_funcs.inputMoveDir;
			// No move input marks that long lasting actions should not run.
			bool isNotExecLongDurableAction = ( _input_vector == Vector3.zero );
			act_ctrls_manager.UpdateAction( current_state, current_action_key, isNotExecLongDurableAction );

        }
        else
        {
			// Others replay received actions, and during a jump without actions they turn from
			// their held stick direction.
			act_ctrls_manager.UpdateAction_OtherPart();
			if ( this.act_ctrls_manager.isJumpWithNoActions ) {
				IOthersPlayerBase other_funcs = (this.unique_funcitons as IOthersPlayerBase);
				other_funcs.UpdateMoveRotateFromStickHolding();
			}
        }
        

        if (isOwnPlayer)
        {
            if (current_state == ButtonEventState.TaskCompletion || current_state == ButtonEventState.TaskInterruption)
            {
                button_event.ResetButtonInfo();
            }
        }
	}
    //! プレイヤーの移動量。
	private void update_delta_move()
	{
		// Animation root movement is added while the action manager is valid or damage is active,
		// so a hit reaction can still move the body.
		if ( !act_ctrls_manager.isValid && !damage_manager.isDamaged ) {
			return;
		}

		Vector3 animation_vector = puppeteer.DeltaMove;
		player_move_unit.AddDeltaPosition( animation_vector );
    }


    private void init_chracter_controller()
	{
		// The capsule and step offset are set in code after the component is added or fetched.
		character_controller = GameObjectExtention.GetComponentWithAdd<CharacterController>( gameObject );
		character_controller.center = new Vector3( 0f, CHARCTRL_CENTER_Y, 0f );	// 高さを調整
		character_controller.radius = CHARCTRL_RADIUS;
		character_controller.height = CHARCTRL_HEIGHT;
		character_controller.stepOffset = CHARCTRL_STEP_OFFSET;	// 段差を上がれるように
	}

	/// <summary> ジャンプできるなら True を返す　 
	/// ジャンプ回数制限を越えている場合と、宙づり直後の場合、スタミナが0以下の時は飛べない
	/// </summary>
	public bool IsEnableJump()
	{
		// 宙づり中の場合
		bool is_hanging = ( this.LocationState == PlayerLocationState.Hanging );
		if( is_hanging && !isEnableHangingAction ) return false;
		if( !aerial_state.EnableJump ) return false;

		if ( param.stamina <= 0 )
		{
			return false;
		}

		return true;
	}

	/// <summary> ジャンプを開始する </summary>
	public void StartJump()
	{
		// A local player with a valid action manager returns here, so this does not start a jump
		// for it.
		if( IsEnableJump() == false ) return;
		// 入力動作の場合
		if( act_ctrls_manager.isValid && isOwnPlayer ) return;
		
		aerial_state.IncreaseJumpCount();
		SwitchEnableMove( true );
		SwitchGravityState( true );
		act_jump();
		
        emotional_action_manager.Reset();
	}

	public void StartFreefall()
	{
		// Falling out of a hang also waits for the stay span. A freefall uses up one jump count,
		// just like a jump does.
		bool is_hanging = ( this.LocationState == PlayerLocationState.Hanging );
		if ( is_hanging && !isEnableHangingAction ) {
			return;
		}
		
		if ( !act_ctrls_manager.isActionRunning ) {
			SwitchEnableMove( true );
		}
		SwitchGravityState( true );
		act_freefall();

		aerial_state.IncreaseJumpCount();
	}

	/// <summary> 入力方向をオイラー角に変換して格納
	/// 入力がなければ false を返す
	/// </summary>
	private bool convert_input_dir2euler_angles( out Vector3 _out_vector )
    {
		// Only the local player has move input. Zero input returns false and leaves the output at
		// zero.
		IOwnPlayerOnly own_funcs = this.unique_funcitons as IOwnPlayerOnly;
		Vector3 input_dir = own_funcs.inputMoveDir;

        _out_vector = Vector3.zero;

        if ( Vector3.zero == input_dir ) {
            return false;
        }

        Quaternion rotation = Quaternion.LookRotation(input_dir);
        _out_vector = rotation.eulerAngles;

        return true;
    }

	/// <summary> ロックオンターゲットのビジブルを変更する </summary>
	private void change_lockon_visible( bool _is_active )
	{
		// The lockon target is visible or invisible in step with the renderer, and is ignored
		// until it has been created.
		if( null == lockon_target ) {
			return;
		}

		if ( _is_active ) {
			lockon_target.ChangeTargetMode( LockonTarget.LockOnMode.Visible );
		} else {
			lockon_target.ChangeTargetMode( LockonTarget.LockOnMode.Invisible );
		}
	}


	/// <summary> ロックオンターゲット生成が完了した時のコールバックメソッド </summary>
	private void on_finish_lockon_target_create( LockonTarget[] _lockon_targets )
	{
		// Only the first created target is kept. The local player's lockon collider is disabled.
		if ( _lockon_targets == null || _lockon_targets.Length <= 0 ) return;

		this.lockon_target = _lockon_targets[0];
		change_lockon_visible( isVisibleRenderer );
		LockonTargetManager.AddTarget( this.lockon_target );

		// 自プレイヤーならロックオン用のコライダーを無効にする
		if ( isOwnPlayer ) {
			this.lockon_target.DisableCollider();
		}
	}


	///<summary> システムボイス再生 </summary>
	public void PlaySystemVoice( SystemVoiceId _voice_id )
	{
		voice_controller.PlaySystemVoice( _voice_id );
	}

	///<summary> オーナーキャラの状態を取得する </summary>
	public PlayerAttackStatus GetPlayerAttackStatus()
	{
		// オーナー以外は送信できない。
		if ( ! isOwnPlayer ) {
			return new PlayerAttackStatus();
		}
		PlayerAttackStatus attack_status = new PlayerAttackStatus();
		attack_status.ObjectId = FieldObjectId.CreateFieldObjectIdFromPlayerId( PlayerId );
		attack_status.Level = PlayerStatusManager.Instance.currentLevel;
		attack_status.BurstLevel = (int)this.player_burst.burstLevel;
		// The six base stats are passed in a fixed order: power, vitality, intelligence, mind,
		// technic, luck.
		attack_status.Status.Primary.ApplyPoint( new int[] {
			PlayerStatusManager.Instance.basePower,
			PlayerStatusManager.Instance.baseVitality,
			PlayerStatusManager.Instance.baseIntelligence,
			PlayerStatusManager.Instance.baseMind,
			PlayerStatusManager.Instance.baseTechnic,
			PlayerStatusManager.Instance.baseLuck
		} );
		attack_status.Status.Secondary.MeleeAttackPower[StatusCategory.Base] = PlayerStatusManager.Instance.MeleeAttack;
		attack_status.Status.Secondary.GunsAttackPower[StatusCategory.Base] = PlayerStatusManager.Instance.GunAttack;
		EquipItemCollection equip_collection = GameManager.Instance.playerEquipItemCollection;
		// The bound event reads the equip collection captured here. Attribute additions are copied
		// only for valid blade and gun slots.
		attack_status.Status.BindEquipStatusEvent( ( p, status, c )=> {
			{
				EquipItemData melee_data = equip_collection[EquipPartsType.Blade];
				if( melee_data.isValid ) {
					ArmsAttribute attr = melee_data.itemParameter.armsAttributeCollection.TotalAttribute;
					status.Melee.Sunder[StatusCategory.Addition] = attr.Sunder;
					status.Melee.Pierce[StatusCategory.Addition] = attr.Pierce;
					status.Melee.Crush[StatusCategory.Addition] = attr.Crush;
					status.Melee.Fire[StatusCategory.Addition] = attr.Fire;
					status.Melee.Ice[StatusCategory.Addition] = attr.Ice;
					status.Melee.Thunder[StatusCategory.Addition] = attr.Thunder;
					status.Melee.God[StatusCategory.Addition] = attr.God;
				}
			}
			{
				EquipItemData guns_data = equip_collection[EquipPartsType.Gun];
				if( guns_data.isValid ) {
					ArmsAttribute attr = guns_data.itemParameter.armsAttributeCollection.TotalAttribute;
					status.Gun.Pierce[StatusCategory.Addition] = attr.Pierce;
					status.Gun.Crush[StatusCategory.Addition] = attr.Crush;
					status.Gun.Fire[StatusCategory.Addition] = attr.Fire;
					status.Gun.Ice[StatusCategory.Addition] = attr.Ice;
					status.Gun.Thunder[StatusCategory.Addition] = attr.Thunder;
					status.Gun.God[StatusCategory.Addition] = attr.God;
				}
			}
		} );
		attack_status.Status.BindVolatileStatusEvent( ( p, status, c )=> {
		} );

		// Abyss gear effects always apply. Drive effects are added only while an abyss drive
		// action runs and level data exists.
		List<IDamageStream> abyss_damage_stream = new List<IDamageStream>();
		foreach( var stream in FactorLearnParameterManager.Instance.listAbyssGearEffect ) {
			abyss_damage_stream.Add( stream );
		}
		if( this.act_ctrls_manager.IsCurrentAbyssDrive() ) {
			AbyssFactorLevelMaster abyss_data = Singleton<SkillDataManager>.Instance.GetFactorLevelData(this.currentAbyssDriveFactorId, this.currentAbyssDriveFactorLevel);
			if ( abyss_data != null ) {
				foreach( var stream in abyss_data.listEffect ) {
					abyss_damage_stream.Add( stream );
				}
			}
		}
		attack_status.EnchantDamageStream = abyss_damage_stream;

		// ダメージの計算目的で事前に行う計算
		attack_status.Status.Refresh( PlayerStatusSet.RefreshType.Temporary, new VolatileCondition(), attack_status.Level );

		return attack_status;
	}


	/// <summary> 近接攻撃ヒット判定時の動作 </summary>
	public void OnHitMeleeAttack( Vector3 _hit_pos, AttackCollisionInfo _attack_info, HitVolumeInfo _hit_info )
	{
		// Hit handling goes to the type-specific unit, so the local player, others and APCs can
		// each act on their own.
		this.unique_funcitons.OnHitMeleeAttack(
			_hit_pos, _attack_info, _hit_info, this.FieldObjectId, this.transform.position, this.bladeType, this.IsPlayingAbyssDriveAction
		);
	}

	/// <summary> 射撃オブジェクトヒット時の動作 </summary>
	public void OnHitProjectile( Vector3 _hit_pos, HitVolumeInfo _hit_info, bool _is_abyss_drive, short _unique_id, PlayerProjectileAttackDamageCalculator _attack_calculator, PlayerProjectileMaster _projectile_data )
	{
		this.unique_funcitons.OnHitProjectile( _hit_pos, _hit_info, _is_abyss_drive, _unique_id, _attack_calculator, _projectile_data, this.FieldObjectId );
	}

	/// <summary> 直近で攻撃を食らった時、ジャストガード可能時間であれば、ダメージを無効化して True を返す </summary>
	public bool TryAutoGuard()
	{
		// Passes 0 to the unique unit, which decides whether the recent hit falls in the just
		// guard window.
		return unique_funcitons.TryAutoGuard( 0 );
	}



	/// <summary> アビスギアを登録 </summary>
	public void ChangeAbyssGearEffect()
	{
		// Abyss gear and drive effect streams are precalculated only for the local player.
		if ( isOwnPlayer ) {
			effect_stream_controller.PreCalculateAbyssFactor( SkillEffectType.AbyssGear, FactorLearnParameterManager.Instance.listAbyssGearEffect );
		}
	}

	private void change_abyss_drive_effect()
	{
		if ( isOwnPlayer ) {
			List<AbyssFactorEffect> abyss_effects = new List<AbyssFactorEffect>();
			AbyssFactorLevelMaster abyss_data = Singleton<SkillDataManager>.Instance.GetFactorLevelData(this.currentAbyssDriveFactorId, this.currentAbyssDriveFactorLevel);
			if ( abyss_data != null ) {
				foreach( var stream in abyss_data.listEffect ) {
					abyss_effects.Add( stream );
				}
			}
			effect_stream_controller.PreCalculateAbyssFactor( SkillEffectType.AbyssDrive, abyss_effects );
		}
	}

	/// <summary> 自分自身もビジブルにする場合 ( テストシーン用 ) </summary>
	public static bool IsVisibleMySelf()
	{
		// True only in a test scene. InitAtJustCreated uses it to show the local player at once.
		bool bIsVisible = false;
		if ( SysManager.isTestScene ) {
			bIsVisible = true;
		}
		return bIsVisible;
	}
	#endregion//MonoBehaviour



	#region // enum

	/// <summary>
	/// Moving is used only while standing on a Ground_Moving layer object.
	/// </summary>
	private enum GroundState
	{
		Normal,
		Moving,
	}

	public enum PlayerType
	{
		Own,
		Others,
		Apc,
	}

	/// <summary> 移動状態 </summary>
	public enum MOVE_STATE
	{
		Run,
		Dash,
		Stand,
	}
	#endregion


#region set / remove operation unit

	public PlayerController()
	{
	}

	public T GetOperationUnit<T>( OperationUnitType _operation_unit_type ) where T : class, IPlayerOperationUnit
	{
		// Returns null when the slot is empty, holds another type, or the unit is not public. Each
		// unit property below goes through this on every access.
		T opration = this.array_operation_unit[(int)_operation_unit_type] as T;
		if ( opration == null ) {
			return null;
		} else {
			return ( opration.IsPublic ) ? opration : null;
		}
	}

	public void RegisterOperationUnit( IPlayerOperationUnit _operation_unit )
	{
		// Units registered from outside also refresh every unit's references, so they can find
		// each other at once.
		this.register_operation_unit( _operation_unit );
		this.set_operation_unit_references();
	}

	private void register_operation_unit( IPlayerOperationUnit _operation_unit )
	{
		// Null units are ignored. A unit with an already used type replaces the earlier one.
		if ( null == _operation_unit ) { return; }
		var type = _operation_unit.OperationUnitType;
		this.array_operation_unit[(int)type] = _operation_unit;
	}

	private void remove_operation_unit( OperationUnitType _type )
	{
		int type_value = (int)_type;
		// Clears the slot without notifying the unit. Callers refresh references afterwards when
		// needed.
		this.array_operation_unit[type_value] = null;
	}

	/// <summary> 作成済みのオペレーションユニットの参照元を再度設定する </summary>
	private void set_operation_unit_references()
	{
		// Calls SetReferences on every registered unit, including ones registered earlier.
		for ( int i = 0; i < array_operation_unit.Length; ++i ) {
			var operation_unit = this.array_operation_unit[i];
			if ( null == operation_unit ) {
				continue;
			}

			operation_unit.SetReferences();
		}
	}

	/// <summary>
	/// UniqueOperation holds PlayerControllerOwn, PlayerControllerOthers or PlayerControllerApc,
	/// and callers cast it to the interface for their player type.
	/// </summary>
	private IUniqueFunctions unique_funcitons { get { return this.GetOperationUnit<IUniqueFunctions>( OperationUnitType.UniqueOperation ); } }
	private IPlayerMove player_move_unit { get { return this.GetOperationUnit<IPlayerMove>( OperationUnitType.PlayerMove ); } }
	private IPuppeteer puppeteer { get { return this.GetOperationUnit<IPuppeteer>( OperationUnitType.Puppeteer ); } }
	private IHangingController hanging_controller { get { return this.GetOperationUnit<IHangingController>( OperationUnitType.HangingController ); } }
	private IPlayerBurst player_burst { get { return this.GetOperationUnit<IPlayerBurst>( OperationUnitType.PlayerBurst ); } }
	private IPlayerBullet player_bullet { get { return this.GetOperationUnit<IPlayerBullet>( OperationUnitType.PlayerBullet ); } }
	private IPlayerItemUse player_item_use { get { return this.GetOperationUnit<IPlayerItemUse>( OperationUnitType.PlayerItemUse ); } }
	private IStealthFieldController stealth_field_controller { get { return this.GetOperationUnit<IStealthFieldController>( OperationUnitType.StealthFieldController ); } }
	private IMovingStuckChecker moving_stuck_checker { get { return this.GetOperationUnit<IMovingStuckChecker>( OperationUnitType.MovingStuckChecker ); } }
	private IPlayerStamina player_stamina { get { return this.GetOperationUnit<IPlayerStamina>( OperationUnitType.PlayerStamina ); } }
	private IPlayerFieldAction player_field_action { get { return this.GetOperationUnit<IPlayerFieldAction>( OperationUnitType.PlayerFieldAction ); } }
	private IEmotionalActionManager emotional_action_manager { get { return this.GetOperationUnit<IEmotionalActionManager>( OperationUnitType.EmotionalActionManager ); } }
	private IArmsController arms_controller { get { return GetOperationUnit<IArmsController>( OperationUnitType.ArmsController ); } }
	private IActCtrlsManager act_ctrls_manager { get { return GetOperationUnit<IActCtrlsManager>( OperationUnitType.ActCtrlsManager ); } }
	private IDamageManager damage_manager { get { return GetOperationUnit<IDamageManager>( OperationUnitType.DamageManager ); } }
	private IPlayerButtonEvent button_event { get { return GetOperationUnit<IPlayerButtonEvent>( OperationUnitType.PlayerButtonEvent ); } }
	private IPlayerModelController model_controller { get { return GetOperationUnit<IPlayerModelController>( OperationUnitType.PlayerModelController ); } }
	private ILinkAidController link_aid_controller { get { return GetOperationUnit<ILinkAidController>( OperationUnitType.LinkAidController ); } }
	private IDeadStateController dead_state_controller { get { return GetOperationUnit<IDeadStateController>( OperationUnitType.DeadStateController ); } }
	private IPlayerHitCollisionController hit_collision_controller { get { return GetOperationUnit<IPlayerHitCollisionController>( OperationUnitType.PlayerHitCollisionController ); } }
	private IProjectileController projectile_controlelr { get { return GetOperationUnit<IProjectileController>( OperationUnitType.ProjectileController ); } }
	private IPlayerBuffController buff_controller { get { return GetOperationUnit<IPlayerBuffController>( OperationUnitType.BuffController ); } }
	private IPlayerTargetController target_controller { get { return GetOperationUnit<IPlayerTargetController>( OperationUnitType.TargetController ); } }
	private IPlayerSkillEffectController effect_stream_controller { get { return GetOperationUnit<IPlayerSkillEffectController>( OperationUnitType.SkillEffectController ); } }
	private IPlayerVoiceController voice_controller { get { return GetOperationUnit<IPlayerVoiceController>( OperationUnitType.VoiceController ); } }
	private IPlayerLoopMotionEventController loop_motion_event { get { return GetOperationUnit<IPlayerLoopMotionEventController>( OperationUnitType.LoopMotionEvent ); } }
	private IPassBulletController pass_bullet_controller { get { return GetOperationUnit<IPassBulletController>( OperationUnitType.PassBulletController ); } }

	/// <summary>
	/// One slot per OperationUnitType value. Each value cast to int must fall inside this length.
	/// </summary>
	private IPlayerOperationUnit[] array_operation_unit = new IPlayerOperationUnit[Enum.GetValues( typeof( OperationUnitType ) ).Length];

#endregion
	public HitEffectController HitEffectController { get { return hit_effect_controller; } }
	/// <summary>
	/// Created with the controller, so it exists before any unit. Abyss drive set-up and removal
	/// change its hit effect name.
	/// </summary>
	private HitEffectController hit_effect_controller = new HitEffectController();
}
