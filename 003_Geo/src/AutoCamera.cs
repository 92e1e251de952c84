/*
 * Turns a PlayerCamera toward the player's input direction when a dash begins. Update returns
 * early unless the feature is enabled, the camera is not locked on, a player controller exists and
 * the camera is in Normal state; it then calls update_auto_camera and records the move state so
 * the next frame can see the change into Dash. Once a turn has started, it keeps going every frame
 * until the player leaves Dash. Each frame's turn scales with the yaw angle between the camera and
 * the input and with the chosen sensitivity.
 */
using UnityEngine;

/// <summary>
/// 自動カメラ.
/// </summary>
public class AutoCamera
{
    // 自動補正を無効にする角度.
    private const float DISABLE_AUTO_CAMERA_ANGLE = 80.0f;

    /// <summary>
    /// The numeric values index SENSITIVITY_VALUE, so each member needs a matching array entry at
    /// its position.
    /// </summary>
    public enum AutoCameraSensitivity
    {
        Low = 0,
        Middle,
        High
    }

    public bool		isEnableAutoCamera	{ get; private set; }

    /// <summary>
    /// Indexed by (int)AutoCameraSensitivity: Low 0.5, Middle 1.0, High 1.5.
    /// </summary>
    private readonly float[] SENSITIVITY_VALUE = new float[]
    {
        0.5f,
        1.0f,
        1.5f
    };

    private PlayerCamera		player_camera;
    private PlayerController	player_ctrl;
    /// <summary>
    /// Move state from the previous Update, used to catch the single frame where the state becomes
    /// Dash.
    /// </summary>
    private PlayerController.MOVE_STATE prev_move_state;
    private bool				is_start_auto_camera;
    private AutoCameraSensitivity auto_camera_sensitivity;
    
    public AutoCamera(PlayerCamera _player_camera)
    {
        player_camera		 = _player_camera;
        // May still be null if the player is not created yet; Update looks it up again.
        player_ctrl			 = SingletonMonoBehaviour<GameManager>.Instance.playerController;
        isEnableAutoCamera	 = false;
        auto_camera_sensitivity = AutoCameraSensitivity.High;
    }
    
    public void Update()
    {
        if( false == isEnableAutoCamera )	{ return; }	// 有効なオートカメラではない.
        if( true  == player_camera.isLockon){ return; }	// ロックオン時は何もしない.

		// プレイヤーがまだ作られていなければ何もしない.
		if( null == player_ctrl )
		{
			player_ctrl = SingletonMonoBehaviour<GameManager>.Instance.playerController;

			if( null == player_ctrl )
			{
				return;
			}
		}

		if( CameraState.Normal != player_camera.cameraState ) { return; }

        update_auto_camera();
        // Stored after update_auto_camera, so inside that call prev_move_state still holds last
        // frame's state.
        prev_move_state = player_ctrl.moveState;
    }

    private void update_auto_camera()
    {
        var tmp_player = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IOwnPlayerOnly>( OperationUnitType.UniqueOperation );
        Vector3 targetMoveDir = tmp_player == null ? Vector3.zero : tmp_player.inputMoveDir;
        if( targetMoveDir == Vector3.zero )
        {
            // With no stick input this returns before the dash checks, so is_start_auto_camera
            // keeps its value.
            return;
        }

        // カメラのカメラの方向を取得する.
        Vector3 camera_forward = player_camera.transform.forward;
        Vector3 camera_right   = player_camera.transform.right;

        // Y軸成分を切り出す.
        camera_forward.y = 0.0f;
        // Zeroing y measures only the horizontal yaw difference below.
        camera_right.y   = 0.0f;

        // 現在の視点とプレイヤーの移動方向の角度を求める.
        float angle_forward = Vector3.Angle( camera_forward.normalized, targetMoveDir.normalized);
        // Below 90 degrees means the input points to the camera's right, which picks the turn
        // direction later.
        float angle_right   = Vector3.Angle( camera_right.normalized,   targetMoveDir.normalized);

        if( true == is_start_auto_camera )
        {
            // 自動カメラが一回発動したら、ダッシュ中は動かし続ける.
            if( PlayerController.MOVE_STATE.Dash != player_ctrl.moveState )
            {
                is_start_auto_camera = false;
                return;
            }
        }
        else
        {
            // ダッシュになった瞬間しかカメラを動かさない.
            if( PlayerController.MOVE_STATE.Dash != player_ctrl.moveState
            ||	PlayerController.MOVE_STATE.Dash == prev_move_state ) 
            { 
                // A turn can only start on the frame the state goes from non-Dash to Dash.
                return; 
            }

            // ダッシュ方向とカメラの視点の角度が近ければ近いほど
            // カメラを入力方向に動かす補正が強くかかる.
            if( angle_forward > DISABLE_AUTO_CAMERA_ANGLE )
            {
                // Input more than 80 degrees off the camera forward, such as a 90 degree sideways
                // dash, never starts a turn.
                return;
            }

            // 一度自動カメラが動いたら切れないようにする.
            is_start_auto_camera = true;
        }

        if( angle_forward > 90.0f )
        {
            // Folds obtuse angles back, e.g. 120 becomes 60; only reachable while a turn
            // continues, since starting needs 80 or less.
            angle_forward = 90.0f - (angle_forward - 90.0f);
        }

        float sensitivity = 0.0f;

        switch( auto_camera_sensitivity )
        {
        case AutoCameraSensitivity.Low:
        case AutoCameraSensitivity.Middle:
        case AutoCameraSensitivity.High:
            sensitivity = SENSITIVITY_VALUE[(int)auto_camera_sensitivity];
            break;

        default:
            return;
        }

        float y_angle = 0.0f;

        if( angle_right < 90.0f )
		{
			// Example: angle 60, deltaTime 1/60, High (1.5) gives about 0.026 rad this frame; the
			// step shrinks as the camera lines up with the input.
			y_angle += angle_forward * Mathf.Deg2Rad * Time.deltaTime * sensitivity;
        }
		else
		{
            // Input on the camera's left turns the other way.
            y_angle -= angle_forward * Mathf.Deg2Rad * Time.deltaTime * sensitivity;
        }

		player_camera.AddRotation(0.0f, y_angle);
    }

    /// <summary>
    /// 自動カメラの有効、無効状態を設定.
    /// </summary>
    /// <param name="_enable">自動カメラの有効状態.</param>
    public void SetEnableAutoCamera( bool _enable )
    {
        isEnableAutoCamera = _enable;
    }

    /// <summary>
    /// 自動カメラの加速率を設定.
    /// </summary>
    /// <param name="_sensitivity">加速率.</param>
    public void SetAutoCameraSensitivity( AutoCameraSensitivity _sensitivity )
    {
        auto_camera_sensitivity = _sensitivity;
    }
}
