//カメラ振動

using UnityEngine;

public class ShakeCamera
{
    /// <summary>
    /// Multiplies the shake magnitude to give the starting easing speed; for example, a range of
    /// (3,4) has length 5 and so a speed of 30.
    /// </summary>
    private const float SHAKE_DAMPING_CORRECTION = 6.0f;

    private Transform	camera_transform = null;
    /// <summary>
    /// This is the current shake offset, which eases toward target_shake_pos and is scaled by 0.2
    /// into degrees of rotation.
    /// </summary>
    private Vector3		shake_pos;									//振動した座標
    private Vector3		target_shake_pos;							//振動先の座標
    private Vector2		shake_range;								//範囲
    private float		shake_length;								//範囲単位の長さ
    private float		finish_time;								//揺らす時間
    private float		current_time;								//現在の時間
    private bool		is_vertical_only;							//垂直方向のみかどうか
    private float		shake_damping;								//揺れ幅補正
    
    public bool			isShake { get; private set; }		//振動中かどうか

    public Vector2		shakeRot { get; private set; }		//振動の回転

    //コンストラクタ
    public ShakeCamera( Transform _player_camera )
    {
        camera_transform = _player_camera;
    }
    
    //カメラ振動更新
    public void Update()
    {
        // Nothing happens until Run starts a shake.
        if( false == isShake )
        {
            return;
        }

        current_time += Time.deltaTime;

        //指定時間を超えたら振動しない
        if( current_time >= finish_time )
        {
            isShake = false;
            return;
        }

        if( is_vertical_only )
        {
            update_shake_only_vertical();
        }
        else
        {
            update_shake();
        }
    }

    //指定した範囲で揺れる。(上下左右)
    private void update_shake()
    {
        //振動先に近づいたら新しい座標を渡す
        if( ( target_shake_pos - shake_pos ).sqrMagnitude < 1f )
        {
            //範囲方向を指定する
            float mag = Interpolator.Interpolation( shake_length, 0f, current_time, finish_time, InterpolationType.SINE );

            // Each axis gets a random sign of ±1 and is scaled by the range before normalizing.
            // For example, a range of (2,1) gives one of the four diagonals (±2,±1)/√5.
            Vector2 random_target = new Vector2( Mathf.Sign( UnityEngine.Random.value - 0.5f ), Mathf.Sign( UnityEngine.Random.value - 0.5f ) );
            random_target = new Vector2( ( shake_range.x ) * random_target.x, ( shake_range.y ) * random_target.y );
            Vector3 to_pos = random_target.normalized;
            
            //振動先をセット範囲の中でランダム
            target_shake_pos = to_pos * mag;
        }

        // The easing speed runs from its full value down to one tenth over the duration, so later
        // swings move more slowly as well as less far.
        float damping = Interpolator.Interpolation( shake_damping, shake_damping * 0.1f, current_time, finish_time, InterpolationType.SINE );
        shake_pos = Vector3.Lerp( shake_pos, target_shake_pos, Time.deltaTime * damping );

        Vector3 cam_rot = camera_transform.rotation.eulerAngles;

        // The shake offset's y tilts the pitch and its x turns the yaw. The offset is added to the
        // transform's current Euler angles.
        shakeRot = shake_pos * 0.2f;
        camera_transform.rotation =  Quaternion.Euler( new Vector3( shakeRot.y, shakeRot.x, 0 ) + cam_rot );
    }

    //垂直方向のみ揺れる
    private void update_shake_only_vertical()
    {
        //振動先に近づいたら新しい座標を渡す
        if( ( target_shake_pos - shake_pos ).sqrMagnitude < 1f )
        {
            //範囲方向を指定する
            float mag = Interpolator.Interpolation( shake_length, 0f, current_time, finish_time, InterpolationType.SINE );

            // The sign flips from the previous target, so the shake alternates up and down.
            // Mathf.Sign(0) is 1, so the first target takes the opposite sign to range.y.
            Vector2 random_target = new Vector2( 0, Mathf.Sign( target_shake_pos.y ) * -1 );
            random_target = new Vector2( 0, ( shake_range.y ) * random_target.y );
            Vector3 to_pos = random_target.normalized;
            
            //振動先をセット範囲の中でランダム
            target_shake_pos = to_pos * mag;
        }

        float damping = Interpolator.Interpolation( shake_damping, shake_damping * 0.1f, current_time, finish_time, InterpolationType.SINE );
        shake_pos = Vector3.Lerp( shake_pos, target_shake_pos, Time.deltaTime * damping );
        
        Vector3 cam_rot = camera_transform.rotation.eulerAngles;
        
        shakeRot = shake_pos * 0.2f;
        camera_transform.rotation =  Quaternion.Euler( new Vector3( shakeRot.y, shakeRot.x, 0 ) + cam_rot );
    }
    
    //振動実行
    public void Run( Vector2 _range, float _shake_second )
    {
        shake_range = _range;
        // The shake length equals the range's magnitude and caps the offset size; Interpolation is
        // given it and 0 along with current_time and finish_time.
        shake_length = _range.magnitude;
        
        finish_time = _shake_second;
        current_time = 0f;
        shake_pos = target_shake_pos = Vector2.zero;
        shake_damping = shake_length * SHAKE_DAMPING_CORRECTION;

        isShake = true;

        // A zero x range selects the vertical-only shake, which alternates direction instead of
        // choosing it at random.
        is_vertical_only = ( shake_range.x == 0 ) ? true : false; 
    }
}
