/*
 * Drives a touch-controlled player camera. InitField3D registers tap, move and pinch callbacks
 * that only record input into fields. UpdateCamera then uses that input each frame in a fixed
 * order: pinch distance, rotation, state checks, helper updates, positioning, shake,
 * player-rotation sync, collision, lock-on and the double-tap timeout. The camera state (Normal,
 * Aim, Zoom1, Zoom2), changed by AimEvent, ZoomEvent and CancelAim, chooses the pitch limits, the
 * rotation speed factor and the horizontal distance. The helper objects built in Awake share the
 * yaw and pitch held here, and movie mode suppresses user rotation. Registered screen rectangles
 * stop touches that start inside them from moving the camera.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo;
using SkillForConfig.Param;
using Geo.Common;
using Geo.Client;
using Geo.Common.GameParameter;

/**
 * プレイヤーカメラ
 */
public partial class PlayerCamera : MonoBehaviour, ICameraShake, ICameraSuppression
{
    /** カメラの注視点の位置はprefabで設定されたキャラクターから160離れた地点にする */
    public const float PLAYER_CAMTARGET_HEIGHT_OFS = 160f;
    /** 射撃位置はprefabで設定されたキャラクターから140離れた地点にする */
    const float PLAYER_CAMTARGET_CHEST_OFS = 140f;

    /** エイム時の左右オフセット */
    const float AIM_TARGET_OFFSET = 30f;

    /** カメラを遠ざける距離移動基準値 */
    float CAMERA_DISTANCE_MOVE_MIN = 300f;

    /** カメラを遠ざける標準値 */
    private float CAMERA_DISTANCE_DEFAULT  { get { return CAMERA_DISTANCE_MOVE_MAX * 0.8f; } }//デフォルト
    /** カメラを遠ざける距離移動最大値 */
    private float CAMERA_DISTANCE_MOVE_MAX { get { return SysManager.isMotionViewer ? 3500f : 1028.5714f; } }//最大値

    /** カメラズーム速度 */
    float CAMERA_DIST_SPEED { get { return 0.625f; } }

    /** 距離による注視点のオフセット */
    public const float FORWARD_OFFSET = 50f;

    /** 画角の基準値に対する画面の比率 */
    const float FIELD_OF_VIEW_RATIO = 0.85714287f;

    /** エイムモード時の後方距離の既定値 */
    const float AIM_MODE_DISTANCE_DEFAULT = 428.57144f;
    /** エイムモード時の後方距離の拡大最小値 */
    const float AIM_MODE_DISTANCE_MIN = 257.14285f;
    /** エイムモード時の後方距離の拡大最大値*/
    const float AIM_MODE_DISTANCE_MAX = 514.2857f;
    /** 通常カメラのカメラが上に回転できる最大の角度 */
    const float CAM_X_RAD_NORMAL_MAX = 60f / 180 * Mathf.PI;
    /** 通常カメラのカメラが下に回転できる最大の角度 */
    const float CAM_X_RAD_NORMAL_MIN = -40f / 180 * Mathf.PI;
    /** エイムカメラのカメラが上に回転できる最大の角度 */
    const float CAM_X_RAD_AIM_MAX = 30f / 180 * Mathf.PI;
    /** エイムカメラのカメラが下に回転できる最大の角度 */
    const float CAM_X_RAD_AIM_MIN = -20f / 180 * Mathf.PI;
    /** ズームカメラ時のカメラが上に回転できる最大の角度 */
    const float CAM_X_RAD_ZOOM_MAX = 15f / 180 * Mathf.PI;
    /** ズームカメラ時のカメラが下に回転できる最大の角度 */
    const float CAM_X_RAD_ZOOM_MIN = -20f / 180 * Mathf.PI;
    /** カメラのｘ軸回転角度の初期値 */
    public const float DEFAULT_CAM_X_RAD = 5f / 180 * Mathf.PI;

    /** ロックオン時左右回転に対応する値 */
    const float MAX_FLICK_HOLD_VALUE = 20f;
    /** ロックオン時左右回転感度調整値 */
    const float FLICK_HOLD_SENSITIVITY = 0.1f;


    /** カメラ挙動への影響を及ぼし易い、近接エリアの指タッチ関連パラメータ */
    const float DOUBLE_TAP_TIME = 0.5f; //ダブルタップとして有効な時間
    /// <summary>
    /// Compared with a squared length, so a second tap counts only within 150 units of the first,
    /// measured after both points go through UIManager.ConvertFullHdPosition.
    /// </summary>
    const float DOUBLE_TAP_DISTANCE_SQR = 150f * 150f; //ダブルタップとして有効な距離

    /** カメラを遠ざける区切り(2ピンチ時)*/
    const float PINCH_SUB_THRESHOLD = 0.5f; //距離が変わる閾値

    /** カメラを動かすスペース幅 */
    const float CAMERA_MOVE_DISTANCE = 50f;

    /** レイキャストの飛ばす距離 */
    const float RAYCAST_DISTANCE = 1000f;

    /** 揺れが最大のまま届く、効果範囲に対する割合 */
    public const float MAX_SHAKE_LENGTH_RATE = 0.7f;

    /// <summary>
    /// Set only through AttachPlayer; UpdateCamera does nothing while it is null.
    /// </summary>
    private GameObject target_player;
    private Camera main_camera;
    /// <summary>
    /// Transform of target_player; the origin for collision, the aim target position and aim
    /// sounds.
    /// </summary>
    private Transform target_trs;
    /// <summary>
    /// Assigned only in InitField3D; until then UpdateCamera returns early and every touch is
    /// rejected.
    /// </summary>
    private PlayerController player_ctrl;
    /// <summary>
    /// When non-null, receives the lock-on target ids every frame in update_lockon.
    /// </summary>
    private IPlayerTargetController player_target;

    /// <summary>
    /// The helpers below are all created in Awake, and most members call them without null checks,
    /// so they rely on Awake having run.
    /// </summary>
    private FieldOfView field_of_view;
    private RotationCamera rotation_camera;
    private ResetCamera reset_camera;
    private LockonCamera lockon;
    private AutoCamera auto_camera;
    private ShakeCamera shake_camera;
    private MovieController movie_controller;

    /// <summary>
    /// Pinch offset added to CAMERA_DISTANCE_DEFAULT in Normal state, clamped by add_camera_dist so
    /// the sum stays between CAMERA_DISTANCE_MOVE_MIN and CAMERA_DISTANCE_MOVE_MAX.
    /// </summary>
    private float camera_distance_move;
    /// <summary>
    /// Pinch offset added to AIM_MODE_DISTANCE_DEFAULT in Aim state, clamped so the sum stays
    /// within the aim min and max.
    /// </summary>
    private float aim_mode_distance;
    /// <summary>
    /// Yaw in radians, never wrapped. It is written by touch rotation, lock-on (by ref), the reset
    /// camera, movie restore, AddRotation and UpdateRotNotInterpolate.
    /// </summary>
    private float rot_y_rad_subtarget;
    /// <summary>
    /// Pitch in radians. It is clamped to the state limits by update_move_touch and
    /// set_camera_state, but not by AddRotation or UpdateRotNotInterpolate.
    /// </summary>
    private float rot_x_rad_subtarget = DEFAULT_CAM_X_RAD;

    /// <summary>
    /// When true, update_move_touch treats the drag accumulated since tap down as a continuous
    /// rotation speed instead of applying per-frame deltas.
    /// </summary>
    public bool isEnableFlickHoldCamera;
    /// <summary>
    /// Drag accumulated since tap down. It is zeroed on tap down and tap up, and its x is zeroed
    /// when a swipe releases lock-on.
    /// </summary>
    private Vector2 tapmove_pos;
    /// <summary>
    /// Per-axis user multipliers from SetRotSpeed, between 0.5 and 1.5.
    /// </summary>
    private Vector2 rotate_speed_ratio = Vector2.one;
    /// <summary>
    /// Multiplier from set_camera_state: 1 in Normal and Aim, 0.5 in Zoom1, 0.1 in Zoom2.
    /// </summary>
    private float rotate_speed_ratio_camera_state;
    /// <summary>
    /// Latest drag delta after conversion; only meaningful while isDirtyMoveDelta is true.
    /// </summary>
    private Vector2 move_delta_pos = Vector2.zero;

    /// <summary>
    /// Finger of the first tap of a pending double tap; -1 after reset_double_tap_parameter.
    /// </summary>
    private int tapdown_finger_id;
    private Vector2 double_tap_pos;
    private float tapdown_time;
    /// <summary>
    /// Number of qualifying tap releases so far; reaching 2 resets the camera rotation.
    /// </summary>
    private int double_tap_count;

    /// <summary>
    /// Horizontal gap between the two pinch fingers reported this frame; pinch_x_last keeps the
    /// previous gap and pinch_x_sub their difference.
    /// </summary>
    private float pinch_x_length;
    private float pinch_x_last;
    private bool b_pinch_1st;
    /// <summary>
    /// Set by event_pinch and cleared by update_pinch_event, so at most one pinch sample is taken
    /// per frame.
    /// </summary>
    private bool b_pinch_event;
    private float pinch_x_sub;

    /// <summary>
    /// Mask saved by SetCameraRendererEnable(false) so rendering can be restored later.
    /// </summary>
    private int culling_mask;

    /** 回転方向 */
    public enum CameraDirection
    {
        Vertical,
        Horizontal,
    }

    /** 回転速度 */
    public enum RotateSpeed
    {
        /// <summary>
        /// SetRotSpeed maps these, in order, to multipliers 0.5, 0.75, 1, 1.25 and 1.5.
        /// </summary>
        Slow,
        Slowish,
        Normal,
        Fastish,
        Fast,
    }


    /** プレイヤーオブジェクトを所持しているかどうか取得する */

    public GameObject TargetPlayer
    {
        get { return target_player; }
    }

    //! プレイヤーのコントローラー
    public PlayerController playerCtrl 
    {
        get { return player_ctrl; }
    }

    public float ratioFOV
    {
        get { return field_of_view.ratioFOV; }
    }
    /// <summary>
    /// Reports false before Awake has created the reset camera.
    /// </summary>
    public bool isUpdateReset { get { return (reset_camera==null) ? false : reset_camera.isUpdateReset; } }
    public bool isLockon {
        get { return lockon==null ? false : lockon.isLockon; }
    }

    /// <summary>
    /// After SetRotSign runs in Awake, each component is either 1 or -1.
    /// </summary>
    public Vector2 rotSign { get; private set; }
    public CameraState cameraState { get; private set; }
    /// <summary>
    /// All three non-Normal states count as aim mode; this skips the vertical dead zone and selects
    /// the narrower pitch limits.
    /// </summary>
    public bool IsAimMode
    {
        get
        {
            switch (cameraState)
            {
                case CameraState.Aim: //fallthrough
                case CameraState.Zoom1: //fallthrough
                case CameraState.Zoom2:
                    return true;
                case CameraState.Normal:
                    return false;
                default:
                    return false;
            }
        }
    }
    /// <summary>
    /// Normal state with no pinch or height offset gives 822.857 + 50 = 872.857. Aim gives 428.571
    /// plus the aim offset, and zoom states give 1. The result is then scaled by ratioFOV. Lock-on
    /// and collision both read this value.
    /// </summary>
    public float cameraHorizontalDist
    {
        get 
        {
            float dist = CAMERA_DISTANCE_DEFAULT + PlayerCamera.FORWARD_OFFSET + camera_distance_move + camera_height_distance;
            switch (cameraState)
            {
                case CameraState.Normal:
                    break;
                case CameraState.Aim:
                    dist = AIM_MODE_DISTANCE_DEFAULT + aim_mode_distance;
                    break;
                case CameraState.Zoom1: //fallthrough
                case CameraState.Zoom2:
                    dist = 1f;
                    break;
                default:
                    break;
            }
            return dist * field_of_view.ratioFOV; 
        }
    }

    /** カメラの高低差距離 */
    private float camera_height_distance
    {
        // Zero until rotation_camera exists.
        get { return rotation_camera == null ? 0f : rotation_camera.cameraHeightDistance; }
    }

    /** 注視点のy軸回転 */
    public float rotYRadSubTarget
    {
        get { return rot_y_rad_subtarget; }
    }
    public bool IsFreezeRotY { get; set; }

    /** 状態ごとのx軸回転の上限 */
    private float CAM_X_RAD_MAX
    {
        // Upper pitch limits are 60° in Normal, 30° in Aim and 15° in either zoom. An unknown
        // state gives 0, which would pin the pitch to 0 together with the matching minimum.
        get
        {
            float rad = 0f;
            switch (cameraState)
            {
                case CameraState.Normal:
                    rad = CAM_X_RAD_NORMAL_MAX;
                    break;
                case CameraState.Aim:
                    rad = CAM_X_RAD_AIM_MAX;
                    break;
                case CameraState.Zoom1: //fallthrough
                case CameraState.Zoom2:
                    rad = CAM_X_RAD_ZOOM_MAX;
                    break;
                default:
                    break;
            }
            return rad;
        }
    }

    /** 状態ごとのx軸回転の下限 */
    private float CAM_X_RAD_MIN
    {
        get
        {
            // Lower pitch limits are -40° in Normal and -20° in Aim or zoom.
            float rad = 0f;
            switch (cameraState)
            {
                case CameraState.Normal:
                    rad = CAM_X_RAD_NORMAL_MIN;
                    break;
                case CameraState.Aim:
                    rad = CAM_X_RAD_AIM_MIN;
                    break;
                case CameraState.Zoom1: //fallthrough
                case CameraState.Zoom2:
                    rad = CAM_X_RAD_ZOOM_MIN;
                    break;
                default:
                    break;
            }
            return rad;
        }
    }

    /** 注視点のx軸回転 */
    public float rotXRadSubTarget
    {
        get { return rot_x_rad_subtarget; }
    }
    public bool IsFreezeRotX { get; set; }

    /** 横回転速度 */
    private float CAM_ROTATE_SPEED_HORZ
    {
        // Radians of yaw per converted drag unit. For example, a 100-unit drag at Normal speed in
        // Normal state turns 0.325 rad, about 18.6°.
        get { return 0.0032499998f * rotate_speed_ratio.x * rotate_speed_ratio_camera_state; }
    }

    /** 縦回転速度 */
    private float CAM_MOVE_SPEED_VERT
    {
        // Radians of pitch per converted drag unit. A 100-unit drag at Normal speed in Normal
        // state tilts 0.1 rad, about 5.7°.
        get { return 0.001f * rotate_speed_ratio.y * rotate_speed_ratio_camera_state; }
    }

    /** 縦回転を始めるまでの移動量 */
    private float CAM_MOVE_Y_THRESHOLD
    {
        // Outside aim mode, vertical drag since tap down must reach this size before pitch starts
        // changing.
        get { return 75f; }
    }

    /// <summary>
    /// Set by move and event_move when a fresh delta is stored, and cleared at the end of each
    /// UpdateCamera.
    /// </summary>
    public bool isDirtyMoveDelta { get; private set; }
    public bool IS_INVERT_Y_AXIS { get; set; }
    public bool IS_INVERT_X_AXIS { get; set; }

    /// <summary>
    /// Returns the world origin when no camera is attached.
    /// </summary>
    public Vector3 Position
    {
        get
        {
            if (null == main_camera)
            {
                return Vector3.zero;
            }
            return main_camera.transform.position;
        }
    }

    public Rect ScreenRect
    {
        get { return null == main_camera ? default(Rect) : main_camera.rect; }
    }

    /**
     * プレイヤーオブジェクトを所持しているかどうか設定する
     */
    public void AttachPlayer(GameObject _go)
    {
        // Null or the already attached object is ignored, so the per-frame retry in UpdateCamera
        // costs nothing once a player is set.
        if (_go == null || target_player == _go)
        {
            return;
        }
        target_player = _go;
        target_trs = _go.transform;

        // Retargets both the rotation and lock-on helpers so they follow the new object.
        rotation_camera.AttachTarget(target_trs);

        lockon.AttachPlayer(target_trs);
    }
    /**
     * カメラをコンポーネントとして所持しているかどうか設定する
     */ 
    public void AttachCamera(Camera _cam)
    {
        if (_cam == null || main_camera == _cam)
        {
            return;
        }
        main_camera = _cam;
    }

    /**
     * ムービーシーンのアニメーションを設定する
     */
    public void SetMovieAnimation( Vector3 _camera_position_first, Vector3 _camera_position_last, Vector3 _target_position_first, Vector3 _target_position_last,
                                   float _wait_time_before, float _animation_time, float _wait_time_after )
    {
        // Both movie setters only forward to the movie controller; PlayMovieMode switches the
        // camera into movie mode.
        movie_controller.SetMovieAnimation( _camera_position_first, _camera_position_last, _target_position_first, _target_position_last, _wait_time_before, _animation_time, _wait_time_after );
    }

    public void SetMovieAnimationWithTargetTransform(Vector3 _camera_position_first, Vector3 _camera_position_last, Transform _sequacious_target_transform, float _animation_time)
    {
        movie_controller.SetMovieAnimationWithTargetTransform( _camera_position_first, _camera_position_last, _sequacious_target_transform, _animation_time );
    }

    /**
     * ムービーシーンが完了しているか調べる
     */
    public bool IsFinishedMovie()
    {
        return movie_controller.IsFinishedMovie();
    }

    /**
     * ムービーモードに切り替える
     */
    public void PlayMovieMode()
    {
        // Returns early if movie mode is already active, so the controller is not started twice.
        if (movie_controller.IsMovieMode)
        {
            return;
        }
        
        // The Normal field of view is applied without interpolation, and lock-on and the aim
        // cursor are hidden. cameraState itself is left as it was, so StopMovieMode can restore
        // it.
        movie_controller.PlayMovieMode( this );

        /* ムービーモードの視点に切り替わる */
        field_of_view.ChangeFieldOfView(CameraState.Normal, false);
        lockon.SetVisibleLockOn(false);
        SingletonMonoBehaviour<UIBtlAimCursor>.Instance.ChangeActive(CameraState.Normal);
    }
    /**
     * 解除する
     */
    public void StopMovieMode()
    {
        if (!movie_controller.IsMovieMode )
        {
            return;
        }

        /* 注視点の向きは非ムービーモード時の位置を保存しているので、それを適応する */
        rot_x_rad_subtarget = movie_controller.save_subtarget_rotation_radian_x;
        rot_y_rad_subtarget = movie_controller.save_subtarget_rotation_radian_y;

        /* 注視点の対象を変更 */
        AttachPlayer(movie_controller.save_target_object);
        // The saved pitch, yaw and target are read from the movie controller before its
        // StopMovieMode is called.
        movie_controller.StopMovieMode();

        // Restores the field of view and aim cursor of the state kept through the movie, without
        // interpolation.
        field_of_view.ChangeFieldOfView(cameraState, false);
        SingletonMonoBehaviour<UIBtlAimCursor>.Instance.ChangeActive(cameraState);
        lockon.SetVisibleLockOn(true);
    }
    /**
     * カメラをプレイヤーの前方向にリセットする
     */
    public void ResetCameraRotation(bool _is_interpolation)
    {
        reset_camera.ResetRot(_is_interpolation);
    }
    public void SetVisibleLockOn(bool _is_visible)
    {
        lockon.SetVisibleLockOn(_is_visible);
    }

    public void SetAutoCamera(bool _is_enable)
    {
        auto_camera.SetEnableAutoCamera(_is_enable);
    }

    public void SetCameraType(int _camera_type_number)
    {
        // Any non-zero type number enables the rotation camera offset; 0 disables it.
        rotation_camera.SetEnableOffset(_camera_type_number != 0);
    }

    /**
     * カメラ更新処理
     */
    public void UpdateCamera()
    {
        //メンバの再設定が必要になるタイミングが初期設定のタイミングより遅くて、うまく設定されないケース有り
        if (null == target_player)
        {
            // Retries attaching the GameManager player every frame while none is attached.
            AttachPlayer(SingletonMonoBehaviour<GameManager>.Instance.player);
        }

        //! 処理必要ないなら飛ばす
        if (null == target_player || null == main_camera ||SingletonMonoBehaviour<SubMenuManager>.Instance.isShowCommonPopUp)
        {
            return;
        }

        // player_ctrl is set only by InitField3D, so nothing updates before the field is
        // initialised.
        if (null == player_ctrl)
        {
            return;
        }

        /** ----------------------------  更新・挙動処理ここから ---------------------------- **/

        //ピンチ処理開始
        if (update_pinch_event())
        {
            // For example, fingers that were 400 apart and are now 380 apart give pinch_x_sub 20,
            // which adds 12.5 to the distance. Closing the fingers pushes the camera away;
            // spreading them brings it closer.
            add_camera_dist( CAMERA_DIST_SPEED * pinch_x_sub ); //ピンチによる、カメラを遠ざけるモーション
        }

        /* 回転フリック処理更新 */
        update_move_touch();

        /* カメラ状態 */
        update_camera_state();
        // Runs after update_camera_state, so a forced return to Normal this frame is already
        // applied when the field of view updates.
        field_of_view.Update();
        auto_camera.Update();

        /* リセットカメラ */
        update_reset_camera();

        /* ムービーモードのカメラを更新します */
        movie_controller.Update();

        /* カメラ座標の更新 */
        if (movie_controller.IsMovieMode)
        {
            // In movie mode the transform is placed from the movie controller; otherwise
            // rotation_camera.Update(true) positions it.
            update_position();
        }
        else
        {
            rotation_camera.Update(true);
        }

        // Shake, player-rotation sync and collision all run after the camera has been placed for
        // this frame.
        shake_camera.Update();

        update_player_rotation_setting();

        update_collision();

        /* ロックオン系処理 */
        update_lockon();

        //プレイヤー周りの挙動系の更新(ダブルタップによる姿勢リセットの判定など
        update_check_double_tap();

        /** ----------------------------  更新・挙動処理ここまで ----------------------------**/
        // 以下はカメラ挙動とは直接絡まないので、上記処理や、ユーザータッチ処理のあとであれば中途に書いて良い

        /* 各種カメラ機能が使用する */
        use_camera_functions();

        //最終フレームに利用したID等保存
        isDirtyMoveDelta = false;
    }

    /** カメラ注視点を元に座標を更新する */
    private void update_position()
    {
        // The camera is placed at the movie position and turned to face the attached player's
        // world position.
        Vector3 position = movie_controller.GetCameraPosition();
        transform.localPosition = position;

        Vector3 direction = target_player.transform.position - position;
        direction.Normalize();
        transform.rotation = Quaternion.LookRotation(direction);
    }

    //カメラが必要とするシステムに通知する
    void use_camera_functions()
    {
        // Billboards and field text are refreshed after all camera movement, so they see this
        // frame's final camera.
        SingletonMonoBehaviour<BillboardManager>.Instance.UpdateBillboards(main_camera);
        FieldTextManager.UpdateFromCamera(main_camera);
    }

    /** -------------------------  ユーザー回転処理処理ここから ------------------------- **/
    //! カメラ距離の加算処理
    private void add_camera_dist(float _dist)
    {
        // Zoom states change neither distance.
        if (cameraState == CameraState.Normal)
        {
            // 現在のスクロール幅にかける
            camera_distance_move += _dist;
            // With CAMERA_DISTANCE_MOVE_MAX 1028.571 and default 822.857, the offset range is
            // -522.857 to 205.714, so the total stays between 300 and 1028.571.
            camera_distance_move = Mathf.Clamp(camera_distance_move, CAMERA_DISTANCE_MOVE_MIN - CAMERA_DISTANCE_DEFAULT, CAMERA_DISTANCE_MOVE_MAX - CAMERA_DISTANCE_DEFAULT);
        }
        else if (cameraState == CameraState.Aim)
        {
            aim_mode_distance += _dist;
            // The aim offset range is -171.429 to 85.714, so the aim distance stays between
            // 257.143 and 514.286.
            aim_mode_distance = Mathf.Clamp(aim_mode_distance, AIM_MODE_DISTANCE_MIN - AIM_MODE_DISTANCE_DEFAULT, AIM_MODE_DISTANCE_MAX - AIM_MODE_DISTANCE_DEFAULT);
        }
        // Zoom時は視野固定なので何もしない
    }

    /** 注視点の回転を加算する */
    public void AddRotation(float _rot_x_radian, float _rot_y_radian)
    {
        // Adds to both angles without clamping the pitch.
        rot_x_rad_subtarget += _rot_x_radian;
        rot_y_rad_subtarget += _rot_y_radian;
    }
    /** -------------------------  ユーザー回転処理処理ここまで ------------------------- **/

    ///////////////////////////////////////////////////////////////////

    // 初期化処理開始
    void Awake()
    {
        // The camera must be attached first, because FieldOfView and LockonCamera are built with
        // main_camera. target_trs is still null when RotationCamera is built; AttachPlayer
        // supplies it later.
        AttachCamera(GetComponent<Camera>());

        field_of_view = new FieldOfView(main_camera);
        rotation_camera = new RotationCamera(this, target_trs);
        auto_camera = new AutoCamera(this);
        reset_camera = new ResetCamera(this);
        shake_camera = new ShakeCamera(transform);
        movie_controller = new MovieController();

        /* ロックオン */
        lockon = new LockonCamera(main_camera, this);

        // --ここまで初期化処理完了--

        //! 回転とか始めも出さずらいのでここで。
        SetRotSign(1f, 1f);
        // Both axes start at the Normal multiplier of 1.
        SetRotSpeed(CameraDirection.Vertical, RotateSpeed.Normal);
        SetRotSpeed(CameraDirection.Horizontal, RotateSpeed.Normal);

        //フリックによるロックオン時の回転仕様を無効
        isEnableFlickHoldCamera = false;

        //! 状態の設定処理
        set_camera_state(CameraState.Normal);
        // The Normal field of view is applied immediately, without interpolation.
        field_of_view.ChangeFieldOfView(cameraState, false );

    }

    void Start()
    {
        //! プレイヤー情報の再設定
        AttachPlayer(SingletonMonoBehaviour<GameManager>.Instance.player);
        // The player is attached again here, and the aim cursor starts hidden.
        SingletonMonoBehaviour<UIBtlAimCursor>.Instance.Hide();

        if (SingletonMonoBehaviour<UiOptionManager>.IsEntity)
        {
            // The option manager is handed this camera only if it exists.
            SingletonMonoBehaviour<UiOptionManager>.Instance.PlayerCameraInit(this);
        }
    }

    /// <summary>
    /// Returns false as soon as any check finds the camera should not take this finger. The
    /// screen-area suppression check runs only when _is_use_pos_check is true, which event_tapdown
    /// alone passes.
    /// </summary>
    private bool is_touch_enable_state(int _finger_id, Vector2 _pos, bool _is_use_pos_check)
    {
        if (null == player_ctrl)
        {
            return false;
        }

        // Touches are accepted only in the Field3D scene, unless this is the test scene or the
        // motion viewer.
        if (SingletonMonoBehaviour<SceneManager>.Instance.isCurrentScene(Scenes.Field3D) == false
            && !SysManager.isTestScene && !SysManager.isMotionViewer)
        {
            return false;
        }

        //旋回射撃用のキャラが抽出できれば動作しなくなる
        var control_unit = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IOwnPlayerOnly>(OperationUnitType.UniqueOperation);

        //最終タッチIDをキャラ側にも持ってもらったほうが良さげ
        int last_touch_id = control_unit == null ? -1 : control_unit.lastTouchID;

        /* 移動に使うパネルで最後に触れている指のID */
        int move_finger_id = last_touch_id;

        //射撃旋回用操作権のあるプレイヤーが動作していたら操作を受け付けないように
        if (move_finger_id == _finger_id)
        {
            // A finger that the unique operation unit last used is rejected. When no such unit
            // exists, the compared id is -1.
            return false;
        }

        //チャット操作中の2本目の指で移動カメラ動作しないように。
        //現状、ドラッグはカメラ操作には影響しないので。
        if (SingletonMonoBehaviour<UICommonChatWindow>.Instance.isDrag)
        {
            return false;
        }

        // The finger holding the virtual stick never rotates the camera.
        if (SingletonMonoBehaviour<UIVirtualStick>.Instance.curFingerId == _finger_id)
        {
            return false;
        }

        if( false == SingletonMonoBehaviour<UIManager>.Instance.buttonManager.IsEnableTouch( _finger_id ) )
        {
            return false;
        }

        if ( SingletonMonoBehaviour<SubMenuManager>.Instance.isShowCommonPopUp )
        {
            return false;
        }

        if (SingletonDeletable<UIOtherPlayerInfoManager>.Instance.isActiveUI)
        {
            return false;
        }

        // Touches starting inside a registered Move suppression area are rejected.
        if( _is_use_pos_check && CheckSuppressionCollision( _pos, CameraSuppressionType.Move ) )
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Fingers rejected at tap down. Their moves are ignored until tap up removes them.
    /// </summary>
    List<int> list_disable_finger_id = new List<int>();

    //! 指がスクリーンに触れた時
    private void event_tapdown(int _finger_id, Vector2 _pos)
    {
        // A rejected finger is remembered so its later moves are dropped, even if the conditions
        // change mid-drag.
        if ( !is_touch_enable_state(_finger_id, _pos, true) )
        {
            list_disable_finger_id.Add(_finger_id);
            return;
        }

        //加速度をつけているので、初期化しておく
        tapmove_pos = Vector2.zero;

        //初回タップ時を記録,ダブルタップ以外ならこの記録は使用されしだい消すので、そのままにしておく
        if (double_tap_count == 0)
        {
            // Only the first tap records its time, finger and position. A second tap keeps these,
            // so the distance and time checks measure from the first tap.
            tapdown_time = Time.time;
            tapdown_finger_id = _finger_id;
            double_tap_pos = _pos;
        }
    }
    
    // double_tapのカウンタ等の初期化
    private void reset_double_tap_parameter() {
        // Clears any pending double tap; tapdown_finger_id -1 makes the next release fail the
        // finger check.
        double_tap_count = 0;
        tapdown_finger_id = -1;
    }

    /** -------------------------  更新・挙動処理 ここから------------------------- **/

    //! ダブルタップのカウント
    private void update_double_tap(int _finger_id, Vector2 _touch_pos)
    {
        // ダブルタップは元の値と現在値の差でカウントではなく,原点からの移動値を保持する
        // ロックオン時は処理しない
        // 姿勢リセットに影響するのでタップは初期化する
        if (null == player_ctrl)
        {
            // Runs on each tap release. The first qualifying release sets the count to 1. A second
            // release by the same finger within range, before update_check_double_tap times it
            // out, resets the rotation with interpolation.
            return;
        }

        //-------ダブルタップ失敗条件部分ここから----------
        if (false == player_ctrl.enabledUpdate)
        {
            return;
        }

        // A double tap is ignored during a movie, while either axis is frozen, or while locked on.
        if( movie_controller.IsMovieMode )
        {
            return;
        }

        if ( IsFreezeRotX || IsFreezeRotY )
        {
            return;
        }

        //ダブルタップにて姿勢リセットの条件確認
        if( null == lockon )
        {
            return;
        }

        if( lockon.isLockon )
        {
            return;
        }

        //前回タップしたのIDと、タッチを終了した指のIDが異なる場合はダメ
        if (tapdown_finger_id != _finger_id)
        {
            // A release by a different finger cancels the pending double tap.
            reset_double_tap_parameter();
            return;
        }

        //位置判定。一定よりも離れているなら駄目-----
        Vector2 fullhd_down_pos = UIManager.ConvertFullHdPosition(double_tap_pos);
        Vector2 fullhd_last_touch_pos = UIManager.ConvertFullHdPosition(_touch_pos);

        // For example, offsets of 100 and 120 give 10000 + 14400 = 24400, which exceeds 22500, so
        // the double tap is cancelled.
        if ((fullhd_last_touch_pos - fullhd_down_pos).sqrMagnitude > DOUBLE_TAP_DISTANCE_SQR)
        {
            reset_double_tap_parameter();
            return;
        }

        double_tap_count++;
        //-------カウント判定ここから---------
        switch (double_tap_count)
        {
            case 1:
                break;
            case 2:
                // The second tap resets the camera rotation with interpolation, then clears the
                // counter.
                reset_camera.ResetRot(true);
                reset_double_tap_parameter();
                break;
            default:
                reset_double_tap_parameter();
                break;
        }
    }

    //! ダブルタップを禁止したい行動をしたら
    //! 典型例：しゃがみ状態にしたらダブルタップ情報をリセットする
    private void update_check_double_tap() {

        // ボタンスレッド,つまり、バーチャルスティックのタッチ中だったらそもそもダブルタップ禁止
        if (SingletonMonoBehaviour<UIManager>.Instance.buttonManager.b_ButtonTouch) {
            // Touching a button cancels any pending double tap.
            reset_double_tap_parameter();
        }
        //! 一回目のタップ終了後
        if( double_tap_count > 0 )
        {
            // Re-checks the first tap's finger every frame, without the position check, while a
            // double tap is pending.
            bool is_ok = is_touch_enable_state(tapdown_finger_id, Vector2.zero, false);

            if( false == is_ok )
            {
                reset_double_tap_parameter();
                return;
            }

            //! 時間切れであれば
            float now_time = Time.time;
            // Measured from the first tap down. A tap at 10.0 s checked at 10.6 s gives 0.6 > 0.5,
            // so the double tap is cancelled.
            float time = now_time - tapdown_time;
            if( time > DOUBLE_TAP_TIME )
            {
                reset_double_tap_parameter();
                return;
            }
        }
    }


    //! 指が離れた時
    private void event_tapup(int _finger_id, Vector2 _pos)
    {
        //2本以上で始める操作はスワイプさせないように0にするように制限していたので、下記回避
        tapmove_pos = Vector2.zero;

        // Releasing a rejected finger removes it from the list; the double-tap check still runs
        // for it.
        if( list_disable_finger_id.Contains(_finger_id) )
        {
            list_disable_finger_id.Remove(_finger_id);
        }

        update_double_tap(_finger_id, _pos);
    }

    //! 移動量の格納
    private void move(Vector2 _delta_pos, int _finger_id)
    {
        // Used by event_pinch for the finger not on the skill button. Unlike event_move, it skips
        // is_touch_enable_state.
        if( list_disable_finger_id.Contains(_finger_id) )
        {
            //  ここに来る場合はタッチ開始時に無効にされていた場合のみ
            return;
        }

        // The flag is cleared first, so a rejected call leaves no stale delta for
        // update_move_touch.
        isDirtyMoveDelta = false;

        if (null == player_ctrl)
        {
            return;
        }

        move_delta_pos = UIManager.ConvertFullHdPosition(_delta_pos);

        isDirtyMoveDelta = true;
    }

    //! 移動時に受け取る処理
    private void event_move(int _fingerID, Vector2 _deltaPos)
    {
        if( list_disable_finger_id.Contains(_fingerID) )
        {
            //  ここに来る場合はタッチ開始時に無効にされていた場合のみ
            return;
        }

        // The full touch check, without the position check, runs on every move event.
        isDirtyMoveDelta = false;

        if (is_touch_enable_state(_fingerID, Vector2.zero, false) == false)
        {
            return;
        }

        move_delta_pos = UIManager.ConvertFullHdPosition(_deltaPos);
        isDirtyMoveDelta = true;
    }

    //カメラ遠ざけ
    private void event_pinch(ref TouchManager.PinchData _refinPinchDat)
    {
        // Further pinch events in the same frame are ignored until update_pinch_event consumes the
        // first.
        if (b_pinch_event)
        {
            return;
        }

        //バーチャルスティックのタッチ中
        /* ピンチ操作の場合、カメラのフリック付与が必要*/
        if( SingletonMonoBehaviour<UIManager>.Instance.buttonManager.b_ButtonTouch )
        {
            /* スキルボタンが押されていない場合は、移動操作中なので無効 */
            if( SingletonMonoBehaviour<UIManager>.Instance.buttonManager.b_SkillButtonTouch == false )
            {
                // A button touch without a skill button touch is treated as movement, so the pinch
                // is dropped.
                return;
            }

            /* スキルボタンを押している指で操作している場合は、もう一方の指を処理する */
            if( SingletonMonoBehaviour<UIManager>.Instance.buttonManager.skillButtonTouchID == _refinPinchDat.finger_id[0] )
            {
                // With finger 0 on the skill button, finger 1's delta rotates the camera;
                // otherwise finger 0's delta is used. No distance change happens in either case.
                move(_refinPinchDat.delta_pos[1], _refinPinchDat.finger_id[1] );
            }
            else
            {

                move(_refinPinchDat.delta_pos[0], _refinPinchDat.finger_id[0]);
            }

            return;
        }
        
        //pinch演算処理開始
        b_pinch_event = true;
        b_pinch_1st = _refinPinchDat.b_1st_event;

        // Only the horizontal gap between the two fingers is used.
        pinch_x_length = Mathf.Abs(_refinPinchDat.pos[0].x - _refinPinchDat.pos[1].x);
    }

    /* ----- 回転操作 ここから ----- */
    private bool update_pinch_event()
    {
        // Returns true only for a follow-up pinch sample whose gap changed by at least 0.5. With
        // no sample this frame, every pinch value is zeroed.
        if (!b_pinch_event)
        {
            pinch_x_length = 0f;
            b_pinch_event = false;
            pinch_x_sub = 0f;
            return false;
        }

        b_pinch_event = false;

        if( b_pinch_1st )
        {
            // The first pinch sample only seeds the previous gap, so the camera does not jump.
            pinch_x_last = pinch_x_length;
            pinch_x_sub = 0f;

            return false;
        }

        // For example, a last gap of 300 and a current gap of 310 give -10, which brings the
        // camera closer in add_camera_dist.
        pinch_x_sub = pinch_x_last - pinch_x_length;

        pinch_x_last = pinch_x_length;
        pinch_x_length = 0f;

        return ( PINCH_SUB_THRESHOLD <= Mathf.Abs(pinch_x_sub) );
    }

    /** 回転操作の処理をします */
    private void update_move_touch()
    {
        // Turns stored drag input into yaw and pitch changes. It runs early in UpdateCamera, so
        // lock-on, the reset camera and movie restore can still override the angles later in the
        // same frame.
        Vector2 pos_delta_for_rotation = Vector2.zero;

        /* カメラの回転が有効な状態化を確認 */
        if (!can_rotation()) { return; }

        /* ロックオン時移動補正有効ならば加速処理実施 */
        if (isEnableFlickHoldCamera)
        {
            // Flick hold accumulates the drag and scales it by 0.1. For example, tapmove_pos (300,
            // 120) gives (30, 12), the dead zone cuts y to 4.5, and x is clamped to 20. Rotation
            // continues every frame while the finger stays off-centre.
            if (isDirtyMoveDelta) tapmove_pos += move_delta_pos;

            //加速度計算
            pos_delta_for_rotation = tapmove_pos * FLICK_HOLD_SENSITIVITY;
            // The 75-unit vertical dead zone is taken off toward zero. A y inside the dead zone
            // stops at zero and does not change sign.
            pos_delta_for_rotation.y = Mathf.MoveTowards(pos_delta_for_rotation.y, 0f, CAM_MOVE_Y_THRESHOLD * FLICK_HOLD_SENSITIVITY);

            //回転速度上限をMAX_FLICK_HOLD_VALUEまでにする
            pos_delta_for_rotation.x = Mathf.Clamp(pos_delta_for_rotation.x, -MAX_FLICK_HOLD_VALUE, MAX_FLICK_HOLD_VALUE);
            pos_delta_for_rotation.y = Mathf.Clamp(pos_delta_for_rotation.y, -MAX_FLICK_HOLD_VALUE, MAX_FLICK_HOLD_VALUE);
        }
        // 通常時
        else
        {
            // The normal path only uses a delta that arrived this frame.
            if (false == isDirtyMoveDelta)
            {
                return;
            }

            // Vertical drag accumulates only until it reaches 75, which unlocks pitch. If 70 has
            // built up and a 10-unit delta arrives, the total becomes 80 and that same 10 already
            // tilts the camera.
            if (CAM_MOVE_Y_THRESHOLD > Mathf.Abs(tapmove_pos.y))
                tapmove_pos.y += move_delta_pos.y;

            // Horizontal drag keeps accumulating, so update_lockon can detect a swipe that
            // releases lock-on.
            tapmove_pos.x += move_delta_pos.x;

            pos_delta_for_rotation = move_delta_pos;
        }

        /* 回転処理 */

        //y方向回転
        if (!IsFreezeRotY && !lockon.isLockon) {
            // Yaw is skipped while frozen or locked on, because lock-on drives the yaw then.
            float rot_result = pos_delta_for_rotation.x * rotSign.x;
            float rot = rot_result * CAM_ROTATE_SPEED_HORZ;

            // Inversion is applied after the speed scaling; rotSign has already been multiplied
            // in.
            if (IS_INVERT_X_AXIS) { rot *= -1; }
            rot_y_rad_subtarget += rot;
        }

        //x方向回転
        if (!IsFreezeRotX) {

            /* エイムモードが、回転の約束より優先される。 */
            if( IsAimMode || CAM_MOVE_Y_THRESHOLD <= Mathf.Abs(tapmove_pos.y) )
            {
                // Aim and zoom states rotate immediately; Normal state waits for the 75-unit
                // vertical threshold.
                float result = pos_delta_for_rotation.y * rotSign.y;
                float rot = result * CAM_MOVE_SPEED_VERT;

                // Without IS_INVERT_Y_AXIS the rotation is negated, so setting the flag removes
                // the negation.
                if (IS_INVERT_Y_AXIS == false)
                {
                    rot *= -1;
                }

                rot_x_rad_subtarget += rot;

                // Keeps the pitch within the limits of the current state.
                if (rot_x_rad_subtarget > CAM_X_RAD_MAX)
                {
                    rot_x_rad_subtarget = CAM_X_RAD_MAX;
                }

                if (rot_x_rad_subtarget < CAM_X_RAD_MIN)
                {
                    rot_x_rad_subtarget = CAM_X_RAD_MIN;
                }
            }
        }
    }

    //! カメラを回転できる状態かをチェック
    //! 回転を止めたい処理があるならここに入れる
    private bool can_rotation()
    {
        // No user rotation while the reset camera is interpolating or a movie is playing.
        if (reset_camera.isUpdateReset)
        {
            return false;
        }

        /* ムービー再生時カメラ操作抑制 */
        if( movie_controller.IsMovieMode )
        {
            return false;
        }

        return true;
    }

    /**---------------------回転終わり--------------------**/

    /**
     * 回転方向の符号を設定する
     * @param	_sign_x	x方向の符号
     * @param	_sign_y	y方向の符号
     */
    public void SetRotSign(float _sign_x, float _sign_y)
    {
        // Zero keeps the previous sign; any other value becomes ±1. For example, (-3, 0) gives x =
        // -1 and leaves y unchanged.
        Vector2 ret;
        ret.x = _sign_x == 0 ? rotSign.x : Mathf.Sign(_sign_x);
        ret.y = _sign_y == 0 ? rotSign.y : Mathf.Sign(_sign_y);
        rotSign = ret;
    }

    public void SetFarClip( float _length )
    {
        main_camera.farClipPlane = _length;
    }

    // ロックオン時回転の機能が使いたい場合はtrueに変更
    public void SetEnableFlickHoldCamera(bool _enable)
    {
        // Only changes the flag; update_move_touch switches path on the next frame.
        isEnableFlickHoldCamera = _enable;
    }

    /**
     * Fieldシーン開始時に呼び出される
     * プレイヤーごとに異なる情報を反映する
     */
    public void InitField3D()
    {
        //! 状態の設定処理
        set_camera_state(CameraState.Normal);
        // Puts the camera back in Normal state, with its cursor and immediate field of view.
        SingletonMonoBehaviour<UIBtlAimCursor>.Instance.ChangeActive(cameraState);
        field_of_view.ChangeFieldOfView(cameraState, false);

        // 初期化処理とかでプレイヤー選択がされていない時に再設定する。
        if (null == target_player)
        {
            AttachPlayer(SingletonMonoBehaviour<GameManager>.Instance.player);
        }

        // ロックオン系
        if (SingletonMonoBehaviour<GameManager>.IsEntity && null != SingletonMonoBehaviour<GameManager>.Instance.playerController)
        {
            // The controller and its target unit are fetched only when GameManager and its player
            // controller exist.
            player_ctrl = SingletonMonoBehaviour<GameManager>.Instance.playerController;
            player_target = player_ctrl.GetOperationUnit<IPlayerTargetController>(OperationUnitType.TargetController);
        }
        // Snaps the rotation to the reset direction without interpolation.
        reset_camera.ResetRot(false);
        lockon.InitField3D();

        // The touch callbacks registered here are removed by ReleaseField3D.
        SingletonMonoBehaviour<UIManager>.Instance.touchManager.AddCallbackEventTapDown(event_tapdown);
        SingletonMonoBehaviour<UIManager>.Instance.touchManager.AddCallbackEventTapUp(event_tapup);
        SingletonMonoBehaviour<UIManager>.Instance.touchManager.AddCallbackEventMove(event_move);
        SingletonMonoBehaviour<UIManager>.Instance.touchManager.AddCallbackEventPinch(event_pinch);
    }
    //フィールドの貼り替え用シーン。
    public void ReleaseField3D()
    {
        // Removes the touch callbacks added in InitField3D, then releases lock-on.
        SingletonMonoBehaviour<UIManager>.Instance.touchManager.DelCallbackEventTapDown( event_tapdown );
        SingletonMonoBehaviour<UIManager>.Instance.touchManager.DelCallbackEventTapUp( event_tapup );
        SingletonMonoBehaviour<UIManager>.Instance.touchManager.DelCallbackEventMove( event_move );
        SingletonMonoBehaviour<UIManager>.Instance.touchManager.DelCallbackEventPinch(event_pinch);

        lockon.ReleaseField3D();
    }

    //! ロックオン機能更新系.
    void update_lockon()
    {
        // Lock-on may rewrite the yaw through the reference, using this frame's horizontal
        // distance.
        lockon.Update(ref rot_y_rad_subtarget, cameraHorizontalDist);
        // When a swipe releases lock-on, the accumulated horizontal drag is cleared so it cannot
        // fire again.
        if (lockon.UpdateSwipeLockoff(tapmove_pos.x)) tapmove_pos.x = 0f;

        if (player_target != null) {
            // Passes the current enemy and own-character lock-on ids and the target type to the
            // player's target controller.
            player_target.SetTargetObjectId(lockon.LockonTargetObjectId(FieldObjectType.Enemy), FieldObjectType.Enemy);
            player_target.SetTargetObjectId(lockon.LockonTargetObjectId(FieldObjectType.OwnCharacter), FieldObjectType.OwnCharacter);
            player_target.SetCurrentTargetType(lockon.CurrentTargetType());
        }

    }

    /** 本来は禁止が好ましいが, タイトルレベルシーンにカメラ制御持っていくのは厳しいので, 補完無しでの
     * 回転コールを取れるようにする */
    public void UpdateRotNotInterpolate( float _rot_x_rad, float _rot_y_rad )
    { 
        // Sets both angles directly without clamping, then updates the rotation camera with
        // interpolation off.
        rot_x_rad_subtarget = _rot_x_rad;
        rot_y_rad_subtarget = _rot_y_rad;

        rotation_camera.Update(false);
    }

    // カメラリセット位置の移行
    // リセットカメラが動作している間は、その回転を注視点に反映する
    public void update_reset_camera()
    {
        
        // While the reset interpolates, its angles replace the subtarget angles, overriding any
        // touch rotation from earlier in the frame.
        bool isInterpolate = reset_camera.Update();
        if (isInterpolate)
        {
            rot_x_rad_subtarget = reset_camera.rotXRad;
            rot_y_rad_subtarget = reset_camera.rotYRad;
        }
    }
    //! カメラの回転速度をスピードを指定して設定する。
    public void SetRotSpeed(CameraDirection _direction, RotateSpeed _speed)
    {
        // An unlisted speed value falls back to 1.
        float speed = 1f;

        switch (_speed)
        {
            case RotateSpeed.Slow:
                speed = 0.5f;
                break;
            case RotateSpeed.Slowish:
                speed = 0.75f;
                break;
            case RotateSpeed.Normal:
                speed = 1f;
                break;
            case RotateSpeed.Fastish:
                speed = 1.25f;
                break;
            case RotateSpeed.Fast:
                speed = 1.5f;
                break;
        }

        switch (_direction)
        {
            case CameraDirection.Vertical:
                rotate_speed_ratio.y = speed;
                break;
            case CameraDirection.Horizontal:
                rotate_speed_ratio.x = speed;
                break;
        }
    }

    private void update_collision()
    {
        if( movie_controller.IsMovieMode )
        {
            return;
        }

        // The ray starts cameraHorizontalDist from the camera, toward the chest, and runs toward
        // the camera. A hit within FORWARD_OFFSET beyond that span, including 50 units behind the
        // camera, puts the camera 50 units in front of the hit point on the ray.
        Vector3 player_chest_position = target_trs.position;
        player_chest_position.y += PLAYER_CAMTARGET_CHEST_OFS;

        Vector3 facing = (main_camera.transform.position - player_chest_position).normalized;

        RaycastHit hit;
        Vector3 pos_first = main_camera.transform.position - facing * cameraHorizontalDist;
        Ray ray = new Ray(pos_first, facing);

        if ( !Physics.Raycast(ray, out hit, RAYCAST_DISTANCE, Layer.MaskFromType(Layer.Type.CameraAndBulletCollision)) )
        {
            return;
        }

        if( hit.distance > FORWARD_OFFSET + cameraHorizontalDist )
        {
            return;
        }

        main_camera.transform.position = hit.point - facing * FORWARD_OFFSET;
    }

    /** カメラ揺れの起動 */
    public void RunShake( int _shake_id, Vector3 _target_position )
    {
        // An unknown shake id does nothing.
        CameraShakeMaster master = MasterDataManager.cameraShakeData.GetData( _shake_id );

        if( null == master )
        {
            return;
        }

        /* 利用者から、カメラへのベクトルの二乗長 */
        float sqr_distance = ( _target_position - transform.position ).sqrMagnitude;

        /* 効果がとどく範囲より外ならばでない */
        if( sqr_distance > master.sqrEffectRange )
        {
            return;
        }


        /* 効果がとどく距離の距離による効果レートを計算する */

        float effect_rate = 1f;

        /* 効果がとどく距離が最大修正適用開始値を過ぎているならば */
        float revision_start_distance = master.sqrEffectRange * MAX_SHAKE_LENGTH_RATE;
        // All distances here are squared. Full strength therefore holds up to √0.7, about 83.7%,
        // of the real effect range, and beyond that the rate falls from 1 toward 0 at the range
        // limit.
        if( sqr_distance > revision_start_distance )
        {
            /* 最大修正適用開始距離から今の距離 */
            float cur_value     = sqr_distance - revision_start_distance;

            /* 最大修正適用開始距離から最大距離まで */
            float factor_value  = master.sqrEffectRange    - revision_start_distance;

            float factor        = Interpolator.Interpolation( 0, 1, cur_value, factor_value, InterpolationType.Linear );

            // The shake target is scaled by 1 minus the interpolated factor.
            effect_rate = 1 - factor;
        }

        shake_camera.Run(master.shakeTarget * effect_rate, master.lifeTimeSec);
    }

    private void set_camera_state(CameraState _state)
    {
        // Changing state re-clamps the pitch to the new limits; for example, a Normal pitch of 50°
        // becomes 30° when entering Aim.
        cameraState = _state;
        switch (_state)
        {
            case CameraState.Normal:
                rotate_speed_ratio_camera_state = 1f;
                break;
            case CameraState.Aim:
                rotate_speed_ratio_camera_state = 1f;
                break;
            case CameraState.Zoom1:
                rotate_speed_ratio_camera_state = 0.5f;
                break;
            case CameraState.Zoom2:
                rotate_speed_ratio_camera_state = 0.1f;
                break;
            default:
                break;
        }

        /* rot_x_rad_subtarget にセットする値が限界値を超えていた場合最大最小値に補正する */
        if (rot_x_rad_subtarget > CAM_X_RAD_MAX)
        {
            rot_x_rad_subtarget = CAM_X_RAD_MAX;
        }

        if (rot_x_rad_subtarget < CAM_X_RAD_MIN)
        {
            rot_x_rad_subtarget = CAM_X_RAD_MIN;
        }
    }

    /** エイムイベント */
    public void AimEvent()
    {
        // Transitions: Normal to Aim, Aim to Normal, Zoom1 to Aim, and Zoom2 to Zoom1. The field
        // of view is then interpolated to the new state.
        if( movie_controller.IsMovieMode )
        {
            return;
        }

        //! 状態の修正処理
        switch (cameraState)
        {

            case CameraState.Normal:
                set_camera_state(CameraState.Aim);

                // Only entering Aim plays the on sound; every other transition plays the off
                // sound.
                play_aim_se(true);
                break;

            case CameraState.Aim:
                set_camera_state(CameraState.Normal);
                play_aim_se(false);
                break;

            //! ズームカメラからの復帰
            case CameraState.Zoom1:
                set_camera_state(CameraState.Aim);
                play_aim_se(false);
                break;

            case CameraState.Zoom2:
                set_camera_state(CameraState.Zoom1);
                play_aim_se(false);
                break;
            default:
                break;
        }
        field_of_view.ChangeFieldOfView(cameraState, true);
        SingletonMonoBehaviour<UIBtlAimCursor>.Instance.ChangeActive(cameraState);
    }

    public void CancelAim()
    {
        // Unlike AimEvent, this has no movie-mode check and plays no sound.
        set_camera_state(CameraState.Normal);
        field_of_view.ChangeFieldOfView(cameraState, true);
        SingletonMonoBehaviour<UIBtlAimCursor>.Instance.ChangeActive(cameraState);
    }

    /** ズームイベント */
    public void ZoomEvent()
    {
        if( movie_controller.IsMovieMode )
        {
            return;
        }

        //! 状態の修正処理
        switch (cameraState)
        {
            // Normal and Aim go to Zoom1, and Zoom1 goes to Zoom2. Zoom2 stays put, though the
            // field of view and cursor are still reapplied.
            case CameraState.Normal:
                //fallthrough
            case CameraState.Aim:
                set_camera_state(CameraState.Zoom1);

                play_aim_se(true);
                break;
            case CameraState.Zoom1:
                set_camera_state(CameraState.Zoom2);
                play_aim_se(true);
                break;

            default:
                break;
        }
        field_of_view.ChangeFieldOfView(cameraState, true);
        SingletonMonoBehaviour<UIBtlAimCursor>.Instance.ChangeActive(cameraState);
    }

    /** エイム、ズーム操作効果音 */
    void play_aim_se(bool _is_aim_mode)
    {
        // Without an attached player, no sound is played.
        if (null == target_trs)
        {
            return;
        }

        PlayerCommonSEType se_type = _is_aim_mode ? PlayerCommonSEType.AIM_ON : PlayerCommonSEType.AIM_OFF;
        PlayerCommonSEList.PlaySE(se_type, target_trs.position);
    }

    /**
     * @brief	カメラの状態を更新する
     */
    void update_camera_state()
    {
        // Leaves aim or zoom as soon as the player's arms mode is not Gun.
        if( movie_controller.IsMovieMode )
        {
            return;
        }

        if (cameraState == CameraState.Normal)
        {
            return;
        }
        // ノーマルアーム以外の武器でエイムかズームをしている場合はエイムを解除
        if (SingletonMonoBehaviour<GameManager>.Instance.playerController.armsMode != ArmsModeType.Gun) {
            play_aim_se(false);

            set_camera_state(CameraState.Normal);
            field_of_view.ChangeFieldOfView(cameraState, true);
            SingletonMonoBehaviour<UIBtlAimCursor>.Instance.ChangeActive(cameraState);
        }
    }

    /**
     * @brief	エイムモードのターゲット位置
     */
    public Vector3 targetAimPosition
    {
        get
        {
            // Offset 30 units along the camera's right and 160 units up from the player's
            // position.
            Vector3 target = target_trs.position;
            //カメラの右方向にずらす
            Vector3 offset_x = main_camera.transform.right;
            target += offset_x * AIM_TARGET_OFFSET;

            target.y += PLAYER_CAMTARGET_HEIGHT_OFS;
            return target;
        }
    }
    /**
     * @brief	ズームモードのターゲット位置
     */
    public Vector3 targetZoomPosition
    {
        get
        {
            return player_ctrl.shotPosition;
        }
    }

    public Vector3 WorldToScreenPoint(Vector3 _pos)
    {
        return main_camera.WorldToScreenPoint(_pos);
    }

    public void SetCameraRendererEnable(bool _enable)
    {
        // Disabling saves a non-zero mask and sets 0. Enabling restores the saved mask, or -1 (all
        // layers) if none was saved. A second disable keeps the first saved mask, because a mask
        // of 0 is never stored.
        if (_enable)
        {
            if (culling_mask == 0)
            {
                culling_mask = -1;
            }

            main_camera.cullingMask = culling_mask;
        }
        else
        {
            if (main_camera.cullingMask != 0)
            {
                culling_mask = main_camera.cullingMask;
            }

            main_camera.cullingMask = 0;
        }
    }

    // プレイヤーの回転に関わるパラメータの更新機能

    private void update_player_rotation_setting()
    {
        // Only the horizontal part of the camera's forward is passed to the player as its camera
        // rotation.
        Vector3 cam_forward = main_camera.transform.forward;
        cam_forward.y = 0f;//水平方向の向きだけを使う
        Quaternion camera_rotation = Quaternion.LookRotation(cam_forward);

        //! プレイヤーの回転角度にカメラの回転値を反映
        if (null != player_ctrl)
        {
            player_ctrl.cameraRotation = camera_rotation;

            if (false == player_ctrl.isAimMode)
            {
                return;
            }

            {
                // base.transform is this component's own transform, so the angle lies between its
                // full forward and its horizontal forward. A view 20° down gives 20, and 20° up
                // gives -20.
                Vector3 player_forward = base.transform.forward;
                Vector3 camera_forward = camera_rotation * Vector3.forward;

                float angle = Vector3.Angle(camera_forward, player_forward);

                angle *= (player_forward.y < 0f) ? 1f : -1f;

                player_ctrl.jointBodyRotationDegree = angle;
            }
        }
    }

    public void LastRotCameraDirection(out Vector3 _cam_dir)
    {
        if (rotation_camera == null)
        {
            // Defaults to world forward before the rotation camera exists.
            _cam_dir = Vector3.forward;
            return;
        }
        rotation_camera.LastCameraDirection(out _cam_dir);
    }

    /** スクリーン点を支点にRayを飛ばす
     * @param _layer_mask レイヤーマスク（Layerクラスから使いたいの放り込んで)
     * @param _max_distance 距離
     * @param _raycast_hit 結果
     * @return 当たるとtrue */
    public bool RaycastScreenPoint(Vector2 _screen_position, int _layer_mask, float _max_distance, out RaycastHit _raycast_hit)
    {
        // スクリーン上からレイを飛ばして当たった地点までを演算する
        Ray ray = main_camera.ScreenPointToRay(_screen_position);
        // The ray starts at the screen point and goes into the scene up to _max_distance on the
        // given layers.
        return Physics.Raycast(ray, out _raycast_hit, _max_distance, _layer_mask );
    }

    public void OnExitTarget(FieldObjectId _dead_object_id)
    {
        // Both forward to lock-on so it can drop a dead target or react to a weapon change.
        lockon.OnExitTarget(_dead_object_id);
    }

    public void OnChangeArmsType( ArmsModeType _type )
    {
        lockon.OnChangeArmsType(_type);
    }

    //------------------------------------

    // カメラ操作を抑制する画面領域
    List<CameraSuppressionParameter> suppression_parameters = new List<CameraSuppressionParameter>();

    /// <summary>
    /// An area is matched by transform alone, so registering the same transform with another type
    /// is ignored.
    /// </summary>
    public void RegisterCameraSuppression(RectTransform _target, CameraSuppressionType _type )
    {
        //同じUIが重複して登録されないように
        CameraSuppressionParameter check_exists = suppression_parameters.Find( _t => _t.IsEqualTransform(_target) );

        if( check_exists != null )
        {
            return;
        }
        suppression_parameters.Add( new CameraSuppressionParameter(_target, _type) );
    }

    public void UnregisterCameraSuppression(RectTransform _target, CameraSuppressionType _type )
    {
        // Matches by transform alone. When nothing matches, Find returns null and Remove leaves
        // the list unchanged.
        CameraSuppressionParameter param = suppression_parameters.Find( _t => _t.IsEqualTransform(_target) );

        suppression_parameters.Remove( param );
    }

    public bool CheckSuppressionCollision( Vector2 _screen_position, CameraSuppressionType _type )
    {
        // Returns true at the first registered area that reports a hit for this type and point.
        for( int i=0; i < suppression_parameters.Count; i++ )
        {
            CameraSuppressionParameter param = suppression_parameters[i];
            bool result = param.CheckCollision( _type, _screen_position );

            if( result )
            {
                return true;
            }
        }
        return false;
    }
}
