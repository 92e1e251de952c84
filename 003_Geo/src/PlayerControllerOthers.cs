/*
 * Moves and animates a player avatar from requested positions, facing angles and actions, applying
 * them as movement, rotation, motion and equipment changes on a shared PlayerController.
 * PlayerControllerOthers handles position: RequestMoveToPosition either teleports the avatar or
 * stores a destination, and Update walks toward that destination each frame until it is within
 * range, then stands. PlayerControllerOthersBase handles actions: SetReferences must run first to
 * cache the operation units, then RequestAction classifies each action and routes it to a handler.
 * Activation waits until PlayerController has started, and a move request that arrives before
 * activation activates the avatar instead of moving it.
 */
using UnityEngine;
using System.Diagnostics;
using Geo.Common;
using Geo.Common.Data;
using Object = System.Object;

/// <summary>
/// Implements the position, rotation and hit-effect side of the avatar. Action handling and the
/// cached operation units come from PlayerControllerOthersBase, and the explicit interface members
/// near the end forward to it.
/// </summary>
public class PlayerControllerOthers : PlayerControllerOthersBase, IUniqueFunctions, IOthersPlayerBase, IOthersPlayerOnly, IPlayerOperationUnit
{
    /// <summary>
    /// Compared with the squared horizontal distance. 2500 is 50 squared, so a walk starts only
    /// when the target is at least 50 units away on the XZ plane, and Update ends the walk once the
    /// target is closer than that.
    /// </summary>
    private const float MOVE_START_THRESHOLD_CM_SQR = 2500.0F; // この値以上の移動量が起きたら移動開始
    private const float MOVE_DIST_THRESHOLD = 0.33333333333F; // この値以下の移動距離は移動を止める
    private const float MOVE_DIST_SQR_THRESHOLD = 0.111111111111F; // 0.33333333*0.33333333
    /// <summary>
    /// Compared with the full squared distance, height included. 640000 is 800 squared, so a target
    /// more than 800 units away is reached by teleporting instead of walking.
    /// </summary>
    private const int THRESHOLD_SQR_LENGTH_INSTANTRY_MOVE = (800 * 800); // この値より大きい距離は即座に移動する
    /// <summary>
    /// Fade time passed to ResetMotion when Update ends a walk at the destination.
    /// </summary>
    public const float MOTION_FADE_TIME_SEC_WAIT = 0.1f;
    private const float UPDATE_EULAR_ANGLE_THRESHOLD_DEGREE = 30.0f; // 回転の更新を行う閾値


    /// <summary>
    /// 移動・アニメーション制御中に保持する角度
    /// </summary>
    float stick_holding_angle;

    /// <summary>スロットに設定された後に、最初の移動判定が発生したら真にする。</summary>
    bool b_is_first_moving;

    /// <summary>移動先の位置</summary>
    Vector3 move_dest_pos;

    /// <summary>Update関数中で移動中の場合はTrue</summary>
    bool b_is_destination_moving;

    /// <summary>移動停止期間のタイマー</summary>
    float check_move_seconds;


    float sub_pos_sqr_magnitude;

    /// <summary>
    /// Starts with y at float.MaxValue, and set_destination_moving puts y back to that value each
    /// time walking is switched on.
    /// </summary>
    Vector3 last_local_pos = new Vector3(0.0f, float.MaxValue, 0.0f);

    /// <summary>
    /// Holds an activation that was requested before PlayerController had started.
    /// InitNonControlablePlayer replays it once and then clears it.
    /// </summary>
    ActiveOtherPlayerParam active_other_player_param;

    public PlayerControllerOthers(PlayerController _player_controller) : base(_player_controller)
    {
    }

    /// <summary>
    /// 処理名を返す
    /// </summary>
    public OperationUnitType OperationUnitType
    {
        get { return OperationUnitType.UniqueOperation; }
    }

    /// <summary>通信で扱わない、特殊処理。常に真</summary>
    public bool IsPublic
    {
        get { return true; }
    }

    /// <summary>制御者別のタイプ</summary>
    public PlayerControlType ControlType
    {
        get { return PlayerControlType.Others; }
    }

    /// <summary>移動方向の正規化されたベクトル</summary>
    public Vector3 moveVectorDirection { get; private set; }

    /// <summary>目的地までの移動中の場合はTrueを返す</summary>
    public bool IsDestinationMoving
    {
        get { return b_is_destination_moving; }
    }

    /// <summary>
    /// Runs a deferred activation if one was stored. A second call, or a call when nothing was
    /// deferred, does nothing because the field is cleared after use.
    /// </summary>
    public void InitNonControlablePlayer()
    {
        if(active_other_player_param == null) 
        {
            return;
        }

        active_other_player_param.ExecInit(this);
        active_other_player_param = null;
    }

    /// <summary>
    /// プレイヤーの位置の初期化
    /// </summary>
    /// <param name="_v_init_pos"></param>
    public void InitPositionAndRotation(Vector3 _v_init_pos, float _roty_degree)
    {
        on_activate_other_player(_roty_degree, ref _v_init_pos);
    }

    /// <summary>
    /// Activates the avatar at the given position and Y angle, or only records them while
    /// PlayerController.isCalledStart is false. b_is_first_moving is set only on the full path, so
    /// until activation really happens, each RequestMoveToPosition call comes back here instead of
    /// moving.
    /// </summary>
    void on_activate_other_player(float _roty_degree, ref Vector3 _v_init_pos)
    {
        if(PlayerController.isCalledStart == false) 
        {
            active_other_player_param = new ActiveOtherPlayerParam(_roty_degree, _v_init_pos);
            return;
        }

        // The object is enabled and placed before its name plate and minimap icon are created.
        PlayerController.gameObject.SetActive(true);
        PlayerController.transform.position = _v_init_pos;
        PlayerController.transform.rotation = Quaternion.Euler(0.0f, _roty_degree, 0.0f);
        PlayerController.InitMovingReceiver();
        SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.CreateOtherPlayerName(this.PlayerController.gameObject.transform, this.PlayerController);

        // The icon type comes from PartyManager when it exists. Otherwise every such avatar gets
        // PlayerIconType.OtherPlayer.
        if(SingletonMonoBehaviour<PartyManager>.Instance.isExist) 
        {
            var party_type = SingletonMonoBehaviour<PartyManager>.Instance.GetPlayerIconType(this.PlayerController.PlayerId);
            SingletonMonoBehaviour<UIBtlMinimap>.Instance.CreatePlayerIcon(this.PlayerController.FieldObjectId, party_type);
        }
        else 
        {
            SingletonMonoBehaviour<UIBtlMinimap>.Instance.CreatePlayerIcon(this.PlayerController.FieldObjectId, PlayerIconType.OtherPlayer);
        }

        this.PlayerController.SetDefaultAnimation();
        this.PlayerController.SetDefaultArmsState();
        b_is_first_moving = true;
    }

    /// <summary>
    /// 移動要求
    /// </summary>
    /// <param name="_destPos">移動先位置</param>
    /// <param name="_rotYDegrees">体の回転角度</param>
    /// <param name="_muzzle_direction">ジョイントの回転角度</param>
    /// <param name="_camera_rot_y">腰から上の回転角度</param>
    public void RequestMoveToPosition(ref Vector3 _destPos, float _rotYDegrees, float _muzzle_direction, float _camera_rot_y)
    {
        // Before activation, the requested destination is used as the spawn position and the
        // requested angle as the facing.
        if(b_is_first_moving == false) 
        {
            on_activate_other_player(_rotYDegrees, ref _destPos);
            return;
        }

        // Requests that arrive during a loop motion event, during link aid or after death are
        // dropped, so neither the destination nor the rotation is updated.
        if (LoopMotionEvent.isRunLoopEvent) { return; }
        if (this.PlayerController.isStartLinkAid) { return; }
        if (this.PlayerController.IsDead) { return; }

        // The horizontal delta decides whether a walk starts, and the full delta decides whether
        // to teleport. For example, an offset of (30, 0, 40) gives 2500, which meets the start
        // threshold, so the avatar walks facing (0.6, 0, 0.8). An offset of (600, 0, 600) gives
        // 720000, which is above 640000, so the avatar teleports.
        Vector3 v_subtrac = _destPos - this.PlayerController.gameObject.transform.position;
        Vector3 v_local_subtrac = new Vector3(v_subtrac.x, 0.0f, v_subtrac.z);
        Quaternion rot;

        // When movement is not allowed or the target is nearer than 50 units, the destination is
        // still stored. The walking flag keeps its current value, and the requested angle sets the
        // facing.
        if (ActCtrlsManager.IsEnableMove() && MOVE_START_THRESHOLD_CM_SQR <= v_local_subtrac.sqrMagnitude)
        {
            set_destination_moving(true);
            // An avatar without model data is always teleported, whatever the distance.
            if( (THRESHOLD_SQR_LENGTH_INSTANTRY_MOVE < v_subtrac.sqrMagnitude) || (PlayerController.hasModelData == false ) )
            {
                // Motion is reset with no fade, and the walking flag that was just set is cleared
                // again inside the teleport, so Update does not walk afterwards.
                PlayerController.ResetMotion(0.0f);
                other_player_move_instantry(_destPos);
                rot = Quaternion.Euler(0.0f, _rotYDegrees, 0.0f);
            }
            else
            {
                other_player_set_to_move(_destPos);
                // A walk faces the direction of travel rather than the requested angle. The vector
                // cannot be zero here because its squared length is at least 2500.
                rot = Quaternion.LookRotation(v_local_subtrac.normalized);
            }
        }
        else
        {
            rot = Quaternion.Euler(0.0f, _rotYDegrees, 0.0f);
            other_player_set_to_move(_destPos);
        }

        // Rotation is requested on every accepted request, including ones that only update the
        // destination.
        other_player_request_rotate(ref rot, _rotYDegrees);

        // In aim mode, the muzzle angle and the upper-body camera angle are applied directly from
        // the request.
        if (PlayerController.isAimMode)
        {
            PlayerController.jointBodyRotationDegree = _muzzle_direction;
            PlayerController.cameraRotation = Quaternion.Euler(new Vector3(0.0f, _camera_rot_y, 0.0f));
        }
    }

    /// <summary>
    /// Places the avatar at the destination at once and marks it as not walking, so
    /// destination_move has nothing to do until a later request starts a walk.
    /// </summary>
    private void other_player_move_instantry(Vector3 _destPos)
    {
        move_dest_pos = _destPos;
        this.PlayerController.gameObject.transform.position = _destPos;
        set_destination_moving(false);
    }

    private void other_player_set_to_move(Vector3 _destPos)
    {
        move_dest_pos = _destPos;
    }


    /// <summary>
    /// 毎フレーム更新
    /// </summary>
    public void Update()
    {
        destination_move();
    }

    /// <summary>
    /// Takes one step toward move_dest_pos per call while the walking flag is set, and ends the
    /// walk once the target is within range. A blocking state skips the frame without clearing the
    /// flag, so the walk resumes when that state ends. The blocking states are movement disabled
    /// while the action manager is valid, damage, death, a field motion, a loop motion event and
    /// link aid.
    /// </summary>
    private void destination_move()
    {
        if (b_is_first_moving == false) { return; }

        if (b_is_destination_moving == false) { return; }

        if (ActCtrlsManager.isValid == true && !ActCtrlsManager.IsEnableMove()) 
        {
            return;
        }

        if (this.DamageManager.isDamaged || this.DamageManager.isDead) { return; }
        if (this.PlayerFieldAction.isMotion) { return; }
        if (LoopMotionEvent.isRunLoopEvent) { return; }
        if (this.PlayerController.isStartLinkAid) { return; }

        // Measured from localPosition, with height ignored.
        Vector3 v_subtrac = move_dest_pos - this.PlayerController.gameObject.transform.localPosition;
        v_subtrac.y = 0.0f;
        // is_lean compares the squared distance with 0.333. The stop test that follows also fires
        // for any squared distance under 2500. For example, a remaining offset of (30, 0, 30)
        // gives 1800, so the avatar switches to Stand, the flag is cleared, motion fades over 0.1
        // seconds and moveVectorDirection becomes zero.
        bool is_lean = (v_subtrac.sqrMagnitude < MOVE_DIST_THRESHOLD);
        // Applied on every frame of an active walk, before the stop decision.
        ActCtrlsManager.ApplyRotateY_OtherPart();

        // 止まりカウント
        if (v_subtrac.sqrMagnitude < MOVE_START_THRESHOLD_CM_SQR || is_lean)
        {
            if (this.PlayerController.moveState != PlayerController.MOVE_STATE.Stand) 
            {
                this.PlayerController.ChangeMoveStateAndResetMovingTime( PlayerController.MOVE_STATE.Stand );
            }
            set_destination_moving(false);
            this.PlayerController.ResetMotion(MOTION_FADE_TIME_SEC_WAIT);
            moveVectorDirection = Vector3.zero;
            log_detail_animation_debug( AnimLogState.DisableMoving, ref move_dest_pos, ref v_subtrac, is_lean );
            return;
        }

        // The direction is normalised, so each call requests a step of playerMoveSpeed along it,
        // whatever distance remains.
        moveVectorDirection = v_subtrac.normalized;
        var request_speed = this.PlayerController.playerMoveSpeed;

        log_detail_animation_debug( AnimLogState.OnBegin, ref move_dest_pos, ref v_subtrac, is_lean );

        PlayerMove.RequestAddPosition( request_speed * moveVectorDirection );
   
        Vector3 move_vector_direction = moveVectorDirection;
        log_detail_hold_stick_move_dir( "stick", ref move_vector_direction );
        log_detail_animation_debug( AnimLogState.FinishDestMove, ref move_dest_pos, ref v_subtrac, is_lean );

        // The move motion is chosen only while grounded and while movement is allowed. An avatar
        // off the ground still gets the position step but keeps its current motion.
        bool is_grounded = this.PlayerController.LocationState == PlayerLocationState.Grounded;
        if( is_grounded && ActCtrlsManager.IsEnableMove()) 
        {
            this.PlayerController.MoveMotionSelector();
            log_detail_animation_debug( AnimLogState.MoveMotionSelect, ref move_dest_pos, ref v_subtrac, is_lean );
        }
    }

    /// <summary>
    /// Only a change from false to true resets last_local_pos.y, so repeated true calls during one
    /// walk leave it alone.
    /// </summary>
    private void set_destination_moving( bool _bis_enable )
    {
        var bis_old = b_is_destination_moving;
        b_is_destination_moving = _bis_enable;

        if( !bis_old && _bis_enable ) 
        {
            last_local_pos.y = float.MaxValue; // 強制通信
        }
    }

    /// <summary>
    /// The body rotation through PlayerMove is requested only when movement is allowed, but the
    /// action manager's own rotation request is always made.
    /// </summary>
    private void other_player_request_rotate(ref Quaternion _req_rot, float _rot_y_degrees)
    {
        if (ActCtrlsManager != null && ActCtrlsManager.IsEnableMove()) 
        {
            this.PlayerMove.RequestRotation(_req_rot);
        }

        ActCtrlsManager.RequestRotation_OtherPart(ref _req_rot, _rot_y_degrees);
    }

    /// <summary>
    /// 移動・アニメーション制御中の角度をセットする
    /// </summary>
    /// <param name="_euler_angle">角度E</param>
    protected override void set_stick_direction_OtherPart(float _euler_angle) 
    {
        stick_holding_angle = _euler_angle;
    }

    /// <summary>
    /// 角度を使って、移動量と回転を適用させる
    /// </summary>
    public void UpdateMoveRotateFromStickHolding()
    {
        // Uses the angle last stored by set_stick_direction_OtherPart, which the base class calls
        // for DASH actions. For example, an angle of 90 degrees gives a rotation facing +X and a
        // step of playerMoveSpeed along (1, 0, 0).
        Quaternion rot;
        Vector3 dir;

        euler_y_angle_to_rotate_and_direction(stick_holding_angle, out rot, out dir );

        PlayerMove.RequestRotation( rot );
        PlayerMove.RequestAddPosition( this.PlayerController.playerMoveSpeed * dir );
    }

    /// <summary>
    /// Rotates Vector3.forward about Y, so 0 degrees faces +Z and the direction always has length 1
    /// and no height.
    /// </summary>
    private static void euler_y_angle_to_rotate_and_direction(float _roty_degree, out Quaternion _rotation, out Vector3 _direction)
    {
        _rotation = Quaternion.Euler(0.0f, _roty_degree, 0.0f);
        _direction = _rotation * Vector3.forward;
    }

    /// <summary>
    /// Shows a blade hit effect at normal efficiency. The attack and hit-volume info are not used.
    /// </summary>
    public void OnHitMeleeAttack(Vector3 _hit_pos, AttackCollisionInfo _attack_info, HitVolumeInfo _hit_info, FieldObjectId _player_field_object_id, Vector3 _player_pos, BLADE_TYPE _blade_type, bool _is_abyss_drive)
    {
        const EfficiencyType effect_type = EfficiencyType.Normal;
        PlayerController.HitEffectController.EmitBladeEffect(effect_type, _hit_pos, _player_pos, _blade_type, _is_abyss_drive, _player_field_object_id);
    }

    public void OnHitProjectile(Vector3 _hit_position, HitVolumeInfo _hit_info, bool _is_abyss_drive, short _unique_id, PlayerProjectileAttackDamageCalculator _attack_calculator, PlayerProjectileMaster _projectile_data, FieldObjectId _field_object_id)
    {
        const EfficiencyType effect_type = EfficiencyType.Normal;

        // 弾情報がない場合は、斬撃にしている
        var is_blade_effect = true;
        // Without a damage calculator the hit is shown as a blade hit. With a calculator, only the
        // Animation projectile type gives a blade effect, and every other type gives a bullet
        // effect.
        if ( _attack_calculator != null ) 
        {
            is_blade_effect = _attack_calculator.ownCalculateType == GameParameter.ProjectileType.Animation;
        }

        if (is_blade_effect)
        {
            // Blade effects use this avatar's own position and blade type, not values taken from
            // the hit.
            Vector3 player_pos = PlayerController.transform.position;
            var blade_type = PlayerController.bladeType;
            PlayerController.HitEffectController.EmitBladeEffect(effect_type, _hit_position, player_pos, blade_type, _is_abyss_drive, _field_object_id);
        }
        else
        {
            PlayerController.HitEffectController.EmitBulletEffect(effect_type, _hit_position, _field_object_id);
        }
    }

    /// <summary>
    /// 自動ガードを試みる
    /// </summary>
    /// <param name="_rotation_y"></param>
    /// <returns></returns>
    public bool TryAutoGuard( int _rotation_y )
    {
        // Always returns false, so this avatar never guards automatically.
        return false;
    }

    #region output log method
    /// <summary>
    /// Because of the Conditional attribute, calls to this method and the evaluation of their
    /// arguments are removed unless LOG_DETAIL_HOLD_STICK_MOVE_DIR is defined. The body is empty
    /// either way.
    /// </summary>
    [System.Diagnostics.Conditional("LOG_DETAIL_HOLD_STICK_MOVE_DIR")]
    private void log_detail_hold_stick_move_dir(string _title, ref Vector3 _vdir)
    {
    }

    enum AnimLogState
    {
        OnBegin, OnlyRotDir, FinishDestMove, MoveMotionSelect, DisableMoving,
    }

    /// <summary>
    /// Works the same way for LOG_DETAIL_ANIMATION_DEBUG, so the calls in destination_move cost
    /// nothing in builds without that symbol.
    /// </summary>
    [System.Diagnostics.Conditional("LOG_DETAIL_ANIMATION_DEBUG")]
    private void log_detail_animation_debug(AnimLogState _state, ref Vector3 _dest_pos, ref Vector3 _sub_pos, bool _bis_dont_move)
    {
    }

    #endregion

    /// <summary>
    /// 他プレイヤー用のアクション選択
    /// </summary>
    /// <param name="_action">アクション</param>
    /// <param name="_combo_count">完全同期性チェック用のコンボカウント</param>
    /// <param name="_action_parameter">アクション引数</param>
    void IOthersPlayerOnly.RequestAction(ActionControl.ACTIONS _action, int _combo_count, int _action_parameter, bool _is_abyss_drives, FieldObjectId _target_object_id, float _rotation_y)
    {
        // Forwards to the base implementation, as do the interface members that follow.
        this.RequestAction(_action, _combo_count, _action_parameter, _is_abyss_drives, _target_object_id, _rotation_y);
    }

    void IOthersPlayerBase.SetEquip()
    {
        this.SetEquip();
    }

    void IOthersPlayerBase.SetRotationDirect(ref Quaternion _q_rot)
    {
        this.SetRotationDirect(ref _q_rot);
    }

    void IOthersPlayerBase.EnableDeadStart( float _link_aid_remain_sec )
    {
        this.EnableDeadStart(_link_aid_remain_sec);
    }

    void IPlayerOperationUnit.SetReferences()
    {
        this.SetReferences();
    }


    /// <summary>
    /// Snapshot of an activation request that arrived before PlayerController had started.
    /// </summary>
    private class ActiveOtherPlayerParam
    {
        float roty_degree;
        Vector3 v_pos_init;

        public ActiveOtherPlayerParam(float _roty_degree, Vector3 _v_pos_init) 
        {
            this.roty_degree = _roty_degree;
            this.v_pos_init = _v_pos_init;
        }

        /// <summary>
        /// Passes the stored position by ref to match the activation signature. The activation code
        /// only reads it.
        /// </summary>
        public void ExecInit(PlayerControllerOthers _controller)
        {
            _controller.on_activate_other_player(roty_degree, ref v_pos_init);
        }
    }
}

/// <summary>
/// Caches the controller's operation units and turns action requests for the avatar into calls on
/// them. Subclasses supply set_stick_direction_OtherPart, which receives the angle of DASH actions.
/// </summary>
public abstract class PlayerControllerOthersBase
{
    /// <summary>
    /// The only field set in the constructor. Every other field stays null until SetReferences
    /// runs.
    /// </summary>
    private readonly PlayerController player_controller;

    private ActionControl.IActCtrlsManager act_ctrls_manager;

    private IPlayerMove player_move;

    private IDamageManager damage_manager;

    private IPlayerFieldAction player_field_action;

    private IPlayerLoopMotionEventController loop_motion_event;

    private IEmotionalActionManager emotional_action_manager;

    private IPlayerBullet player_bullet;

    private IPlayerStamina player_stamina;

    private IPlayerTargetController target_controller;

    /// <summary>
    /// 角度のセット
    /// </summary>
    /// <param name="_euler_angle">角度E</param>
    protected abstract void set_stick_direction_OtherPart(float _euler_angle);

    public PlayerControllerOthersBase(PlayerController _player_controller )
    {
        this.player_controller = _player_controller;
    }

    protected PlayerController PlayerController 
    {
        get { return this.player_controller; }
    }

    protected ActionControl.IActCtrlsManager ActCtrlsManager 
    {
        get { return this.act_ctrls_manager; }
    }

    protected IPlayerMove PlayerMove 
    {
        get { return this.player_move; }
    }

    protected IDamageManager DamageManager 
    {
        get { return this.damage_manager; }
    }

    protected IPlayerFieldAction PlayerFieldAction 
    {
        get { return this.player_field_action; }
    }

    protected IPlayerLoopMotionEventController LoopMotionEvent 
    {
        get { return this.loop_motion_event; }
    }

    /// <summary>
    /// Fetches each operation unit from the PlayerController by type. This must run before
    /// RequestAction, EnableDeadStart or any movement code, because they use these cached fields
    /// directly.
    /// </summary>
    public void SetReferences() 
    {
        this.act_ctrls_manager = this.PlayerController.GetOperationUnit<ActionControl.IActCtrlsManager>(OperationUnitType.ActCtrlsManager);
        this.player_move = this.PlayerController.GetOperationUnit<IPlayerMove>(OperationUnitType.PlayerMove);
        this.damage_manager = this.PlayerController.GetOperationUnit<IDamageManager>(OperationUnitType.DamageManager);
        this.emotional_action_manager = this.PlayerController.GetOperationUnit<IEmotionalActionManager>(OperationUnitType.EmotionalActionManager);
        this.player_bullet = this.PlayerController.GetOperationUnit<IPlayerBullet>(OperationUnitType.PlayerBullet);
        this.player_field_action = this.PlayerController.GetOperationUnit<IPlayerFieldAction>(OperationUnitType.PlayerFieldAction);
        this.player_stamina = this.PlayerController.GetOperationUnit<IPlayerStamina>(OperationUnitType.PlayerStamina);
        this.target_controller = this.PlayerController.GetOperationUnit<IPlayerTargetController>(OperationUnitType.TargetController);

        this.loop_motion_event = this.PlayerController.GetOperationUnit<IPlayerLoopMotionEventController>(OperationUnitType.LoopMotionEvent);
    }

    public void SetRotationDirect(ref Quaternion _q_rot)
    {
        this.PlayerController.transform.localRotation = _q_rot;
    }

    /// <summary>
    /// Applies this player's stored equipment. Each array entry changes or resets one part, and
    /// then the blade type, default animation, arms state and abyss drive are set. Nothing happens
    /// without model data or when no parts array exists.
    /// </summary>
    public void SetEquip()
    {
        if (player_controller.hasModelData == false)
            return;

        var player_id = player_controller.PlayerId;
        
        ReceivedPlayersParameter.EquipPartsData[] equip_parts_array = 
            SingletonMonoBehaviour<GameManager>.Instance.receivedPlayersParamData.GetEquipPartsDataArrayed(player_id);
        int trail_gradation_id = SingletonMonoBehaviour<GameManager>.Instance.receivedPlayersParamData.GetTrailGradationID(player_id);

        // The trail gradation ID is fetched before this check, but it is used only for category B
        // arms.
        if (equip_parts_array == null)
            return;
        
        var player_model_controller = this.player_controller.GetOperationUnit<IPlayerModelController>(OperationUnitType.PlayerModelController);
        for (int i = 0; i < equip_parts_array.Length; ++i) 
        {
            var equip_data = equip_parts_array[i];
            // An index with no data resets that slot to its default. The array index is cast to
            // the parts type, so the array order must follow EquipPartsType.
            if (equip_data == null)
            {
                // nullの場合はデフォルト装備に戻す
                player_model_controller.RemoveAvatarEquip((GameParameter.EquipPartsType)i);
            }
            else
            {
                // Entries with isEquipChanged set are skipped, including the
                // NotifyPlayerEquipChanged call at the end of the loop body.
                if (equip_data.isEquipChanged) continue;

                // Arms entries swap the weapon model and load the effects for its form. Any other
                // item type changes an avatar part by type and model ID.
                if (equip_data.itemType == GameParameter.ItemType.ARMS)
                {
                    if (equip_data.armsCategory == GameParameter.ArmsCategory.B)
                    {
                        player_controller.SetTrailGradationID(trail_gradation_id);
                    }

                    player_model_controller.ChangeArms(equip_data.armsCategory, equip_data.armsFormCategory, equip_data.modelId);
                    SingletonDeletableMonoBehaviour<EffectManager>.Instance.LoadArmsFormEffects(equip_data.armsFormCategory);
                }
                else
                {
                    player_model_controller.ChangeAvatarEquip(equip_data.avatarType, equip_data.modelId);
                }

                // カスタムした部位情報は、キャラメイク後の見た目のリアルタイム反映に対応する為、フラグを下げます
                SingletonMonoBehaviour<GameManager>.Instance.receivedPlayersParamData.NotifyPlayerEquipChanged(player_id, equip_data.partsType);
            }
        }

        // The entry at index 0 is treated as the arms entry, and its form decides the blade type.
        // When that entry is null, the blade type stays as it was.
        int index = 0;
        var arms_data = equip_parts_array[index];
        if( arms_data != null )
        {
            var bladetype = PlayerControllerUtilities.ArmsFormToBladeType(arms_data.armsFormCategory);
            player_controller.ChangeBladeType(bladetype);
        }

        // クラスを状態と紐付けた為、値の適用のみ
        player_controller.SetDefaultAnimation();
        player_controller.SetDefaultArmsState();

        // アビスドライブ装備データを反映
        var equited_ad = SingletonMonoBehaviour<GameManager>.Instance.receivedPlayersParamData.GetAbyssDriveData(player_id);
        // A missing record or a factorId of 0 removes the abyss drive. Otherwise the drive is set
        // with the recorded factor and level.
        if (equited_ad == null 
            || equited_ad.factorId == 0)
        {
            this.player_controller.RemoveAbyssDrive();
        }
        else
        {
            this.player_controller.SetAbyssDrive(equited_ad.factorId, equited_ad.level);
        }
    }

    /// <summary>
    /// Puts the avatar straight into the dead state with the given link-aid time left, reports the
    /// death to FieldPlayerManager, and plays a level L damage motion with a zero direction.
    /// </summary>
    public void EnableDeadStart( float _link_aid_remain_sec )
    {
        this.PlayerController.ForceChangeToDeadState(_link_aid_remain_sec);
        SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveDeadEvent(this.PlayerController.FieldObjectId);
        this.damage_manager.PlayDamageEventMotion( GameParameter.DamageLevel.L, GameParameter.GuardLevel.Normal, Vector3.zero);
    }

    public void RequestAction( ActionControl.ACTIONS _action, 
                                            int _combo_count, 
                                            int _action_parameter, 
                                            bool _is_abyss_drive, 
                                            FieldObjectId _target_object_id, 
                                            float _action_rotation )
    {
        // The request type is picked first. Without model data, though, only arms-mode changes are
        // applied, so the weapon stance stays consistent while every other action is dropped.
        var request_type = this.select_request_type(_action);

        if(this.player_controller.hasModelData == false) 
        {
            // モデルが装着されていない場合は、見た目に影響のない武器の構え状態のみ再現する
            if( _action == ActionControl.ACTIONS.EXP_CHANGE_ARMS_MODE_FORM1 || _action == ActionControl.ACTIONS.EXP_CHANGE_ARMS_MODE_FORM2 )
            {
                this.consistency_action_change_arms_mode(_action, _action_parameter);
            }

            return;
        }

        // The loop motion unit is fetched here rather than taken from the cached field. Cancelling
        // happens before the target is set and before dispatch.
        if (null != this.PlayerController)
        {
            var loop_motion_event = this.PlayerController.GetOperationUnit<IPlayerLoopMotionEventController>(OperationUnitType.LoopMotionEvent);
            //動きを止める場合もあるので、先頭でキャンセル処理を呼んでおく
            loop_motion_event.Cancel();
        }

        // The target is set for every action type, including emotions and field actions.
        this.target_controller.SetTargetObjectId(_target_object_id, _target_object_id.objectType);

        // The return values of the link-aid and emotion handlers are discarded.
        switch(request_type) 
        {
            case RequestedOtherPlayerAction.LinkAid:
                this.link_aid_state_control(_action);
                break;
            case RequestedOtherPlayerAction.Emotion:
                this.emotion_action(_action, _action_parameter);
                break;
            case RequestedOtherPlayerAction.PlayerAction:
                this.do_other_player_action(_action, _combo_count, _action_parameter, _is_abyss_drive, _target_object_id, _action_rotation);
                break;
            case RequestedOtherPlayerAction.FieldAction:
                this.do_field_action(_action);
                break;
            case RequestedOtherPlayerAction.TiredAction:
                this.do_tired_action(_action);
                break;
        }
    }

    /// <summary>
    /// The checks run in a fixed order and the first match wins. For example, CONV_DEAD_QUIT
    /// becomes LinkAid only while link aid is active. Otherwise it falls through to PlayerAction,
    /// where bullet_action treats it as a pass-bullet reservation.
    /// </summary>
    private RequestedOtherPlayerAction select_request_type(ActionControl.ACTIONS _action)
    {
        if(_action == ActionControl.ACTIONS.BLOW || 
            (this.PlayerController.isStartLinkAid && _action == ActionControl.ACTIONS.CONV_DEAD_QUIT ) )     
        { 
            return RequestedOtherPlayerAction.LinkAid; 
        }

        if(ActionControl.ACTIONSComparer.IsEmotionsAction(_action)) 
        {
            return RequestedOtherPlayerAction.Emotion;
        }

        if(ActionControl.ACTIONSComparer.IsFieldAction(_action)) 
        {
            return RequestedOtherPlayerAction.FieldAction;
        }

        if( ActionControl.ACTIONSComparer.IsTiredAction(_action)) 
        {
            return RequestedOtherPlayerAction.TiredAction;
        }

        return RequestedOtherPlayerAction.PlayerAction;
    }

    /// <summary>
    /// リンクエイドに関わる状態変更をおこなう
    /// </summary>
    /// <param name="_action"></param>
    /// <returns></returns>
    private bool link_aid_state_control(ActionControl.ACTIONS _action)
    {
        // BLOW invokes link aid. Any other action ends link aid only if it is CONV_DEAD_QUIT and
        // link aid is running. False is returned when BLOW finds no controller and in the rejected
        // cases.
        ILinkAidController link_aid_controller;

        if(_action == ActionControl.ACTIONS.BLOW) 
        {
            link_aid_controller = this.PlayerController.GetOperationUnit<ILinkAidController>(OperationUnitType.LinkAidController);
            if(link_aid_controller == null) 
            {
                return false;
            }

            link_aid_controller.LinkAidInvoke();
            return true;
        }
        else 
        {
            if( this.PlayerController.isStartLinkAid == false ) 
            {
                return false; // リンクエイド中でない
            }

            // リンクエイド復帰選択なので、SVからの復帰指示はここを必ず通る
            // (GAME TのLinkAidCircle.RecoveryOfferで遠隔のリンクエイドが中断されるケースを回避する為)
            if( _action != ActionControl.ACTIONS.CONV_DEAD_QUIT ) 
            {
                return false; // この関数でこれ以上のアクションを指示することはなくなった
            }

            link_aid_controller = this.PlayerController.GetOperationUnit<ILinkAidController>(OperationUnitType.LinkAidController);
            if(link_aid_controller != null)
            {
                link_aid_controller.LinkAidEnd();
            }

        }

        return true;
    }

    /// <summary>
    /// 感情表現を行う
    /// </summary>
    /// <param name="_action">感情表現・全キネティックモーション挙動</param>
    /// <param name="_motion_type">選択したモーションのタイプ</param>
    /// <returns></returns>
    private bool emotion_action( ActionControl.ACTIONS _action, int _motion_type )
    {
        // Emotion actions other than the two handled below pass this check and return true without
        // any effect. The integer is used as the motion type only for EMOTION.
        if( ActionControl.ACTIONSComparer.IsEmotionsAction(_action) == false ) 
        {
            return false;
        }

        switch(_action)
        {
            // 感情表現
            case ActionControl.ACTIONS.EMOTION:
                emotional_action_manager.PlayEmotion(_motion_type);
                break;

            // 感情表現・ループの説を終わらせる
            case ActionControl.ACTIONS.EMOTION_LOOP_END:
                emotional_action_manager.RequestFinishLoopEmotion();
                break;
        }

        return true;
    }

    private void do_other_player_action( ActionControl.ACTIONS _action, 
                                                int _combo_count, 
                                                int _optinal_integer, 
                                                bool _is_abyss_drive, 
                                                FieldObjectId _target_object_id, 
                                                float _rotation_y)
    {
        // The action selector runs first, then bullet handling, then direction handling. The
        // integer parameter is a bullet ID, a dodge direction or an arms mode, depending on the
        // action.
        this.act_ctrls_manager.ActionSelectorOther(_action, _combo_count, _optinal_integer, _is_abyss_drive);

        this.bullet_action(_action, _optinal_integer, _target_object_id);

        // Avoidance actions read the integer as a MOVE_DIRECTION and return early, so the stick
        // direction and the arms-mode check are never applied to them.
        if( ActionControl.ACTIONSComparer.IsAvoidanceAction(_action)) {
            var dodge_dir = (ActionControl.MOVE_DIRECTION)_optinal_integer;
            if (ActionControl.ActCtrlInfo.IsNeedSendComboDodgeDir(dodge_dir))
            {
                this.act_ctrls_manager.SetMoveDirectionOtherPart(dodge_dir);
            }
            return;
        }
        else {
            // Only DASH also stores the angle in the subclass, where
            // UpdateMoveRotateFromStickHolding uses it.
            if( _action == ActionControl.ACTIONS.DASH ) {
                this.set_stick_direction_OtherPart(_rotation_y);
            }
            this.act_ctrls_manager.SetStickDirectionOtherPart(_rotation_y);
        }

        this.consistency_action_change_arms_mode(_action, _optinal_integer);
    }

    /// <summary>
    /// BULLET_NORMAL and BULLET_JUST_AVOID reserve a bullet and fire at once. BULLET_BLOWBACK
    /// reserves a bullet but fires only when the action manager reports a blowback shot.
    /// CONV_DEAD_QUIT only reserves a pass bullet, and any other action does nothing.
    /// </summary>
    private void bullet_action(ActionControl.ACTIONS _action, int _bullet_id, FieldObjectId _target_object_id)
    {
        switch(_action) 
        {
            case ActionControl.ACTIONS.BULLET_NORMAL:       // 通常弾発射
            case ActionControl.ACTIONS.BULLET_JUST_AVOID:   // ジャスト回避弾
                this.player_bullet.ReserveNextBullet(_bullet_id, _target_object_id);
                this.PlayerController.ShotBullet();
                break;

            case ActionControl.ACTIONS.BULLET_BLOWBACK:     // ブローバック
                this.player_bullet.ReserveNextBullet(_bullet_id, _target_object_id);
                if( this.act_ctrls_manager != null && this.act_ctrls_manager.isBlowbackShot ) {
                    this.PlayerController.ShotBullet();
                }
                break;

            case ActionControl.ACTIONS.CONV_DEAD_QUIT:
                var pass_bullet = this.PlayerController.GetOperationUnit<IPassBulletController>(OperationUnitType.PassBulletController);
                if(pass_bullet != null) {
                    pass_bullet.Reserve(_bullet_id, _target_object_id);
                }
                break;

            default:
                return;
        }
    }

    /// <summary>
    /// 武器構え状態の不整合を修復する
    /// </summary>
    /// <param name="_action">アクション</param>
    /// <param name="_action_parameter">武器の構え状態選択</param>
    private void consistency_action_change_arms_mode(ActionControl.ACTIONS _action, int _action_parameter)
    {
        // Only the two arms-mode actions with a parameter of AimNone or AimEnable are handled. Any
        // other combination returns without change.
        if( ActionControl.ACTIONS.EXP_CHANGE_ARMS_MODE_FORM1 != _action && ActionControl.ACTIONS.EXP_CHANGE_ARMS_MODE_FORM2 != _action )
        {
            return;
        }

        var change_arms_mode_type = (GameParameter.ArmsModeType)_action_parameter;
        if( change_arms_mode_type != GameParameter.ArmsModeType.AimNone && change_arms_mode_type != GameParameter.ArmsModeType.AimEnable ) 
        {
            return;
        }

        // Without a valid action manager, the requested mode is applied directly and the arms
        // state is reset. With a valid manager, armsMode is set to the opposite of the requested
        // mode unless it already has that value. For example, a request for AimEnable leaves
        // armsMode at AimNone.
        if( this.act_ctrls_manager.isValid == false) 
        {
            this.PlayerController.ChangeArmsType(change_arms_mode_type);
            this.PlayerController.SetDefaultArmsState();
        }
        else 
        {
            var reserve_action_change_type = change_arms_mode_type == GameParameter.ArmsModeType.AimEnable ? GameParameter.ArmsModeType.AimNone : GameParameter.ArmsModeType.AimEnable;
            if( this.PlayerController.armsMode != reserve_action_change_type )
            {
                this.PlayerController.ChangeArmsType(reserve_action_change_type);
            }
        }
    }

    /// <summary>
    /// Plays the field motion for the action with no extra argument.
    /// </summary>
    private void do_field_action(ActionControl.ACTIONS _action)
    {
        this.player_field_action.PlayMotion(_action, null);
    }

    /// <summary>
    /// TIRED forces the tired state and NOT_TIRED refills stamina to its maximum. Other tired
    /// actions do nothing.
    /// </summary>
    private void do_tired_action(ActionControl.ACTIONS _action)
    {
        if(_action == ActionControl.ACTIONS.TIRED) 
        {
            this.player_stamina.ForceTiredForOtherPlayer();
        }
        else if(_action == ActionControl.ACTIONS.NOT_TIRED) 
        {
            this.player_stamina.ForceRecoveryMax();
        }
    }

    /// <summary>
    /// Result of select_request_type. Each value maps to one handler in RequestAction's switch.
    /// </summary>
    private enum RequestedOtherPlayerAction
    {
        PlayerAction,
        Emotion,
        LinkAid,
        FieldAction,
        TiredAction
    }

}
