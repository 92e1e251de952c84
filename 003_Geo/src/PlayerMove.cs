/*
 * Collects one frame of player movement and rotation and applies it to a Unity CharacterController
 * and the player transform. Gravity, stick requests and other callers add into delta_position.
 * UpdatePosition then moves the controller by the total, applies a pending step push-out only
 * while descending, clears the total and fires a one-shot event. Rotations are staged in
 * registerRotate under a shared dirty flag by RequestRotation, AddRotation or
 * ForceOverWriteRotation, and UpdateRotate writes them to the transform. Contributions must be
 * added before UpdatePosition and UpdateRotate in a frame, or they carry over to the next frame.
 */
using UnityEngine;

/// <summary>
/// プレイヤー移動管理クラス
/// </summary>
public class PlayerMove : IPlayerMove, IPlayerOperationUnit
{
    /// <summary>
    /// プレイヤーのコントローラー
    /// </summary>
	private PlayerController player_controller;

    /// <summary>
    /// キャラクターコントローラー
    /// </summary>
    private UnityEngine.CharacterController character_controller;

    /// <summary>
    /// ジャンプの初速度
    /// </summary>
    private float initial_velocity;

    /// <summary>
    /// 真の位置
    /// </summary>
    private float truly_height;

    /// <summary>
    /// 以前の真の位置
    /// </summary>
    private float truly_height_prev;

    /// <summary>
    /// 滞空時間
    /// </summary>
    private float aerial_time;

    /// <summary>
    /// 設定を要求された角度
    /// </summary>
    private UnityEngine.Quaternion req_player_rot;

    /// <summary>
    /// 追加を要求された座標
    /// </summary>
    private UnityEngine.Vector3 req_player_add_pos;

    /// <summary>
    /// 回転の変更フラグ
    /// </summary>
    private bool b_dirty_rot;

    /// <summary>
    /// 座標の変更フラグ
    /// </summary>
    private bool b_dirty_pos;

    /// <summary>
    /// 段差から落下させる処理のワンショットイベント
    /// </summary>
    private System.Action event_hanging_push;

    

    /// <summary>
    /// init runs from the constructor, so every field starts zeroed or at identity and jumpVelocity
    /// is computed once here.
    /// </summary>
    public PlayerMove(PlayerController _pc, UnityEngine.CharacterController _cc)
    {
        player_controller = _pc;
        character_controller = _cc;
        init();
    }

    //----------------------------------------------
    // IPlayerOperationUnit 継承
    //----------------------------------------------
    /// <summary>
    /// 操作ユニットの種類
    /// </summary>
    public OperationUnitType OperationUnitType
    {
        get { return OperationUnitType.PlayerMove; }
    }

    /// <summary>
    /// 外部オブジェクトへの公開の可否
    /// </summary>
    public bool IsPublic
    {
        get { return true; }
    }

    /// <summary>
    /// 操作権を獲得後、他クラスへの参照etc。初期化処理
    /// </summary>
    public void SetReferences()
    {
    }

    //----------------------------------------------
    // IPlayerMove 継承
    //----------------------------------------------
    /// <summary>
    /// Y方向の速度
    /// </summary>
    public float velocityVirtical { get; private set; }

    /// <summary>
    /// プレイヤーの移動量
    /// </summary>
    public UnityEngine.Vector3 delta_position { get; private set; }

    /// <summary>
    /// 段差
    /// </summary>
    public UnityEngine.Vector3 push_out { get; private set; }

    /// <summary>
    /// 回転情報
    /// </summary>
    public UnityEngine.Quaternion registerRotate { get; private set; }

    /// <summary>
    /// ジャンプによる初速
    /// </summary>
    public float jumpVelocity { get; private set; }

    /// <summary>
    /// 未反映の座標があるかどうか
    /// </summary>
    public bool isAvailableUnreflectedMove { get; private set; }

    //----------------------------------------------
    // リソース
    //----------------------------------------------

    /// <summary>
    /// プレイヤーの移動量初期化
    /// </summary>
    private void init()
    {
        velocityVirtical = 0.0f;
        delta_position = UnityEngine.Vector3.zero;
        push_out = UnityEngine.Vector3.zero;
        truly_height = 0.0f;
        truly_height_prev = 0.0f;
        aerial_time = 0.0f;
        initial_velocity = 0.0f;
        req_player_rot = UnityEngine.Quaternion.identity;
        req_player_add_pos = UnityEngine.Vector3.zero;
        b_dirty_rot = false;
        b_dirty_pos = false;
        isAvailableUnreflectedMove = false;

        //滞空センサー用ジャンプ
        float jump_height = 300.0f;
        // Uses the same gravity constant as gravityMove, so jumpVelocity matches the curve
        // gravityMove follows. It is computed from a jump height of 300 and never recomputed
        // afterwards.
        float gravity = -5883.9897f;
        jumpVelocity = GravityCalculation.CalcInitialVelocity(jump_height, gravity);
    }




    //------------------------------------------------------------------------------
    // パブリックメソッド
    //------------------------------------------------------------------------------
    //
    // detail:プレイヤーの移動・操作など
    //------------------------------------------------------------------------------


    /// <summary>
    /// ジャンプの初速を使用して、Y軸方向の加速度を算出する
    /// </summary>
    /// <param name="_initial_velocity"></param>
    public void InitJumpState(float _initial_velocity)
    {
        // Only stores the initial velocity and restarts the airborne clock and height history, so
        // the next airborne gravityMove call evaluates CalcHeight at time 0. Any displacement
        // already accumulated for this frame is discarded.
        initial_velocity = _initial_velocity;
        aerial_time = 0.0f;
        truly_height = 0f;
        truly_height_prev = 0f;
        delta_position = UnityEngine.Vector3.zero;
    }

    /// <summary>
    /// プレイヤーの座標を更新
    /// </summary>
    public void UpdatePosition()
    {
        // 未反映の移動量をリセット
        isAvailableUnreflectedMove = false;

        // キャラクターコントローラ移動
        character_controller.Move(delta_position);

        // 下降中の段差時の押し戻し
        bool is_hanging_push = (delta_position.y < 0.0f) && (push_out != UnityEngine.Vector3.zero);
        // The push-out is applied as a second Move only when this frame's total moved downward.
        // For example, a grounded frame adds -10 on Y, so a stored push-out is applied on that
        // frame.
        if (is_hanging_push)
        {
            character_controller.Move(push_out);
        }

        // 移動値をリセット
        delta_position = UnityEngine.Vector3.zero;

        // 壁への押し戻しが発生した時はそれを一つ前に移動してください
        if (push_out != UnityEngine.Vector3.zero)
        {
            // push_out is cleared whenever one was stored, whether or not it was applied, and
            // isAvailableUnreflectedMove is raised in that case. The flag stays true until the
            // next UpdatePosition starts.
            push_out = UnityEngine.Vector3.zero;
            isAvailableUnreflectedMove = true;
        }
        // 落下イベントを発行 
        call_event_hanging_push();
    }

    /// <summary>
    /// プレイヤーの座標を追加する
    /// </summary>
    /// <param name="_delta"></param>
    public void AddDeltaPosition(UnityEngine.Vector3 _delta)
    {
        // Sums every contribution made before the next UpdatePosition, so gravity, stick movement
        // and external offsets combine into one Move.
        delta_position += _delta;
    }

    /// <summary>
    /// 段差のセット
    /// </summary>
    /// <param name="_push_out"></param>
    public void SetPushOut(UnityEngine.Vector3 _push_out)
    {
        // Only the first non-zero push-out per frame is kept; later ones are ignored until
        // UpdatePosition clears the slot.
        if (push_out == UnityEngine.Vector3.zero)
        {
            push_out = _push_out;
        }
    }

    /// <summary>
    /// 重力による移動
    /// </summary>
    public void gravityMove()
    {

        // On the ground a fixed -10 is added each frame and the airborne clock is left as it is;
        // only InitJumpState resets it.
        bool is_grounded = (player_controller.LocationState == PlayerLocationState.Grounded);
        if (is_grounded)
        {
            velocityVirtical = -10.0f;
        }
        else
        {
            // 落下での座標更新処理部分
            float gravity = -5883.9897f;

            // Vertical velocity is the height difference between this evaluation and the previous
            // one, so it is a per-frame displacement, added without another deltaTime factor.
            // aerial_time advances after evaluating, so each step uses the time reached at the end
            // of the previous call.
            truly_height_prev = truly_height;
            truly_height = GravityCalculation.CalcHeight(initial_velocity, aerial_time, gravity);
            aerial_time += UnityEngine.Time.deltaTime;
            velocityVirtical = truly_height - truly_height_prev;
        }

        // 移動量に加算
        AddDeltaPosition(new UnityEngine.Vector3(0.0f, velocityVirtical, 0.0f));
    }

    /// <summary>
    /// Y方向の初速をリセットする
    /// </summary>
    public void ResetVirticalVelocity()
    {
        velocityVirtical = 0.0f;
    }

    /// <summary>
    /// リクエストされた移動量を、プレイヤーの座標に反映する
    /// </summary>
    public void UpdateStickMovePos()
    {
        // The request is treated as a speed and scaled by this frame's deltaTime: a request of (0,
        // 0, 500) with a 0.02 s frame adds (0, 0, 10). Clearing the flag means one request moves
        // the player for one frame only.
        if (b_dirty_pos)
        {
            // 移動量を座標に反映
            AddDeltaPosition(req_player_add_pos * UnityEngine.Time.deltaTime);
            b_dirty_pos = false;
        }
    }

    /// <summary>
    /// リクエストされた回転量を、プレイヤーの回転量に反映
    /// </summary>
    public void UpdateStickMoveRot()
    {
        // b_dirty_rot is shared with AddRotation and ForceOverWriteRotation, so this copies
        // req_player_rot whenever any of them raised the flag. The flag itself is cleared later by
        // UpdateRotate.
        if (b_dirty_rot)
        {
            // 回転予定位置を反映
            registerRotate = req_player_rot;
        }
    }

    /// <summary>
    /// 回転値を加算する
    /// </summary>
    /// <param name="_rot"></param>
    public void AddRotation(UnityEngine.Quaternion _rot)
    {
        UnityEngine.Transform target_transform = player_controller.transform;

        // 回転が上書きされていない場合は自身のrotationを入れる。
        if (!b_dirty_rot)
        {
            // With nothing pending, the rotation starts from the transform's current rotation;
            // otherwise it composes onto the pending one. Right-multiplying applies _rot in local
            // space, so two calls of 10 degrees about Y in one frame turn the current rotation by
            // 20 degrees.
            registerRotate = target_transform.rotation * _rot;
        }
        else
        {
            registerRotate = registerRotate * _rot;
        }

        b_dirty_rot = true;
    }

    /// <summary>
    /// 回転予定位置を加算する
    /// </summary>
    public void UpdateRotate()
    {
        // Writes the staged rotation to the player transform once and clears the flag, so a frame
        // with nothing staged leaves the transform alone.
        UnityEngine.Transform target_transform = player_controller.transform;

        // dirtyフラグが立っていたら
        if (b_dirty_rot)
        {
            // 回転
            target_transform.rotation = registerRotate;

            // 処理が終了したらフラグを落として終了
            b_dirty_rot = false;
        }
    }

    /// <summary>
    /// 外部処理から移動を要求する
    /// </summary>
    /// <param name="_pos"></param>
    public void RequestAddPosition(UnityEngine.Vector3 _pos)
    {
        // Replaces any earlier request rather than adding to it, so the last request before
        // UpdateStickMovePos wins.
        req_player_add_pos = _pos;

        b_dirty_pos = true;
    }

    /// <summary>
    /// 外部処理から移動を要求する
    /// </summary>
    /// <param name="_rot"></param>
    public void RequestRotation(UnityEngine.Quaternion _rot)
    {
        req_player_rot = _rot;

        b_dirty_rot = true;
    }

    /// <summary>
    /// 回転を強制的にセットする
    /// </summary>
    /// <param name="_rot"></param>
    public void ForceOverWriteRotation(UnityEngine.Quaternion _rot)
    {
        // Bypasses req_player_rot and stages the rotation directly for UpdateRotate; a later
        // AddRotation in the same frame composes onto it.
        registerRotate = _rot;
        b_dirty_rot = true;
    }

    /// <summary>
    /// スティック移動フラグをリセット
    /// </summary>
    public void ResetStickFlags()
    {
        // Drops pending position and rotation requests without clearing the stored values, so
        // staged rotations and stick moves are not applied.
        b_dirty_rot = false;
        b_dirty_pos = false;
    }
    /// <summary>
    /// 落下判定ワンショットのイベントを設定
    /// </summary>
    public void AddEventHangingPush(System.Action _event)
    {
        // Only one event is held; setting a new one replaces any that has not fired yet.
        event_hanging_push = _event;
    }

    /// <summary>
    /// 落下判定ワンショットのイベントを実行
    /// </summary>
    private void call_event_hanging_push()
    {
        if (event_hanging_push != null)
        {
            // The field is cleared after the call, so the event runs once. If the event registers
            // a new one from inside its own call, that registration is cleared here too.
            event_hanging_push();
            event_hanging_push = null;
        }
    }

    
}
