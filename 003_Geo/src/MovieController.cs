/*
 * Moves a scripted camera along a straight line from a first to a last point over an animation
 * time, with wait periods before and after. A look-at target object moves alongside it, either
 * interpolated the same way or copied each frame from a followed Transform. SetMovieAnimation or
 * its Transform variant sets the paths and timers and creates the target object. PlayMovieMode
 * attaches that object to the PlayerCamera and keeps the camera's sub-target angles and previous
 * target for the caller. Update advances the timers each frame while in movie mode,
 * GetCameraPosition returns the current camera point, and IsFinishedMovie turns true once both the
 * animation and the after-wait reach their maxima.
 */
using UnityEngine;

public class MovieController
{
	/// <summary>
	/// Created on the first setup and reused by later ones; its position is what the camera looks
	/// at during the movie.
	/// </summary>
	private GameObject	target_object;		//!< ターゲットとするオブジェクトのゲームオブジェクト.
	private Transform	target_object_transform;	//!< 見る相手のTransform.

	/// <summary>
	/// The three timer pairs run in order: before-wait, then animation, then after-wait. Update
	/// clamps the latter two to their maxima.
	/// </summary>
	private float animation_time_max;		//!< アニメーション時間.
	private float animation_time_current;	//!< 経過時間.

	private float wait_time_before_max;		//!< アニメーション再生前の待機時間.
	private float wait_time_before_current;	//!< 再生前の経過時間.

	private float wait_time_after_max;		//!< アニメーション再生後の待機時間.
	private float wait_time_after_current;	//!< 再生後の経過時間.

	private Transform	sequacious_target_transform;	//!< 追従するターゲットのTransform.
	/// <summary>
	/// When true, Update copies the followed Transform's position instead of interpolating the
	/// target points.
	/// </summary>
	private bool		is_sequacious_target;			//!< 追従ターゲットがあるか.

	private Vector3 camera_position_first = new Vector3(0f, 0f, 0f);	//!< カメラ初期座標.
	private Vector3 camera_position_last  = new Vector3(0f, 0f, 0f);	//!< カメラ終端点座標.

	private Vector3 target_position_first = new Vector3(0f, 0f, 0f);	//!< ターゲット初期座標.
	private Vector3 target_position_last  = new Vector3(0f, 0f, 0f);	//!< ターゲット終端点座標.

	public MovieController() { }

	/**
	 * カメラをムービーモードにする.
	 * @param	camera_position_first		カメラ初期座標.
	 * @param	camera_position_last		カメラ終端点座標.
	 * @param	target_position_first		ターゲット初期座標.
	 * @param	target_position_last		ターゲット終端点座標
	 * @param	wait_time_before			再生前待機時間.
	 * @param	animation_time_max			アニメーション再生時間.
	 * @param	wait_time_after				再生後待機時間.
	 */
	public void SetMovieAnimation(Vector3 _camera_position_first, Vector3 _camera_position_last, Vector3 _target_position_first, Vector3 _target_position_last, float _wait_time_before, float _animation_time, float _wait_time_after)
	{
		this.camera_position_first = _camera_position_first;
		this.camera_position_last  = _camera_position_last;

		this.target_position_first = _target_position_first;
		this.target_position_last  = _target_position_last;

		this.wait_time_before_max = _wait_time_before;
		this.animation_time_max   = _animation_time;
		this.wait_time_after_max  = _wait_time_after;

		this.wait_time_before_current = 0f;
		this.animation_time_current   = 0f;
		this.wait_time_after_current  = 0f;

		this.sequacious_target_transform = null;
		this.is_sequacious_target        = false;

		// ターゲット設定.
		if( this.target_object == null || this.target_object_transform == null )
		{
			// A new GameObject always carries a Transform, so the lookup below finds it.
			this.target_object = new GameObject();
			this.target_object_transform = this.target_object.GetComponent<Transform>();
		}

		// ターゲット設定.
		float camera_animation_progress = (this.animation_time_max != 0f) ? this.animation_time_current / this.animation_time_max : 0f;
		this.target_object_transform.position = calculate_position(this.target_position_first, this.target_position_last, camera_animation_progress);
	}

	/**
	 * カメラをムービーモードにする(変化するターゲットがあるもの).
	 * @param	camera_position_first		カメラ初期座標.
	 * @param	camera_position_last		カメラ終端点座標.
	 * @param	sequacious_target_transform	動的になるターゲットのTransform
	 * @param	animation_time				アニメーション再生時間.
	 */
	public void SetMovieAnimationWithTargetTransform(Vector3 _camera_position_first, Vector3 _camera_position_last, Transform _sequacious_target_transform, float _animation_time)
	{
		// ターゲットのTransformがなければ何もしない.
		if( null == _sequacious_target_transform ) return;

		// Runs the common setup with no waits and zero target points, then replaces the target
		// position with the followed Transform's.
		this.SetMovieAnimation( _camera_position_first, _camera_position_last, Vector3.zero, Vector3.zero, 0f, _animation_time, 0f );

		// ターゲット位置設定.
		this.is_sequacious_target        = true;
		this.sequacious_target_transform = _sequacious_target_transform;
		this.target_object_transform.position = this.sequacious_target_transform.position;
	}

	/**
	 * ムービーモードに切り替える.
	 * @param	_player_camera	プレイヤーのカメラ設定.
	 */
	public void PlayMovieMode(PlayerCamera _player_camera)
	{
		// When no setup has created target_object, the camera keeps its current target but movie
		// mode still starts.
		this.save_subtarget_rotation_radian_x = _player_camera.rotXRadSubTarget;
		this.save_subtarget_rotation_radian_y = _player_camera.rotYRadSubTarget;

		this.save_target_object = _player_camera.TargetPlayer;

		if( this.target_object != null )
		{
			_player_camera.AttachPlayer( this.target_object );
		}
		 
		IsMovieMode = true;
	}

	/**
	 * ムービーモード終了.
	 */
	public void StopMovieMode()
	{
		IsMovieMode = false;
	}

	/**
	 * カメラ座標取得.
	 */
	public Vector3 GetCameraPosition()
	{
		float camera_animation_progress = 0f;

		if (this.animation_time_max != 0f)
		{
			camera_animation_progress = this.animation_time_current / this.animation_time_max;
		}

		return calculate_position(this.camera_position_first, this.camera_position_last, camera_animation_progress);
	}

	/**
	 * ムービーアニメーション終了確認.
	 */
	public bool IsFinishedMovie()
	{
		if(this.IsMovieMode == false)
		{
			return false;	// ムービーモード中でなければ常にfalse.
		}

		// まず、アニメーションが終了しているかをチェック.
		if( this.is_finished_animation() == false ) return false;

		// Exact equality holds because Update clamps the after-wait timer to its maximum.
		return this.wait_time_after_current == this.wait_time_after_max;
	}

	public bool is_finished_animation()
	{
		// Update clamps the animation timer, so this turns true exactly at the end; with a zero
		// animation time it is true from the start.
		return this.animation_time_current == this.animation_time_max;
	}

	/**
	 * カメラ更新.
	 */
	public void Update()
	{
		if(this.IsMovieMode == false)	return;	// ムービーモード中でなければ処理しない.

		// 再生前.
		this.wait_time_before_current += Time.deltaTime;
		// The animation starts on the frame where the before-wait first exceeds its maximum. For
		// example, with a wait of 1.0 and frames of 0.3, the fourth frame (1.2) also adds its full
		// 0.3 to the animation.
		if(this.wait_time_before_current <= this.wait_time_before_max) return;

		this.animation_time_current += Time.deltaTime;
		if(this.animation_time_current > this.animation_time_max)
		{
			// The clamp keeps progress at most 1 and makes the equality checks reachable.
			this.animation_time_current = this.animation_time_max;
		}

		if(this.is_sequacious_target == true)
		{
			if( null != this.sequacious_target_transform )
			{
				// If the followed Transform becomes null, the target stays at its last copied
				// position.
				this.target_object_transform.position = this.sequacious_target_transform.position;
			}
		}
		else
		{
			// Like GetCameraPosition, a zero-length animation stays at the first position.
			float camera_animation_progress = (this.animation_time_max != 0f) ? this.animation_time_current / this.animation_time_max : 0f;
			this.target_object_transform.position = calculate_position(this.target_position_first, this.target_position_last, camera_animation_progress);
		}

		// 再生後待機.
		if(this.is_finished_animation())
		{
			// The after-wait counts only once the animation has reached its maximum.
			this.wait_time_after_current += Time.deltaTime;
			if(this.wait_time_after_current > this.wait_time_after_max)
			{
				this.wait_time_after_current = this.wait_time_after_max;
			}
		}
	}

	/**
	 * 座標計算をする.
	 */
	private static Vector3 calculate_position(Vector3 _position_first, Vector3 _position_last, float _percentage)
	{
		// The result is first + (last - first) * t on each axis. For example, first (0,0,0), last
		// (10,0,0) and t 0.25 give (2.5,0,0).
		Vector3 after_position = new Vector3((_position_last.x - _position_first.x), (_position_last.y - _position_first.y), (_position_last.z - _position_first.z));

		after_position.x = _position_first.x + after_position.x * _percentage;
		after_position.y = _position_first.y + after_position.y * _percentage;
		after_position.z = _position_first.z + after_position.z * _percentage;

		return after_position;
	}

	/**
	 * ムービーモード設定.
	 */
	public bool IsMovieMode { get; private set; }

	/**
	 * ムービーモード解除前の対象角度を記録したもの (プレイヤーの十字キーで動かした角度).
	 */
	public float save_subtarget_rotation_radian_x { get; private set; }

	/**
	 * ムービーモード解除前の対象角度を記録したもの (プレイヤーの十字キーで動かした角度).
	 */
	public float save_subtarget_rotation_radian_y { get; private set; }

	/// <summary>
	/// Holds the camera's TargetPlayer as captured by PlayMovieMode.
	/// </summary>
	public GameObject save_target_object{ get; private set; }
}
