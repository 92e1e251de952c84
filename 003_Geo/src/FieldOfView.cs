/*
 * Sets the camera FOV from the screen aspect ratio at construction, then moves it to per-state
 * targets. ChangeFieldOfView picks the target and either applies it at once or starts a
 * transition; Update must then run each frame to ease toward the target with EaseOutExpo over 0.3
 * seconds.
 */
using UnityEngine;

/// <summary>
/// 視界角度.
/// </summary>
public class FieldOfView
{
    /// <summary>
    /// 視界率.
    /// </summary>
    public const float FIELD_OF_VIEW	= 35.0f;

    /// <summary>
    /// 35 divided by the applied FOV: 1 on 16:9, below 1 on narrower screens such as 4:3.
    /// </summary>
    public float ratioFOV		{ get { return ratio_fov; } }		// 距離係数.

	private readonly float FINISH_TIME	= 0.3f;		// 更新にかかる時間.
	private float ratio_fov;			// より遠くを見るための係数.
	private float field_of_view;		// 視界角度.
	private bool  is_update_fov;		// 視界角度更新があるかどうか.
	private Camera main_camera = null;	// MonoBehaviorがついているカメラオブジェクトのキャッシュ.
	private float  current_time		= 0.0f;			// 現在の時刻.
	private float  start_field_of_view	= 0.0f;		// 開始時のFOV.
	private float  target_field_of_view	= 0.0f;		// 目的のFOV.

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="_main_camera"> カメラ.</param>
    public FieldOfView( Camera _main_camera )
    {
		// Example: on 4:3 the ratio is 1.778/1.333 = 1.333, so the FOV becomes Round(46.67) = 47
		// and ratioFOV is 35/47, about 0.745.
		main_camera = _main_camera;

		// 視界角度は横を作成したモニタの横幅を基準にした固定値とする.
		// アスペクト比を作成
		const float AspectRatio = 16.0f / 9.0f;

		// 端末のアスペクト比を取得する.
		float aspect_ratio = (float)Screen.width / (float)Screen.height;

		// 画面でのアスペクト比の割合を取得する.
		float ratio = AspectRatio / aspect_ratio;

		// 端末の解像度でのFOVを計算する.
		main_camera.fieldOfView = field_of_view = Mathf.Round(FIELD_OF_VIEW * ratio);

		// より遠くを見るための係数を計算する.
		ratio_fov = FIELD_OF_VIEW / main_camera.fieldOfView;
    }

	public void Update()
	{
		// 更新がなければ何もしない.
		if( false == is_update_fov )	{ return; }

		current_time += Time.deltaTime;

		// Once 0.3 seconds have passed the exact target is applied and the transition ends.
		if( current_time >= FINISH_TIME )
		{
			main_camera.fieldOfView = target_field_of_view;

			is_update_fov = false;

			return;
		}

		// Uses the FOV captured when the transition began, so a new request mid-way starts from
		// the current value.
		main_camera.fieldOfView = Interpolator.Interpolation( start_field_of_view, target_field_of_view,
															  current_time, FINISH_TIME, 
															  InterpolationType.EaseOutExpo );
	}

	/// <summary>
	/// 視界角度の変更を指示.
	/// </summary>
	/// <param name="_camera_state">カメラの状態.</param>
	/// <param name="_enable_interpolation">補間するかどうか.</param>
	public void ChangeFieldOfView( CameraState _camera_state, bool _enable_interpolation )
	{
		switch( _camera_state )
		{
		case CameraState.Normal:
		case CameraState.Aim:
			target_field_of_view = field_of_view;
			break;

		case CameraState.Zoom1:
			// Example with a base of 47: Zoom1 gives Round(32.9) = 33.
			target_field_of_view = Mathf.Round(field_of_view * 0.7f);
			break;

		case CameraState.Zoom2:
			target_field_of_view = Mathf.Round(field_of_view * 0.2f);
			break;

		default:
			// Other states keep the previous target, which is then applied again.
			break;
		}

		// カメラの状態が違うのでFOVを更新する.
		if( _enable_interpolation )
		{
			// 補間する.
			is_update_fov = true;
            current_time = 0.0f;
			start_field_of_view = main_camera.fieldOfView;
		}
		else
		{
			is_update_fov = false;
			// Cancels any running transition.
			main_camera.fieldOfView = target_field_of_view;
		}
	}
}
