/** アクション中のタスク群.  */

using System.Linq;
using Geo.Common.Enemy;
using Geo.Common.GameParameter;
using UnityEngine;

/// <summary>
/// Runs a multi-part enemy action as a sequence of parts. Create builds one part detail per
/// authored action data set. Init then plans destinations and facings for every part and starts the
/// first. Run moves the enemy each frame, and an animation end or a Loop_End request advances to
/// the next part until none remain.
/// </summary>
public class StateTaskAction : IEnemyStateTask {

    private readonly EnemyStateHandler handler;
    private readonly EnemyStateParam param;
    private readonly EnemyTaskActionPartDetail[] part_data_list;

    //Logic
    private float mv_rotation;

    // Position
    private int current_part_index;
    /// <summary>
    /// Null both before Init and after the last part ends, which is what IsFinish reports; the
    /// index before it starts at -1 so the first set_next_part moves it to 0.
    /// </summary>
    private EnemyTaskActionPartDetail current_part;

    //time
    private float part_length;
    /// <summary>
    /// Seconds since the current part started; reset in start_part and advanced only by
    /// UpdateProgressTime.
    /// </summary>
    private float part_time;

    private StateTaskAction(EnemyStateHandler _handler, EnemyStateParam _param, EnemyTaskData _task_data, EnemyTaskActionPartDetail[] _part_data_list) {
        handler = _handler;
        param = _param;
        part_data_list = _part_data_list;

        current_part_index = -1;
    }
    /// <summary>
    /// Returns null instead of a task when the handler or param is missing, the action has no data,
    /// or it yields no parts, so callers must check the result.
    /// </summary>
    public static StateTaskAction Create(EnemyStateHandler _handler, EnemyStateParam _param) {
        // パラメータ欠損. 処理しようがないのでちゃんとやめる
        if(_handler == null || _param == null) {
            return null;
        }

        var task_data = _handler.GetActionData(_param.ActionId);
        if(task_data == null) {
            return null;
        }

        var part_data_list = create_part_detail(_handler, task_data, _param, _handler.GetEnemyPosition());
        if(part_data_list == null || part_data_list.Length == 0) {
            return null;
        }

        var state_task_action = new StateTaskAction(_handler, _param, task_data, part_data_list);
        return state_task_action;
    }
    /// <summary>
    /// Builds the parts in two passes: the first stores each clip length, the second sets move and
    /// turn values. A dash loop part subtracts the lengths of all other parts, including later
    /// ones, so every length must exist before the second pass.
    /// </summary>
    private static EnemyTaskActionPartDetail[] create_part_detail(EnemyStateHandler _handler, EnemyTaskData _task_data, EnemyStateParam _param, Vector3 _current_position) {
        if(_task_data == null || _task_data.actionDataSets == null || _task_data.actionDataSets.Length == 0) {
            return null;
        }

        var actionDataSets = _task_data.actionDataSets;
        var part_data_list = new EnemyTaskActionPartDetail[actionDataSets.Length];
        for(int i = 0; i < part_data_list.Length; ++i) {
            var action_data = actionDataSets[i];

            var part_type = action_data.partType;

            var part_animation_length = _handler.AnimationLength(action_data.animationNameSet.animationID);
            var part_data = new EnemyTaskActionPartDetail(part_type, part_animation_length);
            part_data_list[i] = part_data;
        }
        for(int i = 0; i < part_data_list.Length; ++i) {
            var action_data = actionDataSets[i];

            float animation_length;
            Vector3 orignal_move_value;
            float move_forward;
            float turn_degree_y;

            switch(action_data.partType) {
                // For loop parts bufferValue is a forward speed, times 100, in units per second of
                // part_time; for start, end and one-time parts the same field is a yaw turn in
                // degrees.
                case EnemyActionPartType.enemyActionLoop:
                    float loop_time = calc_loop_time_from_param(_param);
                    // -1 is the infinite sentinel from calc_loop_time_from_param; the part then
                    // lasts float.MaxValue seconds with no planned move, so in practice only a
                    // Loop_End request or an animation end finishes it.
                    if(loop_time == -1.0f) {
                        // 無限ループ
                        animation_length = float.MaxValue;
                        orignal_move_value = Vector3.zero;
                    } else if(loop_time == float.MaxValue) {
                        // 持続時間が決まっていないので、 1ループ分だけループさせる
                        animation_length = part_data_list[i].AnimationLength;
                        orignal_move_value = Vector3.zero;

                        orignal_move_value.z += action_data.bufferValue * 100f * part_data_list[i].AnimationLength;
                    } else {
                        animation_length = loop_time;
                        // Dash example: a 3 s loop time with a 0.5 s start and a 0.5 s end leaves
                        // a 2 s loop, and with bufferValue 0.05 the planned move is 0.05 * 100 * 2
                        // = 10 units forward.
                        if(_param.isDashAction) {
                            // 最後は被っているので、1ループ分は減らす
                            for(int j = 0; j < part_data_list.Length; ++j) {
                                if(part_data_list[j].PartType != EnemyActionPartType.enemyActionLoop) {
                                    animation_length -= part_data_list[j].AnimationLength;
                                }
                            }
                        }

                        orignal_move_value = Vector3.zero;
                        orignal_move_value.z += action_data.bufferValue * 100f * animation_length;
                    }

                    move_forward = action_data.bufferValue * 100f;
                    turn_degree_y = 0f;
                    break;
                case EnemyActionPartType.enemyActionStart:
                case EnemyActionPartType.enemyActionEnd:
                case EnemyActionPartType.enemyActionOnetime:
                    // Non-loop parts take their planned move from the action data and add no extra
                    // forward distance.
                    animation_length = part_data_list[i].AnimationLength;
                    orignal_move_value = action_data.AnimationMoveIgnoreDown;

                    move_forward = 0f;
                    turn_degree_y = action_data.bufferValue;
                    break;
                default:
                    animation_length = part_data_list[i].AnimationLength;
                    orignal_move_value = action_data.AnimationMoveIgnoreDown;

                    move_forward = 0f;
                    turn_degree_y = 0f;
                    break;
            }
            part_data_list[i].Init(animation_length, orignal_move_value, move_forward, turn_degree_y);
        }

        return part_data_list;
    }

    /// <summary>
    /// Returns -1 for a missing param or an infinite loop, and the configured LoopTime when it is
    /// enabled. Otherwise it returns float.MaxValue, which the loop case reads as one cycle of the
    /// clip.
    /// </summary>
    private static float calc_loop_time_from_param(EnemyStateParam _param) {
        if(_param == null) { return -1f; }

        if(_param.IsLoopInfinite) {
            return -1f;
        } else if(_param.IsEnableLoopTime) {
            return _param.LoopTime;
        }

        // パラメータがLoopをサポートしていない場合は 完結するまでループさせる
        return float.MaxValue;
    }

    public EnemyActionID ActionId {
        get { return param == null ? EnemyActionID.INVALID : param.ActionId; }
    }
    public short ActionUniqueId {
        get { return param != null ? param.ActionUniqueId : (short)0; }
    }
    public Geo.Common.FieldObjectId TargetObjectId {
        get { return param != null ? param.TargetObjectId : Geo.Common.FieldObjectId.InvalidFieldObjectId; }
    }
    public Vector3 TargetPosition {
        // Without a param, falls back to the enemy's current position.
        get { return param != null ? param.TargetPosition : handler.GetEnemyPosition(); }
    }

    public bool IsFinish {
        // Also true before Init, since current_part is set only by set_next_part.
        get { return current_part == null; }
    }

    public bool IsCollideWall {
        get {
            // Wall collision is off during a loop part and during the last part, and on otherwise,
            // including after the task has finished.
            if(current_part != null && (current_part.IsLoop || current_part_index == part_data_list.Length - 1)) {
                return false;
            }
            return true;
        }
    }
    public bool IsStayGrounded {
        get {
            // Only an end part lets the enemy leave the ground; every other case, including a
            // finished task, keeps it grounded.
            if(current_part != null) {
                switch(current_part.PartType) {
                    case EnemyActionPartType.enemyActionEnd:
                        return false;
                    default:
                        break;
                }
            }
            return true;
        }
    }

    /** 外部初期化.  */
    public void Init() {
        {
            // Init must be called once after Create: it plans every part and then starts the
            // first, without which Run does nothing.
            Vector3 current_position;
            float current_rotation;
            // Three cases: a known position and destination give each part a destination and a
            // facing; a position alone gives facings from the current rotation; with neither,
            // facings count from 0 degrees.
            if(param.TryGetCurrentPosition(out current_position, out current_rotation)) {

                // 行先を知る
                Vector3 destination;
                if(param.TryGetDestination(out destination)) {
                    var enemy_position = handler.GetEnemyPosition();

                    // 誤差が出るので、まずは現在地をドンピシャで揃える
                    current_position = handler.RaycastPosition(current_position, true);
                    // Takes the height from a raycast at the reported position but x and z from
                    // the enemy itself, so planned moves start exactly where the enemy stands.
                    current_position = new Vector3(enemy_position.x, current_position.y, enemy_position.z);

                    // モーションの移動量を集計する
                    Vector3 animation_sum_mv = Vector3.zero;
                    for(int i = 0; i < part_data_list.Length; ++i) {
                        var part_data = part_data_list[i];
                        animation_sum_mv += part_data.OrignalMoveValue;
                    }
                    animation_sum_mv.y = 0f;

                    // 移動量を取得する
                    Vector3 sum_mv;
                    sum_mv = destination - current_position;
                    sum_mv.y = 0f;

                    // モーションの移動量と、目的地までの移動量から、倍率を求める
                    float length_mag = 1f;
                    Quaternion animation_to_mv_rotation = Quaternion.identity;
                    float animation_sum_mv_sqr_maginitude = animation_sum_mv.sqrMagnitude;
                    // Example: an authored move of (0,0,20) toward a target 30 away gives
                    // sqrMagnitude 400 > 100, so length_mag is 1.5 and the authored path is turned
                    // onto the target; a target 50 away gives 2.5, capped at 2. Moves of 10 units
                    // or less keep scale 1 and use the enemy's facing, and a zero move keeps
                    // identity.
                    if(0f < animation_sum_mv_sqr_maginitude) {
                        if(100f < animation_sum_mv_sqr_maginitude) {
                            length_mag = sum_mv.magnitude / animation_sum_mv.magnitude;
                            length_mag = Mathf.Min(length_mag, 2f);

                            // 角度も実用的では無い程ズレているならば、移動方向から向きを求める
                            animation_to_mv_rotation = Quaternion.FromToRotation(animation_sum_mv, sum_mv);
                        } else {
                            // 角度が実用的ならば、現在向いている方から求める
                            animation_to_mv_rotation = Quaternion.Euler(0f, handler.EnemyRotation, 0f);
                        }
                    }

                    {
                        Vector3 current_mv = Vector3.zero;
                        float rotation = current_rotation;
                        // Each part's destination is the running sum of authored moves up to and
                        // including it, rotated and scaled from the start point; its rotation is
                        // the start facing plus the turns of the parts before it.
                        for(int i = 0; i < part_data_list.Length; ++i) {
                            var part_data = part_data_list[i];

                            current_mv += part_data.OrignalMoveValue;

                            var destination_position = current_position + Vector3.Scale((animation_to_mv_rotation * current_mv), new Vector3(length_mag, 1f, length_mag));
                            part_data.InitTask(destination_position, rotation);

                            rotation += part_data.TurnDegreeY;
                        }
                    }
                } else {
                    float rotation = current_rotation;
                    for(int i = 0; i < part_data_list.Length; ++i) {
                        var part_data = part_data_list[i];

                        part_data.InitRotation(rotation);

                        rotation += part_data.TurnDegreeY;
                    }
                }
            } else {
                //回転量は求める

                float rotation = 0f;
                for(int i = 0; i < part_data_list.Length; ++i) {
                    var part_data = part_data_list[i];

                    part_data.InitRotation(rotation);

                    rotation += part_data.TurnDegreeY;
                }
            }
        }

        set_next_part();
    }
    public void UpdateProgressTime() {
        // Must be called every frame, because loop parts end and move by part_time; without it
        // they stand still and never time out.
        part_time += Time.deltaTime;
    }

    public void CommonRunPrev() {
    }
    public void Run() {
        if(current_part != null) {
            update_part();
        }
    }
    public void CommonRunAfter() {
    }

    public void OnFinishTask() {
    }
    public void OnCancelTask() {
    }


    public void OnAnimationEnd() {
        finish_part();
    }


    public bool SetActRequestParam(EnemyActRequestParam _actReqCmdParam) {
        set_act_request_param(_actReqCmdParam);

        return true;
    }


    // 次のアクションへ切り替わった時
    private bool set_next_part() {
        // 次の攻撃データを走査する
        ++current_part_index;
        // Past the last part, that part's turn is handed to the handler for the next animation and
        // current_part becomes null; the return value tells finish_part whether a part is still
        // running.
        if(current_part_index < part_data_list.Length) {
            current_part = part_data_list[current_part_index];
            start_part();
        } else {
            handler.RegisterRotateYForNextAnimation(current_part.TurnDegreeY);
            current_part = null;
        }

        return current_part != null;
    }
    private void start_part() {
        if(current_part == null) { return; }

        var current_position = handler.GetEnemyPosition();
        float length_mag = 1f;
        Quaternion move_rotation = Quaternion.identity;
        // With IsFitPosition the scale and yaw are recomputed from where the enemy actually is, so
        // drift from earlier parts is steered toward this part's planned destination; scale is
        // capped at 2, and parts with no horizontal move keep scale 1 and no rotation.
        if(param.IsFitPosition) {
            Vector3 mv = current_part.Destination - current_position;
            mv.y = 0f;

            Vector3 original_mv = current_part.OrignalMoveValue;
            original_mv.y = 0f;
            if(0f < original_mv.sqrMagnitude) {
                length_mag = mv.magnitude / original_mv.magnitude;
                length_mag = Mathf.Min(length_mag, 2f);

                // 角度も実用的では無い程ズレているならば、移動方向から向きを求める
                move_rotation = Quaternion.FromToRotation(original_mv, mv);
                // Keeps only the yaw, so the movement stays horizontal.
                move_rotation = Quaternion.Euler(0f, move_rotation.eulerAngles.y, 0f);
            }
        } else {
            // Without fitting, the part moves along its planned facing at scale 1.
            move_rotation = Quaternion.Euler(0f, current_part.Rotation, 0f);
        }

        current_part.InitPart(current_position, length_mag, move_rotation);

        bool isLoop = current_part.PartType == EnemyActionPartType.enemyActionLoop;
        if(!handler.PlayAnimation(param.ActionId, current_part_index, isLoop)) {
        }

        //ローカル回転を設定する
        handler.SetRotateY_Degree(current_part.Rotation);


        part_length = current_part.AnimationLength;
        part_time = 0.0f;
    }

    // アクションが進行中の時
    private void update_part() {
        // Loop parts are driven by elapsed time; other parts follow the clip's root motion from
        // the handler.
        if(current_part.PartType == EnemyActionPartType.enemyActionLoop) {
            if(part_length <= part_time) {
                //ループ終了
                finish_part();
            } else {
                if(param.IsFitPosition) {
                    // 目的地へ揃える
                    var position = Vector3.Lerp(current_part.CurrentPosition, current_part.Destination, part_time / part_length);
                    handler.SetRaycastPosition(position, IsCollideWall, IsStayGrounded);
                } else {
                    // Position is recomputed from the part's start point each frame rather than
                    // added to, so steps do not pile up; MoveForward 5 after 0.4 s gives 2 units
                    // forward before rotation and scaling.
                    Vector3 add_mv = Vector3.zero;

                    // ブレないように、Lerpで移動する
                    add_mv.z += current_part.MoveForward * part_time;
                    add_mv = current_part.MoveRotation * add_mv;
                    add_mv = Vector3.Scale(add_mv, current_part.MoveMag);
                    var position = current_part.CurrentPosition + add_mv;

                    handler.SetRaycastPosition(position, IsCollideWall, IsStayGrounded);
                }
            }
        } else {
            // Non-loop parts have MoveForward 0, so only the root motion is rotated, scaled and
            // added to the start point.
            Vector3 add_mv = handler.GetMovePositionIgnoreDown();

            // ブレないように、Lerpで移動する
            add_mv.z += current_part.MoveForward * part_time;
            add_mv = current_part.MoveRotation * add_mv;
            add_mv = Vector3.Scale(add_mv, current_part.MoveMag);
            var position = current_part.CurrentPosition + add_mv;

            handler.SetRaycastPosition(position, IsCollideWall, IsStayGrounded);
        }
    }

    // アクションが完了した時
    private void finish_part() {
        if(!set_next_part()) {
            finish_task();
        }
    }
    // タスク自体が完了した時
    private void finish_task() {
    }

    /// <summary>
    /// A null request is ignored. Only Loop_End is handled, and it ends the current part only when
    /// that part is a loop part, after which the next part starts.
    /// </summary>
    private void set_act_request_param(EnemyActRequestParam _actReqCmdParam) {
        if(_actReqCmdParam == null) {
            return;
        }

        var cmd = _actReqCmdParam.ActionReqCmd();

        switch(cmd) {
            case EnemyActRequestCmd.Loop_End:
                if(current_part != null && current_part.PartType == EnemyActionPartType.enemyActionLoop) {
                    //ループ終了
                    finish_part();
                }
                break;
            default:
                break;
        }
    }
}
