/*
 * Computes a bullet's next position and rotation for each ballistic type and returns them as a
 * BulletMoveResult. The class holds no fields, so the caller must keep the state and pass it back
 * every frame: the launch pose, the current pose, the elapsed time and the delta time. Move
 * dispatches on the type. Straight and homing flights step forward from the current pose by speed
 * times delta time. Parabola, curve and curvature flights compute the pose directly from the
 * launch pose and elapsed time. Slave, look-target, look-horizon and warp place or turn the bullet
 * directly. All homing paths turn through RotateTowards at SECOND_CORRECT_DEGREE per second times
 * a rate.
 */
using UnityEngine;

/// <summary>
/// Class of bullet move calclation.
/// </summary>
public class BulletMoveCalculator
{
    /// <summary> Homing enable with visibility's z-range angle. </summary>
    private const float HAS_VISIBILITY_HOMING_RANGE_ANGLE = 160.0f;

    /// <summary> Homing enable dot with visibility. </summary>
    private const float HAS_VISIBILITY_HOMING_ENABLE_DOT = (180f - HAS_VISIBILITY_HOMING_RANGE_ANGLE) / 180f;

    /// <summary> Homing disable distance. If distance to target less than this length, disable homing. </summary>
    private const float HOMING_DISABLE_DISTANCE_SQR = 100f;

    /// <summary> Corrected rotation second speed. </summary>
    private const float SECOND_CORRECT_DEGREE = 90f;	// 90度/s 回転できる

    /// <summary> Launch angle. </summary>
    private const float LAUNCH_ANGLE = -30.0f;

    /// <summary> Launch homing begin time [s]. </summary>
    private const float LAUNCH_HOMING_BEGIN_SEC = 0.15f;
    /// <summary> Launch homing target time [s]. </summary>
    private const float LAUNCH_HOMING_TARGET_SEC = 0.3f;

    /// <summary> Launch homing rate. </summary>
    private const float LAUNCH_HOMING_RATE = 0.8f;
    /// <summary> Launch homing target rate. </summary>
    private const float LAUNCH_HOMING_TARGET_RATE = 20.0f / 3.0f;

    /// <summary>
    /// Turn rates in degrees per second for curve(). The negative values make the yaw angle
    /// decrease over time. For example, -360 turns a full circle in one second.
    /// </summary>
    private const float CURVE_POWER_VERY_LOW	= -180.0f;
    private const float CURVE_POWER_LOW			= -360.0f;
    private const float CURVE_POWER_MIDDLE		= -720.0f;
    private const float CURVE_POWER_HIGH		= -1440.0f;

    /// <summary>
    /// Peak height above the launch point for Curvature_Near.
    /// </summary>
    private const float CURVATURE_NEAR_HEIGHT			= 200f;
    /// <summary>
    /// Rise time and fall time in seconds. Each Near/Center/Far pair sums to 1, so the bullet is
    /// back at launch height (relative to its begin frame) at 1 s.
    /// </summary>
    private const float CURVATURE_NEAR_ELEVATE_TIME		= 0.1f;
    private const float CURVATURE_NEAR_DOWN_TIME		= 0.9f;

    /// <summary>
    /// Peak height for Curvature_Center; it reaches 500 at 0.5 s and falls back over the next 0.5
    /// s.
    /// </summary>
    private const float CURVATURE_CENTER_HEIGHT			= 500f;
    private const float CURVATURE_CENTER_ELEVATE_TIME	= 0.5f;
    private const float CURVATURE_CENTER_DOWN_TIME		= 0.5f;

    /// <summary>
    /// Peak height for Curvature_Far; the slow 0.9 s rise is followed by a quick 0.1 s drop.
    /// </summary>
    private const float CURVATURE_FAR_HEIGHT			= 200f;
    private const float CURVATURE_FAR_ELEVATE_TIME		= 0.9f;
    private const float CURVATURE_FAR_DOWN_TIME			= 0.1f;

	/// <summary>
	/// Used only in parabola(), where the drop term is the square of (0.5 * elapsed * 98).
	/// </summary>
	private const float PARABOLA_GRAVITY = 98;

    /// <summary>
    /// Constructer.
    /// </summary>
    public BulletMoveCalculator()
    {
        // none.
    }

    /// <summary>
    /// Move bullet.
    /// </summary>
    /// <param name="_ballisitic_type">弾道タイプ</param>
    /// <param name="_speed">弾道速度</param>
    /// <param name="_begin_pos">発射した場所</param>
    /// <param name="_begin_rotation">向き</param>
    /// <param name="_current_pos">現在位置</param>
    /// <param name="_current_rotation">現在の回転</param>
    /// <param name="_elapsed_time">発射してからの経過時間</param>
    /// <param name="_delta_time">deltaTime</param>
    /// <param name="_target_pos">ターゲット位置</param>
    /// <param name="_owner_root">Owner root.</param>
    /// <param name="_begin_front_offet_pos">Begin front offet position.</param>
    /// <param name="_begin_front_offset_rotate">Begin front offset rotate.</param>
    public static BulletMoveResult Move(
        BallisticType	_ballisitic_type, 
        float			_speed, 
        Vector3			_begin_pos, 
        Quaternion		_begin_rotation, 
        Vector3			_current_pos, 
        Quaternion		_current_rotation,
        float			_elapsed_time, 
        float			_delta_time, 
        Vector3			_target_pos,
        Transform		_owner_root,
        Vector3 		_begin_front_offet_pos,
        Quaternion		_begin_front_offset_rotate
    )
    {
        // 球の移動をする
        if (BallisticTypeUtility.IsHoming(_ballisitic_type)) {
            // 球にホーミング性能を追加する
            float hr = BallisticTypeUtility.HomingRate(_ballisitic_type);
            // Types for which IsHoming is true take this branch and never reach the switch below,
            // whatever their enum value.
            bool  hg = BallisticTypeUtility.IsHomingVisibility(_ballisitic_type);
            return homing(_speed, _current_pos, _current_rotation, _delta_time, _target_pos, hr, hg);
        }

        // Any type not matched here falls through to straight() at the end of Move.
        switch (_ballisitic_type)
        {
        // ホーミング
        case BallisticType.LaunchHoming:
            // Needs _begin_rotation as the fallback heading when the target vector is zero.
            return launch_homing(_speed, _current_pos, _current_rotation, _elapsed_time, _delta_time, _target_pos, _begin_rotation);

        // 直線移動
        case BallisticType.Straight:
            return straight(_speed, _current_pos, _current_rotation, _delta_time);

        // 放物線
        case BallisticType.Parabola:
            // Parabola ignores _current_pos and recomputes the whole offset from _begin_pos each
            // frame.
            return parabola(_speed, _begin_pos, _begin_rotation, _current_rotation, _elapsed_time);

        // 射出者に追従する
        case BallisticType.Slave:
            // _current_pos and _current_rotation are only returned unchanged when there is no
            // owner.
            return slave(_owner_root, _begin_front_offet_pos, _begin_front_offset_rotate, _current_pos, _current_rotation);

        // わずかにカーブする
        case BallisticType.Curve_VeryLow:
            // All four curve variants differ only in the turn rate in degrees per second.
            return curve(CURVE_POWER_VERY_LOW, _speed, _elapsed_time, _begin_pos, _begin_rotation);
        case BallisticType.Curve_Low:
            return curve(CURVE_POWER_LOW, _speed, _elapsed_time, _begin_pos, _begin_rotation);
        case BallisticType.Curve_Middle:
            return curve(CURVE_POWER_MIDDLE, _speed, _elapsed_time, _begin_pos, _begin_rotation);
        case BallisticType.Curve_High:
            return curve(CURVE_POWER_HIGH, _speed, _elapsed_time, _begin_pos, _begin_rotation);

        // ターゲットを目で追う
        case BallisticType.LookTarget:
            // Only the rotation changes; the position stays at _current_pos.
            return look_target(_current_pos, _target_pos, _current_rotation);

        // 曲線移動1
        case BallisticType.Curvature_Near:
			// Curvature variants differ in rise time, fall time and peak height; _speed sets
			// forward distance per second.
			return curvature(CURVATURE_NEAR_ELEVATE_TIME, CURVATURE_NEAR_DOWN_TIME, CURVATURE_NEAR_HEIGHT, _speed, _begin_pos, _begin_rotation, _elapsed_time, _current_pos);
		case BallisticType.Curvature_Center:
			return curvature(CURVATURE_CENTER_ELEVATE_TIME, CURVATURE_CENTER_DOWN_TIME, CURVATURE_CENTER_HEIGHT, _speed, _begin_pos, _begin_rotation, _elapsed_time, _current_pos);
		case BallisticType.Curvature_Far:
			return curvature(CURVATURE_FAR_ELEVATE_TIME, CURVATURE_FAR_DOWN_TIME, CURVATURE_FAR_HEIGHT, _speed, _begin_pos, _begin_rotation, _elapsed_time, _current_pos);

        // 接近攻撃みたいな弾
        case BallisticType.LookHorizon:
            // The bullet stays at its launch point with a yaw-only rotation.
            return look_horizon(_begin_pos, _begin_rotation);

        // 出現タイプ
        case BallisticType.WarpTarget:
            // The bullet is placed at the target immediately, keeping the launch rotation.
            return warp_taget(_begin_rotation, _target_pos);
        }

        // デフォルトは direct　打ち出した方向に直線移動する
        return straight(_speed, _current_pos, _current_rotation, _delta_time);
    }

    /// <summary>
    /// 直線的に移動する
    /// </summary>
    private static BulletMoveResult straight(float _speed, Vector3 _current_pos, Quaternion _current_rotation, float _delta_time)
    {
        // 回頭なし
        Vector3     vec = _current_rotation * Vector3.forward * _speed * _delta_time;
        // The heading is never changed, so the bullet keeps flying along whatever rotation it
        // already has.
        Quaternion  rot = _current_rotation;

        return new BulletMoveResult(_current_pos + vec, rot);
    }

	/// <summary>
	/// 放物線移動
    /// </summary>
    private static BulletMoveResult parabola(float _speed, Vector3 _begin_pos, Quaternion _begin_rotation, Quaternion _current_rotation, float _elapsed_time)
    {
        // eulerAngles.x is 0..360, so nose-up 30° reads as 330; negating gives -330°, and since
        // sin(-330°)=0.5 and cos(-330°)≈0.866 the result is the same as for +30°.
        float angle = Mathf.Deg2Rad * (-_begin_rotation.eulerAngles.x);
        // myz is the horizontal distance travelled and myy the height, both measured from the
        // launch point at elapsed time t.
        float myz   = _speed * Mathf.Cos(angle) * _elapsed_time;
		float myy   = _speed * Mathf.Sin(angle) * _elapsed_time - Mathf.Pow(0.5f * _elapsed_time * PARABOLA_GRAVITY, 2);

		// Only the launch yaw is applied, so the launch pitch enters through myy/myz and the
		// launch roll is not applied to the offset.
		Vector3 vec = Quaternion.Euler(0, _begin_rotation.eulerAngles.y, 0) * new Vector3(0, myy, myz);

		Quaternion rot = _current_rotation;
        // At elapsed time 0 the offset is zero and LookRotation would have no direction, so the
        // previous rotation is kept.
        if (vec != Vector3.zero) {
			// The bullet faces along the whole offset from the launch point, not along its
			// momentary velocity; the launch roll is then added back on z.
			Vector3 toTargetAngle = Quaternion.LookRotation(vec).eulerAngles;
			rot = Quaternion.Euler(toTargetAngle.x, toTargetAngle.y, toTargetAngle.z + _begin_rotation.eulerAngles.z);
		}

		return new BulletMoveResult(_begin_pos + vec, rot);
    }

    /// <summary>
    /// ホーミング補正の回転を計算する.
    /// </summary>
    private static Quaternion calc_homing_rotation(Quaternion _current_rotation, Vector3 _vec_target, float _delta_time, float _homing_rate)
    {
        // When the target vector is zero the bullet turns toward the identity rotation (world
        // forward).
        Quaternion target_rotation = Quaternion.identity;
        // Turn step is 90°/s * delta * rate; e.g. rate 2 and delta 0.02 s allow at most 3.6° this
        // frame.
        if (_vec_target != Vector3.zero) {
            target_rotation = Quaternion.LookRotation(_vec_target);
        }

        // 回転させる
        return Quaternion.RotateTowards(_current_rotation, target_rotation, SECOND_CORRECT_DEGREE * _delta_time * _homing_rate);
    }

    /// <summary>
    /// ホーミング補正の回転を計算する(x軸のみ)
    /// </summary>
    private static Quaternion calc_homing_rotation_vertical(Quaternion _current_rotation, Vector3 _vec_target, float _delta_time, float _homing_rate)
    {
        // 垂直方向のみ
        Vector3 target_angles = Quaternion.LookRotation(_vec_target).eulerAngles;
        // Only the target's pitch is kept from the look rotation.
        target_angles.y = 0f;
        target_angles.z = 0f;
        Quaternion target_rotation = Quaternion.Euler(target_angles);
        {
            // 現在垂直角度は保持
            Vector3 current_euler = _current_rotation.eulerAngles;
            // The current yaw and roll are combined with the target's pitch, so RotateTowards
            // mainly corrects pitch.
            current_euler.x = 0f;
            target_rotation = Quaternion.Euler(current_euler) * target_rotation;
        }
        // 回転させる
        return Quaternion.RotateTowards(_current_rotation, target_rotation, SECOND_CORRECT_DEGREE * _delta_time * _homing_rate);
    }

    /// <summary>
    /// ホーミング補正の回転を計算する(y軸のみ)
    /// </summary>
    private static Quaternion calc_homing_rotation_horizontal(Quaternion _current_rotation, Vector3 _vec_target, float _delta_time, float _homing_rate)
    {
        // 水平方向のみ
        Vector3 target_angles = Quaternion.LookRotation(_vec_target).eulerAngles;
        // Only the target's yaw is kept from the look rotation.
        target_angles.x = 0f;
        target_angles.z = 0f;
        Quaternion target_rotation = Quaternion.Euler(target_angles);
        {
            // 現在も水平角度は保持
            Vector3 current_euler = _current_rotation.eulerAngles;
            // The current pitch and roll are combined with the target's yaw, so RotateTowards
            // mainly corrects yaw.
            current_euler.y = 0f;
            target_rotation = Quaternion.Euler(current_euler) * target_rotation;
        }
        // 回転させる
        return Quaternion.RotateTowards(_current_rotation, target_rotation, SECOND_CORRECT_DEGREE * _delta_time * _homing_rate);
    }

    /// <summary>
    /// ターゲットに向きを補正しながら飛行する。
    /// </summary>
	private static BulletMoveResult homing(
		float _speed, 
		Vector3 _current_pos, 
		Quaternion _current_rotation, 
		float _delta_time, 
		Vector3 _target_pos, 
		float _homing_rate, 
		bool  _has_visibility
		)
    {
        Quaternion rotate = _current_rotation;

        // Closer than sqrt(100) = 10 units, the heading is left as it is.
        Vector3 target_vec = _target_pos - _current_pos;

        // ターゲットが一定以下に近いときは、ホーミングしない.
        if (target_vec.sqrMagnitude > HOMING_DISABLE_DISTANCE_SQR)
        {
			// visibility判定を使用した場合
			bool do_homing = true;
			// The enable dot is (180 - 160) / 180 ≈ 0.111, so homing stops once the target is more
			// than about 83.6° off the bullet's forward axis.
			if (_has_visibility) {
				// ターゲットへの向きと弾の正面方向の内積
				float dot = Vector3.Dot(rotate * Vector3.forward, target_vec.normalized);
				// ターゲットが視認可能な範囲内いるかどうか
				if (dot < HAS_VISIBILITY_HOMING_ENABLE_DOT) {
					// ターゲットが外側にいる場合はホーミグしない
					do_homing = false;
				}
			}

			// With do_homing false the bullet keeps flying straight along its current heading.
			if (do_homing) {
				// ホーミング補正
				rotate = calc_homing_rotation(_current_rotation, target_vec, _delta_time, _homing_rate);
			}
        }

        // 移動量を計算する
        Vector3 vec = rotate * Vector3.forward * _speed * _delta_time;

        // LookRotation(vec) rebuilds the rotation with world up, so any roll is dropped. With zero
        // speed or zero delta time the vector is zero and the homing turn is discarded too.
        Quaternion out_rot = _current_rotation;
        if (vec != Vector3.zero)
        {
            out_rot = Quaternion.LookRotation(vec);
        }
        return new BulletMoveResult(_current_pos + vec, out_rot);
    }

    /// <summary>
    /// ランチャーやディーゼルで使用する。
    /// 発射直後は、天高く、水平にホーミングする。
    /// </summary>
    private static BulletMoveResult launch_homing(
        float           _speed, 
        Vector3         _current_pos, 
        Quaternion      _current_rotation, 
        float           _elapsed_time, 
        float           _delta_time,
        Vector3         _target_pos,
        Quaternion      _begin_rotation
    )
    {
        // ターゲットへの向きを求める
        Vector3 target_vec = _target_pos - _current_pos;

        // ホーミングで回頭
        Quaternion rotate = calc_homing_rotation(_current_rotation, target_vec, _delta_time, LAUNCH_HOMING_RATE);

        // round_sec is the elapsed time at the start of this frame, so each phase boundary is
        // tested against when the frame began.
        float round_sec = _elapsed_time - _delta_time;
        bool launch = false;
        // During the first 0.15 s the pitch is forced to -30° (nose up in Unity), while the yaw
        // still follows the 0.8-rate homing turn at 72°/s.
        if (round_sec < LAUNCH_HOMING_BEGIN_SEC)
        {
            Vector3 ea = rotate.eulerAngles;
            ea.x = LAUNCH_ANGLE;
            rotate.eulerAngles = ea;
            launch = true;
        }

        // 天高く飛ぶのが終わった場合、早めに水平ホーミングを開始する
        if (round_sec >= LAUNCH_HOMING_BEGIN_SEC && round_sec < LAUNCH_HOMING_TARGET_SEC) {
            // 水平方向と垂直方向に分けてホーミング
            rotate = calc_homing_rotation_horizontal(rotate, target_vec, _delta_time, LAUNCH_HOMING_TARGET_RATE);
            // From 0.15 s to 0.3 s, yaw and then pitch each turn at up to 90 * 20/3 = 600°/s.
            // After 0.3 s only the 72°/s turn above applies.
            rotate = calc_homing_rotation_vertical(rotate, target_vec, _delta_time, LAUNCH_HOMING_TARGET_RATE);
        }

        Vector3 vec = Vector3.zero;
        Quaternion out_rotate = _current_rotation;
        // A zero target vector outside the launch phase falls back to the launch heading. During
        // the launch phase the forced-pitch rotation is still used.
        if (!launch && Vector3.zero == target_vec) {
            // ターゲットが画面外になる場合は、その向きに飛んで行く.
            vec = _begin_rotation * Vector3.forward * _speed * _delta_time;
        } else {
            vec = rotate * Vector3.forward * _speed * _delta_time;
        }

        // With zero speed or zero delta time the current rotation is kept.
        if (vec != Vector3.zero) {
            // LookRotation drops roll, so the output always has world up.
            out_rotate = Quaternion.LookRotation(vec);
        }
        return new BulletMoveResult(_current_pos + vec, out_rotate);
    }

    /// <summary>
    /// 射出者のrootをもとに移動する.
    /// </summary>
    private static BulletMoveResult slave(
        Transform _owner_root, 
        Vector3 _front_offset_pos, 
        Quaternion _front_offset_rot,
        Vector3 _current_position, 
        Quaternion _current_rotation
    )
    {
        // Without an owner the bullet keeps its current pose.
        if (null == _owner_root) {
            return new BulletMoveResult(_current_position, _current_rotation);
        }

        // Only the owner's yaw is used, so owner pitch and roll never tilt the offset.
        Quaternion q = Quaternion.Euler(0, _owner_root.rotation.eulerAngles.y, 0);

        // secondary_effectの座標も飛ばす為、座標は固定
        float sy = _front_offset_pos.y; // 倍率はつかけたくないので、退避
        // The offset height is kept out of the rotation and restored afterward. For example,
        // offset (0,1,2) with owner yaw 90° becomes (2,1,0).
        _front_offset_pos.y = 0;
        _front_offset_pos = q * _front_offset_pos;
        _front_offset_pos.y = sy;		// 倍率はつかけたくないので、復帰

        // root
        Vector3 out_pos = (_owner_root).position + _front_offset_pos;

        // 補正
        Quaternion out_rot = _front_offset_rot * q;

        return new BulletMoveResult(out_pos, out_rot);
    }

    /// <summary>
    /// 水平方向にカーブを描きながら進む
    /// 名称と威力の割にほとんど曲がらない
    /// </summary>
    private static BulletMoveResult curve(float _rotate_power_sec, float _speed, float _elapsed_time, Vector3 _begin_pos, Quaternion _begin_rotate)
    {
        // The bullet moves on a circle of radius _speed around _begin_pos. angle is the position
        // on that circle, e.g. Curve_VeryLow at t = 0.5 s gives -90°.
        float angle = _rotate_power_sec * _elapsed_time;
        // The facing is 90° behind the position angle, which is the circle's tangent. At t = 0.5 s
        // in the example above it is yaw -180°.
        Quaternion out_rotate = Quaternion.Euler(0.0f, -SECOND_CORRECT_DEGREE + angle, 0.0f);
        Quaternion angle_rotate = _begin_rotate * out_rotate;

        float radian = angle * Mathf.Deg2Rad;
        // The offset always has length _speed; at -90° it is (-_speed, 0, 0) before the launch
        // rotation is applied.
        float x = Mathf.Sin(radian) * _speed;
        float z = Mathf.Cos(radian) * _speed;
        Vector3 vec = new Vector3(x, 0.0f, z);
        vec = _begin_rotate * vec;
        Vector3 pos = _begin_pos + vec;

        return new BulletMoveResult(pos, angle_rotate);
    }

    /// <summary>
    /// ターゲット位置を見続ける
    /// </summary>
    private static BulletMoveResult look_target(Vector3 _current_pos, Vector3 _target_pos, Quaternion _current_rot)
    {
        // Equal positions would give LookRotation a zero vector, so the current rotation is
        // returned instead.
        if (_current_pos == _target_pos) {
            return new BulletMoveResult(_current_pos, _current_rot);
        }
        Vector3 look_target_vec = _target_pos - _current_pos;
        Quaternion new_rot = Quaternion.LookRotation(look_target_vec);
        return new BulletMoveResult(_current_pos, new_rot);
    }

    /// <summary>
    /// 曲がりながら打ち上がる弾(予定地点に向かって飛ばす事)
    /// ホーミングではない為、損害を受けることはない
    /// </summary>
    private static BulletMoveResult curvature(float _elevate_time, float _fall_time, float _max_height, float _speed, Vector3 _begin_position, Quaternion _begin_rotation, float _elapsed_time, Vector3 _current_pos)
    {
        // 高さ
        float height = 0f;
        // Height rises linearly to the peak. For example, Near at t = 0.05 s gives 200 * 0.5 =
        // 100.
        if (_elapsed_time <= _elevate_time) {
            // 上昇している
            float rate = _elapsed_time / _elevate_time;
            height = _max_height * rate;
        } else {
            // 下降している
            height = _max_height;
            // After the peak, height falls linearly at max/fall_time per second. For example, Near
            // at t = 0.55 s gives 200 - (200/0.9) * 0.45 = 100. Height keeps decreasing below zero
            // after the fall time ends.
            float dec_sec = _elapsed_time - _elevate_time;
            float fall_speed = -(_max_height / _fall_time);
            float current_fall_height = fall_speed * dec_sec;
            height = height + current_fall_height;
        }
        // 距離
        float distance = _speed * _elapsed_time;

        // The height and forward distance are expressed in the launch frame, so launch pitch and
        // yaw tilt the arc.
        Vector3 relative_pos = new Vector3(0f, height, distance);
        relative_pos = _begin_rotation * relative_pos;

        // 現在位置
        Vector3 out_position = _begin_position + relative_pos;

        // ターゲットを見続ける
        Vector3 rotate_euler = Quaternion.LookRotation(out_position - _current_pos).eulerAngles;
        // The bullet faces along this frame's step from _current_pos to the new position, with the
        // launch roll added on z.
        Quaternion rotate = Quaternion.Euler(rotate_euler.x, rotate_euler.y, rotate_euler.z + _begin_rotation.eulerAngles.z);

        return new BulletMoveResult(out_position, rotate);
    }

    /// <summary>
    /// 打ち上げ時の向きを保持したまま水平移動する
    /// </summary>
    private static BulletMoveResult look_horizon(Vector3 _begin_pos, Quaternion _begin_rotation)
    {
        // 焼く時の向きを保持
        Vector3 out_rot_euler = _begin_rotation.eulerAngles;
        // Pitch and roll are removed, so the bullet faces the launch yaw on the horizontal plane.
        out_rot_euler.x = 0;
        out_rot_euler.z = 0;
        Quaternion out_rot = Quaternion.Euler(out_rot_euler);
        return new BulletMoveResult(_begin_pos, out_rot);
    }

    /// <summary>
    /// 打ち上げ時の向きを保持しつつ、ターゲット地点に直接飛ばす
    /// </summary>
    private static BulletMoveResult warp_taget(Quaternion _begin_rotation, Vector3 _target_pos)
    {
        return new BulletMoveResult(_target_pos, _begin_rotation);
    }
}
