/*
 * Absorbs a correction offset for an enemy's position and feeds it into the per-frame move vector
 * gradually instead of jumping. Initialize or ReviseOfTaskEnd set the offset and AddDifference
 * adds to it. Each Update moves up to 600 units per second along X and Z into move_vec. When the
 * offset is too large, has lasted too long, or is growing, Update instead adds the whole offset at
 * once and returns true.
 */
using UnityEngine;

public class EnemyPositionRevising {
	private Vector3 location_difference = Vector3.zero;
	private const float REVISING_SPEED = 600f;
	/// <summary>
	/// Squared so it can be compared with sqrMagnitude: the offset warps once it exceeds 1500
	/// units.
	/// </summary>
	private const float WARP_DISTANCE  = 1500.0f * 1500.0f;
	private const float REVISING_GRACE_TIME = 8.0f;
	private const float REVISING_GRACE_TIME2 = 3.0f;
	private float revising_timer;
	private float first_revising_distance;

	Vector3 server_last_pos = Vector3.zero;

	public EnemyPositionRevising() {
		clear( Vector3.zero );
	}

	public Vector3 LocationDifference { get { return location_difference; } }

	public void AddDifference( Vector3 _diff ){
		location_difference += _diff;
	}

	public void clear( Vector3 _vec ) {
		location_difference = _vec;
		revising_timer = 0.0f;
		first_revising_distance = 0.0f;
	}

	public void Initialize( Vector3 _vec, Vector3 _last_pos ){
		clear( _vec );
		server_last_pos = _last_pos;
	}

	private bool too_long { get { return location_difference.sqrMagnitude > WARP_DISTANCE; } }

	private bool too_late { get { return revising_timer > REVISING_GRACE_TIME; } }

	private bool not_approach( float _distance ) {
		bool result = false;

		// The distance passed in is the squared length, so the 100 margin is added to a squared
		// value. After the single comparison the stored distance is zero and the timer is no
		// longer zero, so later calls return false until the next clear.
		if( revising_timer == 0.0f ) {
			// クリア直後ならば、距離を記憶。
			first_revising_distance = _distance;
		} else if( revising_timer > REVISING_GRACE_TIME2 ) {
			// 3秒以上経過したら、記憶した距離と比較する。
			result = first_revising_distance > 0.0f 
				    && _distance > first_revising_distance + 100f;

			// 一度判定を行ったら記憶はクリア。記憶を更新する。
			first_revising_distance = 0.0f;
		}
		return result;
	}

	public bool Update( ref Vector3 move_vec ) {
		float distance = location_difference.sqrMagnitude;
		// The checks short-circuit, so not_approach runs only when neither other condition holds;
		// the warp adds Y as well, while the gradual path below moves only X and Z.
		if( too_long || too_late || not_approach(distance) ) {
			move_vec = move_vec + location_difference;
			clear( Vector3.zero );
			return true;
		}

		// 移動vec を取得
		float mv = REVISING_SPEED * Time.deltaTime;

		// X 軸
		if( Mathf.Abs( location_difference.x ) <= mv ) {
			// At 60 fps mv is about 10, so an X offset of 25 is fed in over three frames: 10, 10,
			// then the remaining 5.
			move_vec.x += location_difference.x;
			location_difference.x = 0.0f;
		} else {
			move_vec.x += mv * Mathf.Sign( location_difference.x );
			location_difference.x -= mv * Mathf.Sign( location_difference.x );
		}

		// Z 軸
		if( Mathf.Abs( location_difference.z ) <= mv ) {
			move_vec.z += location_difference.z;
			location_difference.z = 0.0f;
		} else {
			move_vec.z += mv * Mathf.Sign( location_difference.z );
			location_difference.z -= mv * Mathf.Sign( location_difference.z );
		}

		// 補正が残っていたら、補正用タイマーを加算
		if( location_difference.x != 0.0f || location_difference.z != 0.0f ) {
			revising_timer += Time.deltaTime;
		} else {
			// 補正完了
			clear( Vector3.zero );
		}
		return false;
	}

	/// <summary>
	/// Restarts correction toward the position stored by Initialize; without an earlier Initialize
	/// call that position is zero.
	/// </summary>
	public void ReviseOfTaskEnd( Vector3 _position ){
		clear( server_last_pos - _position );
	}
}
