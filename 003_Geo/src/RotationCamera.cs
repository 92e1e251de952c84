//公転カメラ移動

using UnityEngine;

public class RotationCamera
{
    /// <summary>
    /// This is the camera whose transform is written each frame and whose yaw, pitch, state and
    /// distances drive the orbit.
    /// </summary>
    private PlayerCamera            player_camera;
    /// <summary>
    /// This is a unit direction from the focus point toward the camera, built from the sub-target
    /// yaw and pitch.
    /// </summary>
    private Vector3                 rot_sub_target;
    private Transform               target_trs;
    private Vector3                 target_position;
    /// <summary>
    /// Holds the normalized direction from the camera to the focus point after the latest update,
    /// for LastCameraDirection.
    /// </summary>
    private Vector3                 last_camera_dir;
    /// <summary>
    /// Holds the smoothed dot product of the camera's right and the character's horizontal forward,
    /// between -1 and 1, which scales the sideways focus offset.
    /// </summary>
    private float                   camera_dot_target = 0f;

    /// <summary>
    /// Set once movement input is seen and cleared on a move-delta change or a reset; while false,
    /// the sideways offset snaps instead of easing.
    /// </summary>
    private bool                    is_last_controll_player = false;

    private float interpolate_camera_horizontal_dist = 0;

    public float cameraHeightDistance { get; private set; }

    //ターゲットからのオフセット要素の有無
    public bool isEnableTargetOffset { get; private set; }

    //定数
    private const float CAM_DAMPING = 15f;
    private const float TARGET_OFFSET_DAMPING = 7f;
    private const float TARGET_DAMPING = 7f;

    //カメラの距離が補間される値
    private const float CAM_DIST_DAMPING = 10.0f;

    /// <summary>
    /// A sideways reach of 150 is scaled by the camera's ratioFOV.
    /// </summary>
    private float TARGET_DISTANCE { get { return 150f * player_camera.ratioFOV; } }    //ターゲットへの距離
    private const float TARGET_HIGHT = 160f;    //ターゲットの高さ
    private const float TARGET_OFFSET_POS_X = 25f;
    
    private float camera_pos_damping { get { return CAM_DAMPING; } }
    private float offset_damping { get { return TARGET_OFFSET_DAMPING; } }
    private float target_damping { get { return TARGET_DAMPING; } }
    private float rot_y_rad_subtarget { get { return player_camera.rotYRadSubTarget; } }
    private float rot_x_rad_subtarget { get { return player_camera.rotXRadSubTarget; } }

    private PlayerController playerCtrl
    {
        get
        {
            if( null == player_ctrl )
            {
                player_ctrl = SingletonMonoBehaviour<GameManager>.Instance.playerController;
            }

            return player_ctrl;
        }
    }

    private PlayerController player_ctrl = null;

    //コンストラクタ
    public RotationCamera( PlayerCamera _player_camera, Transform _target_trs )
    {
        player_camera = _player_camera;
        target_trs = _target_trs;
    }

    //ターゲットトランスフォームを張り替える
    public void AttachTarget( Transform _target_trs )
    {
        target_trs = _target_trs;
    }

    public void Update( bool _enable_interpolation )
    {
        update_sub_target( _enable_interpolation );
        update_rotation_camera( _enable_interpolation );
    }

    private Vector3 rotation_x_camera_direction
    {
        get
        {
            // Builds (0, sin(pitch), -1), which the caller normalizes. For example, a pitch of 0.5
            // rad gives (0, 0.479, -1), which normalizes to about (0, 0.432, -0.902), a direction
            // behind and above.
            float rotate_rad = player_camera.rotXRadSubTarget;
            Vector3 pos = new Vector3( 0, Mathf.Sin( rotate_rad ), 0 );
            pos += Vector3.back;
            return pos;
        }
    }

    //公転カメラ更新中サブターゲットの座標
    private void update_sub_target( bool _enable_interpolation )
    {
        // Rotating by the yaw about Y turns the behind-and-above direction around the focus point;
        // a yaw of 90 degrees sends (0, 0.432, -0.902) to about (-0.902, 0.432, 0).
        Vector3 next_sub_target = Quaternion.Euler( 0, Mathf.Rad2Deg * player_camera.rotYRadSubTarget, 0 ) * rotation_x_camera_direction.normalized;

        if( _enable_interpolation )
        {
            // At 60 fps the Slerp factor is 15/60 = 0.25 per frame; the factor is clamped at 1, so
            // it snaps once a frame lasts 1/15 s or more.
            rot_sub_target = Vector3.Slerp( rot_sub_target, next_sub_target, Time.deltaTime * camera_pos_damping );
        }
        else
        {
            rot_sub_target = next_sub_target;
        }
    }

    //公転カメラ更新中ターゲットの座標
    private Vector3 get_target_position( bool _enable_interpolation )
    {
        Vector3 target_pos = target_trs.position;

        // Normal uses the offset focus, Aim and Zoom use points supplied by PlayerCamera, and any
        // other state keeps the raw target position with no added height.
        switch( player_camera.cameraState )
        {
            case CameraState.Normal :
                {
                    // This runs even when the offset is disabled, so camera_dot_target keeps
                    // tracking and holds a current value when the offset is turned back on.
                    target_pos = get_target_offset_position( _enable_interpolation );
                    if( false == isEnableTargetOffset )
                    {
                        //通常状態でオフセットを受けない場合はバックアップを素通しする
                        target_pos = target_trs.position;
						target_pos.y += TARGET_HIGHT;
                    }
                }
                break;
            case CameraState.Aim :
                {
                    target_pos = player_camera.targetAimPosition;
                }
                break;
            case CameraState.Zoom1 :
				case CameraState.Zoom2 :
                {
                    target_pos = player_camera.targetZoomPosition;
                }
                break;
            default :
                break;
        }

        if( _enable_interpolation )
        {
            // The stored focus point eases toward the new one at 7 times deltaTime per frame, or
            // jumps straight to it when interpolation is off.
            target_position = Vector3.Lerp( target_position, target_pos, target_damping * Time.deltaTime );
        }
        else
        {
            target_position = target_pos;
        }

        return target_position;
    }

    //公転カメラ更新中ターゲットに対してのオフセット座標を取得
    private Vector3 get_target_offset_position( bool _enable_interpolation )
    {
        Vector3 offset_target_pos = target_trs.position;

        //キャラクターの進行方向から見てY軸に対して90度回転させた方向を射影ベクトル化する
        Vector3 camera_direction    = Quaternion.Euler( 0, 180, 0 ) * rot_sub_target;
        Vector3 right_dir           = Quaternion.Euler( 0, -90, 0 ) * rot_sub_target;
        Vector3 character_forward   = target_trs.forward;

        camera_direction.y = 0;
        right_dir.y = 0;
        character_forward.y = 0;

        camera_direction.Normalize();
        right_dir.Normalize();
        character_forward.Normalize();
        
        // The result is 1 when the character faces the camera's right, -1 when it faces left and 0
        // when it faces toward or away from the camera.
        float next_camera_dot_target = Vector3.Dot( right_dir, character_forward );

        if( false == is_last_controll_player )
        {
            _enable_interpolation = false;
        }

        //ステートにも依存させる。
        if( _enable_interpolation )
        {
            camera_dot_target = Mathf.Lerp( camera_dot_target, next_camera_dot_target, Time.deltaTime * offset_damping );
        }
        else
        {
            camera_dot_target = next_camera_dot_target;
        }

        //オフセット座標を求める
        offset_target_pos += camera_direction * ( TARGET_OFFSET_POS_X * 2 );
        offset_target_pos += right_dir * camera_dot_target * TARGET_DISTANCE;

        offset_target_pos.y += TARGET_HIGHT;

        return offset_target_pos;
    }

    //公転カメラをキャラクターの後方へ移動した座標
    private void update_rotation_camera( bool _enable_interpolation )
    {
        //2πを1回転として
        if( rot_y_rad_subtarget >= 2 * Mathf.PI )
        {
            player_camera.AddRotation( 0f, -2 * Mathf.PI );
        }
        else if( rot_y_rad_subtarget <= -2 * Mathf.PI )
        {
            player_camera.AddRotation( 0f, 2 * Mathf.PI );
        }

        //リセットフラグが立っている場合は補間をかけない
        if( player_camera.isDirtyMoveDelta || player_camera.isUpdateReset )
        {
            is_last_controll_player = false;
        }

        // A player without the unique-operation unit counts as not moving.
        IOwnPlayerOnly own = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IOwnPlayerOnly>( OperationUnitType.UniqueOperation );
        Vector3 current_move = Vector3.zero;

        if( own != null )
        {
            current_move = own.inputMoveDir;
        }

        if( current_move != Vector3.zero )
        {
            is_last_controll_player = true;
        }

        // During a reset, the focus point and the distance both snap instead of easing.
        _enable_interpolation = ( player_camera.isUpdateReset ) ? false : _enable_interpolation;
        Vector3 target_position = get_target_position( _enable_interpolation );

        //ここでzoom中のアップ調整
        if( rot_x_rad_subtarget < 0 || player_camera.cameraState != CameraState.Normal )
        {
            cameraHeightDistance = 0.0f;
        }
        else
        {
            cameraHeightDistance = rot_x_rad_subtarget * 250f;
        }

        //camera_horizontal_distを補間する
        if( _enable_interpolation )
        {
            interpolate_camera_horizontal_dist = Mathf.Lerp( interpolate_camera_horizontal_dist, player_camera.cameraHorizontalDist, Time.deltaTime * CAM_DIST_DAMPING );
        }
        else
        {
            interpolate_camera_horizontal_dist = player_camera.cameraHorizontalDist;
        }

        // The camera sits along the unit orbit direction at the eased horizontal distance from the
        // focus point and is then turned to look straight at it.
        Vector3 camera_pos = target_position + rot_sub_target * interpolate_camera_horizontal_dist;
        player_camera.transform.localPosition = camera_pos;

        last_camera_dir = target_position - camera_pos;
        last_camera_dir.Normalize();

        player_camera.transform.rotation = Quaternion.LookRotation( last_camera_dir );
    }

    public void LastCameraDirection( out Vector3 _cam_dir )
    {
        _cam_dir = last_camera_dir;
    }

    /// <summary>
    /// ターゲットからのオフセットの有無を設定する
    /// </summary>
    public void SetEnableOffset( bool _is_enable )
    {
        isEnableTargetOffset = _is_enable;
    }
}
