/*
 * Runs one enemy's action state machine. It holds the current task, creates it from a queued
 * EnemyStateParam, advances it each frame, and plays its animations through the Puppeteer.
 * RequestChangeState only queues a change, and the next Update applies it before the task runs.
 * When a task finishes, Update clears it and, outside editor mode, requests the idle action that
 * matches what was played. Clip speed is the product of a base speed, a per-task adjustment and an
 * anger multiplier. Anger voltage changes also start or remove effects and switch the anger
 * material color.
 */
using UnityEngine;
using Xft;
using Geo.Common.Enemy;
using Geo.Common;
using Geo.Common.GameParameter;
using System.Collections.Generic;
using Reserve.LDP.SubParam;


public class EnemyStateHandler
{
    /// <summary>
    /// Animation speed multipliers for the Low, Middle and High anger voltages, picked by
    /// set_anger_animation_speed; None uses 1.
    /// </summary>
    const float ANGER_SPEED_LOW = 1.1f;
    const float ANGER_SPEED_MIDDLE = 1.2f;
    const float ANGER_SPEED_HIGH = 1.3f;

    /// <summary>
    /// Null before the first change, after CancelTask, after the factory fails, and for the frames
    /// between a finished task and the applied idle request.
    /// </summary>
    IEnemyStateTask current_task = null;
    /// <summary>
    /// An act request that the running task rejected. change_state hands it to the next task it
    /// creates. An accepted RequestChangeState clears it, so only requests rejected after that call
    /// reach the new task.
    /// </summary>
    EnemyActRequestParam reserve_act_req_cmd_param = null;
    Puppeteer puppeteer = null;
    EnemyController controller;
    /// <summary>
    /// A non-null value means a change is waiting for the next Update, and IsFree reports false
    /// while it waits.
    /// </summary>
    EnemyStateParam request_state_param = null;
    EnemyActionData enemy_action_data = null;

    float animation_speed = 1.0f;
    float adjust_animation_speed = 1.0f;
    float anger_animation_speed = 1.0f;
    AngerMaterial anger_material = null;

    float playing_animation_length = 0.0f;
    /// <summary>
    /// Yaw in degrees to apply when the next clip starts; 0 means nothing is pending.
    /// set_default_state_force also adds it to the idle request's rotation.
    /// </summary>
    float register_rotate_y = 0.0f;

    EnemyAngerVoltage current_anger_voltage = EnemyAngerVoltage.None;

    /// <summary>
    /// Runs parallel to anger_effects and holds the effect handles created when anger starts.
    /// </summary>
    int[] anger_effect_ids = null;
    AngerEffectParam[] anger_effects = null;

    bool is_call_controller_destroy = false;
    /// <summary>
    /// Set by EditResetDataAndRunTask. It turns off the automatic fall back to idle after a task
    /// finishes.
    /// </summary>
    bool is_use_editor = false;


    public EnemyStateHandler(EnemyController _ctrl, Puppeteer _puppeteer)
    {
        // If either argument is null, the constructor returns with every field left at its
        // default, and no action data or animations are set up.
        if (null == _ctrl || null == _puppeteer)
        {
            return;
        }

        this.puppeteer = _puppeteer;
        this.controller = _ctrl;
        this.enemy_action_data = Singleton<EnemyEditorDataManager>.Instance.GetEnemyActionData(controller.masterId);

        // setup_puppeteer reads both this.puppeteer and this.controller, so they must be assigned
        // before this call.
        this.setup_puppeteer(enemy_action_data, controller);

        this.anger_effects = MasterDataManager.enemyAngerData.CreateRageEffectParams(_ctrl);
        // GetComponent returns null when the component is absent, so SettingAngerVoltage checks
        // the field before using it.
        this.anger_material = controller.gameObject.GetComponent<AngerMaterial>();
    }

    #region public methods

    public bool isIdleState
    {
        get
        {
            // Having no task counts as idle. Otherwise only Idle, IdleMove and Normal count as
            // idle.
            if (current_task == null)
            {
                return true;
            }
            if (current_task.ActionId == EnemyActionID.Idle ||
                current_task.ActionId == EnemyActionID.IdleMove ||
                current_task.ActionId == EnemyActionID.Normal)
            {
                return true;
            }
            return false;
        }
    }

    public bool isDashState
    {
        get
        {
            // Only FrontStep, FrontDash and Backward count here. EnemyStateParam.isDashAction also
            // includes BackStep.
            return CurrentState() == EnemyActionID.FrontStep ||
                    CurrentState() == EnemyActionID.FrontDash ||
                    EnemyActionID.Backward == CurrentState();
        }
    }

    public bool isAttackState
    {
        get
        {
            return EnemyActionIDComparer.IsAttackId(CurrentState());
        }
    }

    public bool isValidState
    {
        get
        {
            // With no task, CurrentState returns Invalid, so this is false.
            return !((int)CurrentState() == (int)EnemyActionID.Invalid);
        }
    }

    public bool isEntryState
    {
        get
        {
            return EnemyActionID.SpawnTask == CurrentState();
        }
    }

    public float modelScale
    {
        get
        {
            // Falls back to a scale of 1 when the constructor returned early without a controller.
            if (null == controller)
            {
                return 1.0f;
            }
            return controller.modelScale;
        }
    }



    public EnemyActionID CurrentState()
    {
        return current_task == null ? EnemyActionID.Invalid : current_task.ActionId;
    }

    public FieldObjectId currentTargetId
    {
        get { return current_task != null ? current_task.TargetObjectId : FieldObjectId.InvalidFieldObjectId; }
    }

    public short currentActionUniqueId
    {
        // Returns -1 when no task is running.
        get { return current_task != null ? current_task.ActionUniqueId : (short)(-1); }
    }

    public Vector3 currentTargetPosition
    {
        // Falls back to the enemy's own position when no task is running.
        get { return current_task != null ? current_task.TargetPosition : controller.transform.position; }
    }

    public Vector3 GetMovePositionIgnoreDown()
    {
        if (puppeteer == null)
        {
            return Vector3.zero;
        }
        Vector3 move_position = puppeteer.GetMovePosition();
        // Keeps upward movement but flattens zero or downward y to 0. For example, (1, -0.5, 2)
        // becomes (1, 0, 2), while (1, 0.3, 2) is unchanged.
        return 0.0f < move_position.y ? move_position : new Vector3(move_position.x, 0.0f, move_position.z);
    }

    #endregion


    public void SetActRequestParam(EnemyActRequestParam _actReqCmdParam)
    {
        // With no task the request is neither applied nor reserved, so it is lost.
        if (current_task != null)
        {
            if (false == current_task.SetActRequestParam(_actReqCmdParam))
            {
                //  失敗したら予約
                reserve_act_req_cmd_param = _actReqCmdParam;
            }
        }
    }

    /// <summary>
    /// Queues the idle action that matches the finished action and keeps its unique id. The request
    /// pins the enemy to its current position and passes float.MaxValue as the loop time. It goes
    /// through RequestChangeState, so it is applied on the next Update.
    /// </summary>
    void set_default_state_force(EnemyActionID _played_action, short _current_unique_action_id)
    {
        if (this.is_use_editor)
        {
            return;
        }
        EnemyActionID IdleAction = EnemyAnimationTypeEnumsDefinitions.ActionToIdle(_played_action);
        // The sum is not wrapped. For example, a yaw of 350 plus a registered 20 gives 370.
        float rot_y = this.controller.gameObject.transform.rotation.eulerAngles.y + register_rotate_y;
        RequestChangeState(EnemyStateParam.CreateActionParam(IdleAction, GetEnemyPosition(), rot_y, GetEnemyPosition(), GetEnemyPosition(), 0.0f, FieldObjectId.InvalidFieldObjectId, _current_unique_action_id, float.MaxValue), false);
    }

    public void ExecForceChangeState(EnemyActionID _action_id)
    {
        // This skips RequestChangeState's validation and the queue, and swaps the task
        // immediately. Because the target is Vector3.zero, CreateBasicParam sets the loop time to
        // float.MaxValue.
        this.request_state_param = EnemyStateParam.CreateBasicParam(_action_id, Vector3.zero, 0);
        this.change_state();
        // Clearing this afterwards also throws away any change that was already queued before this
        // call.
        this.request_state_param = null;
    }

    public void SetRaycastPosition(Vector3 pos, bool _is_collide, bool _is_ground)
    {
        this.controller.SetRaycastPosition(pos, _is_collide, _is_ground);
    }

    public Vector3 RaycastPosition(Vector3 _position, bool _is_ground)
    {
        return this.controller.RaycastPosition(_position, _is_ground);
    }


    public bool IsFree()
    {
        if (this.request_state_param != null)
        {
            return false;
        }
        if (this.isIdleState == false)
        {
            return false;
        }

        return true;
    }

    public void Update()
    {
        // A queued change is applied first, so the new task already runs in this frame.
        if (this.request_state_param != null)
        {
            this.change_state();
            this.request_state_param = null;
        }


        if (this.current_task == null)
        {
            return;
        }

        // The ground check flag is reset before the task callbacks run each frame.
        this.controller.ResetGroundCheckFlag();

        this.current_task.UpdateProgressTime();
        this.current_task.CommonRunPrev();

        this.current_task.Run();

        // The shadow position is updated after Run and before CommonRunAfter.
        this.controller.UpdateShadowPosition();
        this.current_task.CommonRunAfter();

        // OnAnimationEnd fires on every frame the puppeteer reports the clip finished, and always
        // before the finish check below.
        if (this.puppeteer.IsFinishAnimation)
        {
            this.current_task.OnAnimationEnd();
        }

        if (this.current_task.IsFinish)
        {
            this.current_task.OnFinishTask();

            // The id and the unique id are read before current_task is cleared, because
            // set_default_state_force needs them.
            EnemyActionID played_action = this.current_task.ActionId;
            short current_action_unique_id = this.current_task.ActionUniqueId;

            this.current_task = null;
            // The per-task speed adjustment is reset so that it does not carry over into the idle
            // animation.
            this.SetAdjustAnimationSpeed(1.0f);
            this.set_default_state_force(played_action, current_action_unique_id);
        }
    }


    void change_state()
    {
        if (this.request_state_param == null)
        {
            return;
        }

        bool is_not_first = (null != this.current_task);
        if (is_not_first)
        {
            // The outgoing task is cancelled, and the puppeteer's memorized effects are removed,
            // before the replacement is built.
            this.current_task.OnCancelTask();
            this.puppeteer.RemoveMemorizedEffect();
        }

        // If the factory returns null, current_task stays null and Update does nothing until
        // another request arrives.
        this.current_task = EnemyStateFactory.CreateFromParam(this.request_state_param, this);

        if (this.current_task != null)
        {
            this.current_task.Init();
            if (this.reserve_act_req_cmd_param != null)
            {
                // The reserved request is handed over only after Init, so the task is already set
                // up when it receives it.
                this.current_task.SetActRequestParam(this.reserve_act_req_cmd_param);
                this.reserve_act_req_cmd_param = null;
            }
        }
    }

    //-------------------------

    bool is_overwrite_attack_id(EnemyActionID _to_id)
    {
        // Returns true only for the eleven listed attack and blood-drain ids; every other id gives
        // false.
        if (_to_id == EnemyActionID.AttackLHand)
        {
            return true;
        }
        else if (_to_id == EnemyActionID.AttackPlasma)
        {
            return true;
        }
        else if (_to_id == EnemyActionID.AttackRaser)
        {
            return true;
        }
        else if (_to_id == EnemyActionID.AttackRHand)
        {
            return true;
        }
        else if (_to_id == EnemyActionID.AttackRHandDash)
        {
            return true;
        }
        else if (_to_id == EnemyActionID.AttackRLeg)
        {
            return true;
        }
        else if (_to_id == EnemyActionID.AttackShield)
        {
            return true;
        }
        else if (_to_id == EnemyActionID.AttackToTi)
        {
            return true;
        }
        else if (_to_id == EnemyActionID.BloodDrain)
        {
            return true;
        }
        else if (_to_id == EnemyActionID.BloodDrain2)
        {
            return true;
        }
        else if (_to_id == EnemyActionID.BloodDrain3)
        {
            return true;
        }
        return false;
    }

    bool is_idle_state(EnemyActionID _action_id)
    {
        // Checks the same three ids as isIdleState, but for any id passed in rather than the
        // current task.
        if (_action_id == EnemyActionID.Normal)
        {
            return true;
        }
        else if (_action_id == EnemyActionID.Idle)
        {
            return true;
        }
        else if (_action_id == EnemyActionID.IdleMove)
        {
            return true;
        }
        return false;
    }

    bool request_change_state_common(EnemyActionID _type, bool _enable_overwrite)
    {
        // Rejects ids that are not strictly between Invalid and Num.
        if (false == EnemyStateHandler.isValid(_type))
        {
            return false;
        }

        //  エントリーからのステート変更
        request_change_state_from_entry_check();

        // Any act request reserved before this call is dropped, so it is not handed to the task
        // that replaces the current one.
        this.reserve_act_req_cmd_param = null;
        return true;
    }

    void request_change_state_from_entry_check()
    {
        // isEntryState is true only when a SpawnTask is running, so current_task is not null here.
        // That task gets OnFinishTask now and OnCancelTask later in change_state.
        if (false == isEntryState)
        {
            return;
        }
        current_task.OnFinishTask();
    }

    public bool RequestChangeState(EnemyStateParam _param, bool _enable_overwrite = false)
    {
        // Returns false for null, Invalid or out-of-range ids and leaves any already queued
        // request untouched.
        if (_param == null)
        {
            return false;
        }

        if (_param.ActionId == EnemyActionID.Invalid)
        {
            return false;
        }

        if (!request_change_state_common(_param.ActionId, _enable_overwrite))
        {
            return false;
        }

        // Only the last accepted request before the next Update is applied, because a later call
        // overwrites this one.
        request_state_param = _param;
        return true;
    }

    //-------------------------

    public static bool isValid(EnemyActionID _type)
    {
        return (int)EnemyActionID.Invalid < (int)_type && _type < EnemyActionID.Num;
    }

    public bool PlayAnimation(EnemyActionID _action_id, int _part_index, bool _is_loop)
    {
        // The registered yaw is applied and cleared before any check, so it takes effect even if
        // playback then fails.
        if (this.register_rotate_y != 0.0f)
        {
            this.controller.RotationY_Degree(register_rotate_y);
            this.register_rotate_y = 0.0f;
        }

        // Returns false for a negative part index, missing task data, or an index past the
        // action's parts.
        if (_part_index < 0)
        {
            return false;
        }

        EnemyTaskData task_data = this.enemy_action_data.GetTaskData(_action_id);
        if (task_data == null)
        {
            return false;
        }

        if (_part_index >= task_data.actionDataSets.Length)
        {
            return false;
        }

        int animation_id = task_data.actionDataSets[_part_index].animationNameSet.animationID;
        bool ret = false;
        if (_is_loop)
        {
            // The combined speed is read here, so later changes to it do not affect the clip that
            // is already playing.
            ret = puppeteer.PlayLoopAnimation(animation_id, fixed_animation_speed);
        }
        else
        {
            ret = puppeteer.PlayAnimation(animation_id, fixed_animation_speed);
        }

        // The length is recorded even when playback returned false.
        playing_animation_length = puppeteer.GetAnimationLength(animation_id);
        return ret;
    }

    float fixed_animation_speed
    {
        // For example, a base of 1.0, an adjustment of 0.8 and a Middle anger multiplier of 1.2
        // give 1.0 × 0.8 × 1.2 = 0.96.
        get { return animation_speed * adjust_animation_speed * anger_animation_speed; }
    }

    public float animSpeed
    {
        get { return animation_speed; }
        set { animation_speed = value; }
    }

    public void SetAdjustAnimationSpeed(float _speed)
    {
        // Both Update's finish path and CancelTask reset this to 1.
        adjust_animation_speed = _speed;
    }

    void set_anger_animation_speed(EnemyAngerVoltage _voltage)
    {
        // Keep and any value without a case leave the multiplier unchanged.
        switch (_voltage)
        {
            case EnemyAngerVoltage.None:
                anger_animation_speed = 1.0f;
                break;
            case EnemyAngerVoltage.Low:
                anger_animation_speed = ANGER_SPEED_LOW;
                break;
            case EnemyAngerVoltage.Middle:
                anger_animation_speed = ANGER_SPEED_MIDDLE;
                break;
            case EnemyAngerVoltage.High:
                anger_animation_speed = ANGER_SPEED_HIGH;
                break;
            default:
                break;
        }
    }

    public float AnimationTimeSec
    {
        get { return puppeteer.GetPassedTime(); }
    }

    public float AnimationLength(int _animation_id)
    {
        return puppeteer.GetAnimationLength(_animation_id);
    }

    public float PlayingAnimationLength
    {
        get { return this.playing_animation_length; }
    }

    public void DirectRotateY_Degree(float _rotYDegree)
    {
        this.controller.RotationY_Degree(_rotYDegree);
    }

    public void SetRotateY_Degree(float _rotYDegree)
    {
        this.controller.SetRotateY_Degree(_rotYDegree);
    }

    public void RegisterRotateYForNextAnimation(float _rot_y_degree)
    {
        // Consumed by the next PlayAnimation, and added to the yaw of the automatic idle request.
        this.register_rotate_y = _rot_y_degree;
    }

    public float CalcTargetDeltaDegree(Vector3 _target)
    {
        // Flattened to the horizontal plane, so the height difference is ignored.
        Vector3 dir = _target - controller.transform.position;
        dir.y = 0.0f;
        dir = dir.normalized;
        // The euler y from FromToRotation is given as 0 to 360. A target straight to the left
        // gives 270, which WithSign turns into -90.
        float delta = Quaternion.FromToRotation(controller.transform.forward, dir).eulerAngles.y;
        return CorrectAngle.WithSign(delta);
    }

    public float currentYDegree
    {
        get { return CorrectAngle.WithSign(controller.transform.rotation.eulerAngles.y); }
    }

    public bool isHigherTargetOwn(Vector3 _target_pos)
    {
        // Equal height also counts as higher.
        return _target_pos.y >= controller.transform.position.y;
    }

    public Vector3 FrontVector
    {
        get { return controller.transform.forward; }
    }

    public void SetVisible(bool _visible)
    {
        this.controller.SetVisible(_visible);
    }

    public void SetColor(Color _color)
    {
        this.controller.SetColor(_color);
    }

    public float EnemyRotation
    {
        // This is the raw 0 to 360 value, unlike the signed currentYDegree.
        get { return this.controller.transform.rotation.eulerAngles.y; }
    }

    public Vector3 GetEnemyPosition()
    {
        return this.controller.transform.position;
    }

    public EnemyID GetEnemyID()
    {
        return this.controller.masterId;
    }

    public int EnemyPopId
    {
        get { return this.controller.popId; }
    }

    public EnemyAngerVoltage  currentAngerVoltage
    {
        get { return current_anger_voltage;}
    }
    
    public void SettingAngerVoltage(EnemyAngerVoltage _voltage)
    {
        // The speed multiplier is updated before the early returns, so it applies even when the
        // voltage is unchanged.
        this.set_anger_animation_speed(_voltage);

        if (_voltage == this.currentAngerVoltage)
        {
            return;
        }
        // Keep leaves the effects, the material color and the stored voltage unchanged.
        if (_voltage == EnemyAngerVoltage.Keep)
        {
            return;
        }

        if (_voltage == EnemyAngerVoltage.None)
        {
            // The handles stay in the array until anger starts again and replaces it.
            if (this.anger_effect_ids != null)
            {
                for (int i = 0; i < this.anger_effect_ids.Length; ++i)
                {
                    SingletonDeletableMonoBehaviour<EffectManager>.Instance.Remove(this.anger_effect_ids[i]);
                }
            }
            if (null != this.anger_material)
            {
                this.anger_material.SwitchColor(false);
            }
        }
        else if (this.currentAngerVoltage == EnemyAngerVoltage.None)
        {
            //  怒り状態開始
            if (this.anger_effects != null)
            {
                // Holds one handle per effect param, in the same order, so a later move to None
                // removes each one.
                this.anger_effect_ids = new int[anger_effects.Length];
                for (int i = 0; i < this.anger_effects.Length; ++i)
                {
                    this.anger_effect_ids[i] = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(anger_effects[i].effectName, anger_effects[i].targetBone, anger_effects[i].position, false, controller.modelScale);
                    SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(this.anger_effect_ids[i]);
                }
            }

            if (null != this.anger_material)
            {
                this.anger_material.SwitchColor(true);
            }
        }
        this.current_anger_voltage = _voltage;
    }

    public void DestroyEnemyController()
    {
        // This guard makes DestroyOwn run at most once per handler.
        if (this.is_call_controller_destroy)
        {
            return;
        }

        this.controller.DestroyOwn();
        this.is_call_controller_destroy = true;
    }

    public void StopBuffEffectAll()
    {
        this.controller.StopAllBuff();
    }

    #region Editor用
    /// <summary>
    /// エディター用のEnemyActionData(Puppeteerなどを再設定する)
    /// </summary>
    public void EditResetDataAndRunTask(EnemyActionData _data, EnemyActionID _action_id, Vector3 _target_pos, float _rotate_angle)
    {
        // Editor mode stays on for the rest of this handler's life. The request is written
        // directly, skipping validation, and runs on the next Update. Rotate and Away use the
        // angle; other actions use the target position.
        this.is_use_editor = true;
        this.enemy_action_data = _data;
        this.setup_puppeteer(_data, this.controller);
        if (_action_id == EnemyActionID.Rotate || _action_id == EnemyActionID.Away)
        {
            request_state_param = EnemyStateParam.CreateRotateParam(_action_id, _rotate_angle, 0);
        }
        else
        {
            request_state_param = EnemyStateParam.CreateBasicParam(_action_id, _target_pos, 0);
        }
    }
    #endregion

    public Transform GetEnemyBone(string _bone_name)
    {
        return this.controller.FindChildTransform(_bone_name);
    }

    public EnemyTaskData GetActionData(EnemyActionID _action_id)
    {
        // Returns null when no action data was loaded.
        if (this.enemy_action_data == null)
        {
            return null;
        }
        return this.enemy_action_data.GetTaskData(_action_id);
    }

    void setup_puppeteer(EnemyActionData _action_data, EnemyController _controller)
    {
        // With no action data, the puppeteer is not bound and no animations are registered.
        if (_action_data == null)
        {
            return;
        }

        Transform root = _controller.transform;
        // The bone map is built once and shared by every timeline registered below.
        Dictionary<string, Transform> all_bones = generate_bones_dictionary(root);

        this.puppeteer.SetControllers(root.gameObject, this.controller.ownFieldObjectId);

        // Tries every action id from 0 to Num-1 and skips ids that have no task data or no
        // animation name sets.
        for (int i = 0; i < (int)EnemyActionID.Num; ++i)
        {
            EnemyActionID action_id = (EnemyActionID)i;
            EnemyTaskData task_data = _action_data.GetTaskData(action_id);
            if (task_data == null)
            {
                continue;
            }

            EnemyAnimationNameSet[] all_animation_name_set = task_data.GetAllAnimationNameSet();
            if (all_animation_name_set == null)
            {
                continue;
            }

            // The name-set array is indexed with the same j, so it needs at least as many entries
            // as actionDataSets.
            for (int j = 0; j < task_data.actionDataSets.Length; ++j)
            {
                EnemyAnimationNameSet anim_name_set = all_animation_name_set[j];
                int animation_id = anim_name_set.animationID;
                string anim_name = anim_name_set.animationNameResource;
                // Each animation id is paired with its resource name and with the same name
                // prefixed with MV_.
                string mv_anim_name = "MV_" + anim_name_set.animationNameResource;
                AnimationNamesPair pair = new AnimationNamesPair(anim_name, mv_anim_name);

                puppeteer.SetAnimationID(animation_id, pair);

                puppeteer.SetActionTimeline(animation_id, task_data.actionDataSets[j].effectSets, task_data.actionDataSets[j].collisionData, root, all_bones, 0, task_data.actionDataSets[j].enablePushBack, controller.ownFieldObjectId, _controller.modelScale);
            }
        }
    }

    string generate_timeline_key(EnemyActionID _id, int _part_index)
    {
        int action_id = (int)_id;
        // For example, action 12 with part 3 gives "1203". Keys stay distinct only while the part
        // index is in the range 0 to 99.
        return (action_id * 100 + _part_index).ToString();
    }

    Dictionary<string, Transform> generate_bones_dictionary(Transform _root)
    {
        Dictionary<string, Transform> all_bones = new Dictionary<string, Transform>();
        // The list includes the root itself and excludes inactive children by default.
        Transform[] all_transforms = _root.GetComponentsInChildren<Transform>();
        foreach (Transform trans in all_transforms)
        {
            // The first transform found with a name wins, and later ones with the same name are
            // ignored.
            if (all_bones.ContainsKey(trans.name))
            {
                continue;
            }
            all_bones.Add(trans.name, trans);
        }

        return all_bones;
    }

    public void CancelTask()
    {
        // Unlike the finish path in Update, this does not queue an idle request, so the handler
        // stays without a task until the next request.
        if (current_task != null)
        {
            current_task.OnCancelTask();
        }
        this.SetAdjustAnimationSpeed(1.0f);
        this.current_task = null;
    }

    /// <summary>
    /// Calls to this empty method are dropped unless LOG_ONCE_NOIMPL_OVERWRITE is defined.
    /// </summary>
    [System.Diagnostics.Conditional("LOG_ONCE_NOIMPL_OVERWRITE")]
    void log_dont_impl_overwrite_task_once(string _type)
    {
    }


    /// <summary>
    /// Calls to this empty method are dropped unless LOG_DETAIL_RESERVE_ACTION is defined.
    /// </summary>
    [System.Diagnostics.Conditional("LOG_DETAIL_RESERVE_ACTION")]
    void log_detail_reserve_action(EnemyStateParam _param)
    {
    }
}
