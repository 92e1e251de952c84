/*
 * Turns the camera back to the player's facing at a fixed pitch of 5 degrees, either at once or
 * over several frames. ResetRot reads the player's yaw. Without interpolation it pushes the angles
 * to PlayerCamera directly; with interpolation it stores targets and raises isUpdateReset. Update
 * then eases from PlayerCamera's sub-target angles toward those targets, exposes each step through
 * rotXRad and rotYRad, and ends the reset once both angles are within 5 degrees.
 */
using UnityEngine;

public class ResetCamera
{
    public bool isUpdateReset { get; private set; }

    public float rotXRad { get; private set; }
    public float rotYRad { get; private set; }
    
    private const float CAM_RESERT_DAMPING      = 15f;
    private const float RESET_FINISH_ANGLE      = 5f;

    private PlayerCamera	player_camera = null;
	
	//リセット比較値
	private float	reset_rot_y_rad = 0;
	private float	reset_rot_x_rad = 0;

    //モデルが動いたのでビュー操作を再構築する
    public ResetCamera( PlayerCamera _player_camera )
    {
        player_camera = _player_camera;
    }

    //ビュー操作リセット処理(_enable_interpolate補間するかどうか)
    public void ResetRot( bool _enable_interpolation )
    {
        // With no player controller there is nothing to face, so no angle or flag changes.
        if( null == player_camera.playerCtrl ) { return; }

        if( _enable_interpolation )
        {
            reset_rot_y_rad = player_camera.playerCtrl.transform.rotation.eulerAngles.y * Mathf.Deg2Rad;
            reset_rot_x_rad = 5f * Mathf.Deg2Rad;
            isUpdateReset = true;
        }
        else
        {
            rotYRad = player_camera.playerCtrl.transform.rotation.eulerAngles.y * Mathf.Deg2Rad;
            rotXRad = 5f * Mathf.Deg2Rad;
            player_camera.UpdateRotNotInterpolate( rotXRad, rotYRad );
        }
    }

    //カメラリセット更新処理
    public bool Update()
    {
        // Returns false when no interpolated reset is running; it returns true on every reset
        // frame, including the one that finishes.
        if( false == isUpdateReset ) 
        {
            return false;
        }

        // LerpAngle works in degrees and takes the short way round. For example, from 350 to 10
        // degrees at 60 fps the factor is 15/60 = 0.25, so the yaw moves 5 degrees to 355 and
        // leaves a gap of 15.
        rotYRad = Mathf.LerpAngle( player_camera.rotYRadSubTarget * Mathf.Rad2Deg, reset_rot_y_rad * Mathf.Rad2Deg, Time.deltaTime * CAM_RESERT_DAMPING ) * Mathf.Deg2Rad;
	    rotXRad = Mathf.LerpAngle( player_camera.rotXRadSubTarget * Mathf.Rad2Deg, reset_rot_x_rad * Mathf.Rad2Deg, Time.deltaTime * CAM_RESERT_DAMPING ) * Mathf.Deg2Rad;
    		
		float	dif_y = Mathf.DeltaAngle( rotYRad * Mathf.Rad2Deg, reset_rot_y_rad * Mathf.Rad2Deg );
		float	dif_x = Mathf.DeltaAngle( rotXRad * Mathf.Rad2Deg, reset_rot_x_rad * Mathf.Rad2Deg );
		
		if( Mathf.Abs( dif_y ) < RESET_FINISH_ANGLE && Mathf.Abs( dif_x ) < RESET_FINISH_ANGLE )
		{
			//カメラリセット完了
			rotYRad = reset_rot_y_rad;
			rotXRad = reset_rot_x_rad;
            isUpdateReset = false;
		}

        return true;
    }
}
