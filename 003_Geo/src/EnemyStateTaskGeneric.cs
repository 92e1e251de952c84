/*
 * Runs one enemy action as a sequence of parts built from the action data. Create sizes the parts
 * to the distance to the destination, then starts part 0. A part ends in
 * last_process_changed_next_part and the next one starts in first_process_changed_next_part,
 * triggered by an animation end, a landing, a loop timeout or a Loop_End request. Run drives the
 * current loop part each frame and, for timed moves, stops the enemy near the target or when it
 * keeps drifting away. Attack actions whose second part loops forward instead stop after covering
 * the measured distance.
 */
using System;
using UnityEngine;
using Geo.Common.GameParameter;
using Geo.Common.Enemy;

/// EnemyStateTask impliment class. This case, runs simple generic task.
public class EnemyStateTaskGeneric : EnemyStateTask {
	#region adjust value
	/// <summary>
	/// Create turns the enemy toward the target only when the heading differs by at least this many
	/// degrees.
	/// </summary>
	private const float THRESHOLD_ADJUST_DEGREE							= 5.0f;
	private const float REACHING_DIST									= 40.0f;
	/// <summary>
	/// Compared against squared XZ distances, so 40 becomes 1600 and no square root is needed on
	/// each frame.
	/// </summary>
	private const float THRESHOLD_REACHING_DISTANCE_SQR					= REACHING_DIST * REACHING_DIST; // 40m * 40m.
	/// <summary>
	/// Together with ALLOW_SEPARATING_TIMES, this limits how long the enemy may keep drifting away
	/// from the target before the move stops. The limit is the summed growth in distance or the
	/// count of growing frames, whichever is hit first.
	/// </summary>
	private const float THRESHOLD_INTEGRAL_SEPARATE_DIST				= 200.0f;
	private const int ALLOW_SEPARATING_TIMES							= 8;

	/// <summary>
	/// Scales the extra forward push applied on each frame that the distance grows.
	/// </summary>
	private const float MULTIPLY_CLOSING_DIST							= 1.5f;

	/// <summary>
	/// Turns the remaining XZ distance into a speed when the next step would overshoot the target.
	/// </summary>
	private const float GAME_DEFINE_M_INVERSE							= 0.01f;


	private float integral_separate_dist								= 0.0f;
	private int separating_count										= 0;

	private bool enabled_actiontime										= false;
	/// <summary>
	/// Last squared XZ distance to the target, and zero disables the drifting check. Create fills
	/// it only when action time is on and the target is not at the enemy's position.
	/// </summary>
	private float target_xzdist_sqr										= 0.0f;

	/// <summary>
	/// Set only for attack actions whose second part is LoopForward. target_distance is the XZ
	/// distance at creation, and integral_distance sums the XZ movement of each frame until it
	/// reaches that distance.
	/// </summary>
	private bool is_loop_attack_state;
	private float target_distance;
	private float integral_distance;
	private bool is_check_distance;
	private Vector3 prev_enemy_position;
	#endregion adjust value

	#region instance enviroment
	/// <summary>
	/// Destination, or the param's target position when no destination is given; the stop check in
	/// Run measures against it.
	/// </summary>
	private Vector3 target_position										= Vector3.zero;
	#endregion instance enviroment

	/// <summary>
	/// The base class keeps its handler private, so this class holds its own reference for
	/// animation time, rotation and clip length.
	/// </summary>
	private EnemyStateHandler handler									= null;

	private EnemyStateTaskGeneric( EnemyStateHandler _handler, EnemyStateParam _param ) : base( _handler, _param ) {
		this.enabled_actiontime		= _param.IsAvailableActionTime;

		// Setting TargetPosition to member.
		if( !_param.TryGetDestination( out target_position ) ) {
			target_position = _param.TargetPosition;
		}

		this.handler = _handler;
	}

	/// <summary>
	/// Magnification of the current part: reset to 1 at every part start and taken from the part
	/// only for MoveForward, Rotate and Jump.
	/// </summary>
	public float MVMagnification {
		get {
			return this.mv_magnification;
		}
	}

	/// <summary>
	/// Returns null when the handler, the param, the action data or the built part data is missing.
	/// </summary>
	public static EnemyStateTaskGeneric Create( EnemyStateHandler _handler, EnemyStateParam _param ) {
		if( _handler == null || _param == null ) return null;

		EnemyTaskData task_data	= _handler.GetActionData( _param.ActionId );
		if( task_data == null ) return null;

		var target_xzdist_sqr	= 0.0f;

		// Before the parts are built, the enemy is snapped to face the target on the XZ plane. The
		// squared XZ distance is kept as the starting value for the drifting check.
		if( _param != null && _param.IsAvailableActionTime ) {
			Vector3 v_enemy2target = _param.TargetPosition - _handler.GetEnemyPosition();
			if( v_enemy2target != Vector3.zero ) {
				v_enemy2target.y			= 0.0f;
				target_xzdist_sqr			= v_enemy2target.sqrMagnitude;

				float rot_y_degree				= Neumann.XZVectorToRotateYAngle( v_enemy2target );
				float diff_y					= rot_y_degree - _handler.EnemyRotation;
				if( THRESHOLD_ADJUST_DEGREE <= Math.Abs( diff_y ) ) _handler.DirectRotateY_Degree( diff_y );
			}
		}

		// Build data.
		var process_part			= create_part_detail( task_data, _param, _handler.GetEnemyPosition(), _handler.EnemyPopId, _handler.modelScale );
		if( process_part == null ) return null;

		var this_obj			= new EnemyStateTaskGeneric( _handler, _param );

		var b_ret				= this_obj.setting_part_data( process_part );
		if( !b_ret ) return this_obj;

		this_obj.target_xzdist_sqr = target_xzdist_sqr;

		// Only attack actions whose second part is LoopForward use the covered-distance stop in
		// Run; all others use the timed stop.
		var b_loop_attack_temp	= check_have_loop_part( process_part, _param );
		this_obj.set_is_loop_action( b_loop_attack_temp );

		if( b_loop_attack_temp ) {
			this_obj.calc_target_move_distance( _handler, _param );
		}

		return this_obj;
	}

	/// <summary>
	/// Sizes each part to the XZ distance to the destination divided by model scale, and a
	/// non-positive scale makes that distance zero. Example: 2000 units away with scale 2 gives
	/// 1000.
	/// </summary>
	private static EnemyGenericTaskPartDetail[] create_part_detail( EnemyTaskData _task_data, EnemyStateParam _param, Vector3 _current_position, int _popId, float _model_scale ) {
		if( _task_data == null || _task_data.actionDataSets == null || _task_data.actionDataSets.Length == 0 ) {
			return null;
		}

		var task_parts					= _task_data.actionDataSets;
		EnemyGenericTaskPartDetail[] result_details	= null;
		result_details					= new EnemyGenericTaskPartDetail[task_parts.Length];

		Vector3 v_target				= Vector3.zero;
		if( !_param.TryGetDestination( out v_target ) ) {
			v_target					= _param.TargetPosition;
		}
		v_target						-= _current_position;
		v_target.y						=  0.0f;
		float reciprocal_model_scale	= 0.0f;
		if( 0.0f < _model_scale ) {
			reciprocal_model_scale		= 1.0f / _model_scale;
		}
		float distinate					= v_target.magnitude * reciprocal_model_scale;	// Global cube scale inverce.

		Vector3 v_move_sum				= Vector3.zero;
		// Loop parts are skipped because their travel depends on loop time; the remaining parts
		// sum their fixed animation travel.
		for( int i = 0; i < task_parts.Length; i++ ) {
			EnemyActionPartData src_part	= task_parts[i];
			if( src_part.partType == EnemyActionPartType.LoopForward ) {
				continue;		// Action move is facter.
			}
			v_move_sum						+=	src_part.animationMove;
		}

		// Distance left for the loop parts after the fixed parts, e.g. 1000 minus 400 of fixed
		// travel leaves 600. When the fixed travel overshoots, say 400 against 300, nothing is
		// left and scale_ice becomes 0.75 to shrink the fixed moves.
		float REMAIN_TIME				= distinate - v_move_sum.z;
		float scale_ice					= 1.0f;
		if( REMAIN_TIME < 0.0f ) {
			REMAIN_TIME					= 0.0f;
			// If remain is get minus value. Check fit to target speed.
			if( 0.0f < v_move_sum.z ) {
				scale_ice = distinate / v_move_sum.z;
			}
		}

		for( int i = 0; i < result_details.Length; i++ ) {
			EnemyActionPartData src_part	= task_parts[i];
			EnemyActionPartType part_type	= src_part.partType;
			EnemyGenericTaskPartDetail.Builder build_detail
											= new EnemyGenericTaskPartDetail.Builder( part_type );

			// First pass over bufferValue: it is the speed for loop parts and the turn angle for
			// MoveForward, Jump and Rotate.
			switch( src_part.partType ) {
			case EnemyActionPartType.LoopForward:
				build_detail.MoveSpeed( src_part.bufferValue );
				break;

			case EnemyActionPartType.MoveForward:
			case EnemyActionPartType.Jump:
			case EnemyActionPartType.Rotate:
				build_detail.TurnDegree( src_part.bufferValue );
				break;

			default:
				break;
			}

			switch( src_part.partType ) {
			case EnemyActionPartType.LoopForward: {
				if( _param == null ) {
					break;
				}

				// -1 means an infinite loop. For dash or fit actions the loop time is the
				// remaining distance over bufferValue times 100, e.g. 600 / (3 * 100) = 2, and a
				// zero bufferValue keeps -1. Otherwise the time comes from the param.
				float loop_time			= -1.0f;
				if( _param.isDashAction || _param.IsFitPosition ){
					float z				= src_part.bufferValue * 100;
					if( src_part.bufferValue != 0.0f ) {
						z					= src_part.bufferValue * 100;
						loop_time			= REMAIN_TIME / z;
					}
				}else{
					loop_time			= calc_loop_time_from_param( _param );
				}

				build_detail.SetLoopTime( loop_time );
				break;
			}
			default:
				// Fixed parts of dash or fit actions get scale_ice, which stays 1 unless the fixed
				// travel exceeds the distance.
				if( _param.isDashAction || _param.IsFitPosition ){
					build_detail.SetMVMagnification( scale_ice );
				}
				break;
			}
			result_details[i]				= build_detail.Build();
		}

		return result_details;
	}

	/// <summary>
	/// Returns -1 for infinite, the param's LoopTime when enabled, or float.MaxValue.
	/// first_process_changed_next_part reads float.MaxValue as "play the loop animation once".
	/// </summary>
	private static float calc_loop_time_from_param( EnemyStateParam _param ) {
		if( _param == null ) return -1.0f;

		// Loop infinite case.
		if( _param.IsLoopInfinite ) return -1.0f;

		// effective loop time case.
		if( _param.IsEnableLoopTime ) {
			return _param.LoopTime;
		}

		// default loop time. 
		// Limit once lot case... 5 seconds, if over loop times.
		return float.MaxValue;
	}

	private static bool check_have_loop_part( EnemyGenericTaskPartDetail[] _part_array, EnemyStateParam _param ) {
		if( !EnemyActionIDComparer.IsAttackId( _param.ActionId ) ) return false;
		if( _part_array.Length < 2 ) return false;

		if( _part_array[1].partType == EnemyActionPartType.LoopForward ) return true;
		return false;
	}

	/// <summary>
	/// With a zero target position, target_distance stays 0, so the first frame with any XZ
	/// movement counts as reached.
	/// </summary>
	private void calc_target_move_distance( EnemyStateHandler _handler, EnemyStateParam _param ) {
		if( Vector3.zero == _param.TargetPosition ) return;

		Vector3 v_enemy2target		= _param.TargetPosition - _handler.GetEnemyPosition();
		v_enemy2target.y			= 0.0f;
		this.target_distance		= v_enemy2target.magnitude;
		this.prev_enemy_position	= _handler.GetEnemyPosition();
	}

	private void set_is_loop_action( bool _b_is_attack ) {
		this.is_loop_attack_state	= _b_is_attack;
		this.is_check_distance		= _b_is_attack;
	}

	/// <summary>
	/// Loop attacks use the covered-distance stop. Other moves use the distance-to-target stop, and
	/// only when action time is enabled and the enemy is moving.
	/// </summary>
	public override void Run() {
		run_process();

		if( this.is_loop_attack_state ) {
			check_move_distance();			// Den-kotsu move.
			return;
		}

		// adjust target centering. Snake-ike move. Stopping.
		if( this.enabled_actiontime && 0.0f < this.moveSpeedMeterSec ) {
			check_target_distance_with_stop();
		}
	}

	/// <summary>
	/// A landing and an animation end both close the current part and start the next one.
	/// </summary>
	public override void OnGrounded() {
		setting_next_part();
	}

	public override void OnAnimationEnd() {
		setting_next_part();
	}

	/// <summary>
	/// Loop_End is ignored unless the current part is LoopForward. In that case speed drops to
	/// zero, the next part starts and animation speed returns to 1.
	/// </summary>
	protected override void OnEnemyActRequestParam( EnemyActRequestParam _actReqCmdParam ) {
		if( _actReqCmdParam == null ) return;

		EnemyActRequestCmd cmd		= _actReqCmdParam.ActionReqCmd();
		switch( cmd ) {
		case EnemyActRequestCmd.Loop_End: {
			if( this.current_part_type == EnemyActionPartType.LoopForward ) {
				this.moveSpeedMeterSec	= 0.0f;
				setting_next_part();

				this.animSpeed			= 1.0f;
			}

			break;
		}
		}
	}

	public override void Init() {
		Vector3 current_position	= Vector3.zero;
		float current_z_axis		= 0.0f;
		// Turns the enemy by the difference between the param's stored angle and its current
		// rotation, so it ends up facing that angle.
		if( Param.TryGetCurrentPosition( out current_position, out current_z_axis ) ) {
			this.DirectRotateY_Degree( current_z_axis - handler.EnemyRotation );
		}
	}

	public override void OnFinishTask() {
	}

	private void check_target_distance_with_stop() {
		Vector3 v_current			= this.enemyCurrentPosition;
		Vector3 v_enemy2target		= this.target_position - v_current;
		v_enemy2target.y			= 0.0f;
		float xz_dist_sqr			= v_enemy2target.sqrMagnitude;

		// Reaching to target position case.
		if( xz_dist_sqr <= THRESHOLD_REACHING_DISTANCE_SQR ) {
			quit_front_moving_common();
			return;
		}

		// If value is separating. Stop enemy.
		if( this.target_xzdist_sqr != 0.0f && this.target_xzdist_sqr < xz_dist_sqr ){
			// For maintance for Very slow enemy by GreatGateBattle. We detect. Separating or not!!!

			// Detect separating.
			float far_dist				= (float)Math.Sqrt( this.target_xzdist_sqr );
			float imt_dist				= (float)Math.Sqrt( xz_dist_sqr );
			// diff_dist is how much the distance grew since the last frame that closed in on the
			// target.
			float diff_dist				= imt_dist - far_dist;

			bool b_detect				= detected_dist_separating( diff_dist );
			if( !b_detect ) {
				quit_front_moving_common();
			}

			return;
		}

		// Update definition.
		this.separating_count		= 0;
		this.integral_separate_dist	= 0.0f;
		this.target_xzdist_sqr		= xz_dist_sqr;

		Vector3 v_next				= v_current + enemyFrontVector * moveSpeedMeterSec;
		Vector3 v_next_direction	= target_position - v_next;

		// If one step at the current speed would pass the target, the speed drops to the XZ
		// distance times 0.01, e.g. 150 gives 1.5.
		if( Vector3.Dot( enemyFrontVector, v_next_direction ) < 0.0f ) {
			// Centi meter to meter.
			this.moveSpeedMeterSec	=  (float)Math.Sqrt( xz_dist_sqr ) * GAME_DEFINE_M_INVERSE;
		}
	}

	/// <summary>
	/// First waits for the covered distance to reach target_distance, then for at least one
	/// animation loop wrap, before stopping and leaving loop attack mode.
	/// </summary>
	private void check_move_distance() {
		if( this.is_check_distance ) {
			bool b_reach					= check_distance();
			if( b_reach ) {
				this.is_check_distance		= false;
			}
			else {
				return;		// Continious judge.
			}
		}

		if( animation_loop_times < 1  ) {
			return;
		}

		quit_front_moving_common();

		this.is_loop_attack_state	= false;
	}

	private bool check_distance() {
		Vector3 v_work				= this.prev_enemy_position - this.enemyCurrentPosition;	// Y is force invalied.
		v_work.y					= 0.0f;
		// A frame without XZ movement returns false and leaves prev_enemy_position unchanged.
		if( v_work.sqrMagnitude == 0.0f ) {
			return false;
		}

		this.integral_distance		+= v_work.magnitude;
		this.prev_enemy_position	= enemyCurrentPosition;

		if( this.target_distance <= this.integral_distance ) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Stops forward speed. Inside a loop part this moves on to the next part; otherwise the whole
	/// task finishes.
	/// </summary>
	private void quit_front_moving_common() {
		this.moveSpeedMeterSec	= 0.0f;

		// If is forward moving, into moving process part.
		EnemyActionPartType part_type		= this.current_part_type;

		if( part_type == EnemyActionPartType.LoopForward ) {
			setting_next_part();
			this.animSpeed						= 1.0f;
		} else {
			IsFinish							= true;
		}
	}

	/// <summary>
	/// Each growing frame pushes the enemy forward by 1.5 times the growth, e.g. 10 gives 15 along
	/// the front vector. It returns false, which stops the move, on the eighth growing frame or
	/// once the summed growth reaches 200.
	/// </summary>
	private bool detected_dist_separating( float _far_dist ) {
		Vector3 v_add							= enemyFrontVector * _far_dist * MULTIPLY_CLOSING_DIST;
		SetAdditionalMoveVec( ref v_add );

		this.separating_count++;
		if( ALLOW_SEPARATING_TIMES <= this.separating_count ) {
			return false;
		}

		this.integral_separate_dist				+= _far_dist;
		if( THRESHOLD_INTEGRAL_SEPARATE_DIST <= this.integral_separate_dist ) {
			return false;
		}

		return true;
	}

	// looptime, speed, distance
	[System.Diagnostics.Conditional("LOG_AVAILABLE_ACTION_TIME")]
	private static void check_too_fast_speed( float _re_speed, float _loop_time, float _org_loop_time, float _org_speed, float _distance, int _pop_id ) {
	}

	#region support thing for process part.

	/// <summary>
	/// Invalid when there are no parts or the index has run past the last part, as after the task
	/// finishes.
	/// </summary>
	private EnemyActionPartType current_part_type {
		get {
			if( process_part == null ) return EnemyActionPartType.Invalid;
			if( current_part_index < 0 || current_part_index >= process_part.Length ) return EnemyActionPartType.Invalid;
			return process_part[current_part_index].partType;
		}
	}

	private bool setting_part_data( EnemyGenericTaskPartDetail[] _process_part ) {
		if( _process_part == null ) {
			return false;
		}
		if( _process_part.Length == 0 ) {
			return false;
		}

		this.process_part			= _process_part;
		this.current_part_index		= 0;

		// Starts part 0 at once, so its animation plays during Create.
		first_process_changed_next_part();					// Attention ! : this line is execute first_process_changed_next_part() method.

		return true;
	}

	private EnemyGenericTaskPartDetail[] process_part	= null;
	private int current_part_index						= 0;
	/// <summary>
	/// -1 outside loop parts; inside a loop part it counts how many times the animation time
	/// wrapped back.
	/// </summary>
	private int animation_loop_times					= -1;
	private float timer_loop							= 0.0f;
	private bool is_infinite_loop						= false;
	private bool is_once_loop							= false;
	private float prev_animation_time					= -1.0f;
	private float mv_magnification						= 1.0f;

	/// <summary>
	/// Only LoopForward parts need work on each frame. A drop in animation time counts one loop, a
	/// timed loop ends when timer_loop reaches zero, and a once loop also ends after the first
	/// wrap. Ending here skips last_process_changed_next_part.
	/// </summary>
	private void run_process() {
		if( process_part == null ) return;
		if( current_part_index < 0 || current_part_index >= process_part.Length ) return;
		bool bStopLoop;

		switch( process_part[current_part_index].partType ) {
		case EnemyActionPartType.LoopForward: {
			if( handler.AnimationTimeSec < prev_animation_time ) {
				animation_loop_times++;
			}
			prev_animation_time	= handler.AnimationTimeSec;

			if( !is_infinite_loop ) {	// In case of timer loop.
				bStopLoop	= ( this.timer_loop <= 0.0f );
				if( is_once_loop && 0 < animation_loop_times ) {
					bStopLoop	= true;
				}

				if( bStopLoop ) {
					this.moveSpeedMeterSec	= 0.0f;
					current_part_index++;

					first_process_changed_next_part();
				}

				// The timer drops after the check, so a timer of 0 ends the loop on its first
				// frame.
				this.timer_loop	-= Time.deltaTime;
			}

			break;
		}
		}
	}

	/// <summary>
	/// Order matters: the old part's end work runs before the index moves, then the new part
	/// starts.
	/// </summary>
	private void setting_next_part() {
		if( process_part == null ) return;
		if( current_part_index < 0 || current_part_index >= process_part.Length ) return;

		last_process_changed_next_part();

		current_part_index++;

		first_process_changed_next_part();
	}

	private void first_process_changed_next_part() {
		if( process_part == null ) return;
		// An index equal to the length is allowed here because it marks the end of the sequence.
		if( current_part_index < 0 || current_part_index > process_part.Length ) return;

		if( current_part_index == process_part.Length ) {
			this.IsFinish		= true;
			return;
		}

		animation_loop_times					= -1;
		mv_magnification						= 1.0f;
		switch( process_part[current_part_index].partType ) {
		case EnemyActionPartType.Invalid:
			break;

		case EnemyActionPartType.MoveForward:
		case EnemyActionPartType.Rotate:
			play_animation( false );
			mv_magnification						= process_part[current_part_index].mv_magnification;
			break;

		case EnemyActionPartType.Jump:
			this.isStayGrounded					= false;
			play_animation( false );
			mv_magnification						= process_part[current_part_index].mv_magnification;
			break;

		// A loop time of -1 marks an infinite loop, and float.MaxValue marks a once loop whose
		// timer is replaced by the clip length.
		case EnemyActionPartType.LoopForward:
			this.timer_loop						= process_part[current_part_index].loopTimeSec;
			if( this.timer_loop == -1.0f ) {
				this.is_infinite_loop			= true;
			} else {
				if( this.timer_loop == float.MaxValue ) {
					this.is_once_loop			= true;
				}
			}

			this.moveSpeedMeterSec				= process_part[current_part_index].moveSpeed;
			play_animation( true );

			animation_loop_times				= 0;
			prev_animation_time					= 0.0f;

			if( this.is_once_loop ) {
				// Read after play_animation, so the length is that of the loop clip.
				this.timer_loop					= handler.PlayingAnimationLength;
			}

			break;

		default:
			break;
		}
	}

	private void play_animation( bool _is_loop ) {
		PlayAnimation( current_part_index, _is_loop );
	}

	/// <summary>
	/// Ends a part: MoveForward, Rotate and Jump register their turn angle for the next animation.
	/// Jump also marks the enemy grounded again, after its start cleared that flag.
	/// </summary>
	private void last_process_changed_next_part() {
		if( process_part == null ) return;
		if( current_part_index < 0 || current_part_index >= process_part.Length ) return;

		switch( process_part[current_part_index].partType ) {
		case EnemyActionPartType.Invalid:
			break;

		case EnemyActionPartType.MoveForward:
		case EnemyActionPartType.Rotate:
			handler.RegisterRotateYForNextAnimation( process_part[ this.current_part_index ].turnDegree );
			break;

		case EnemyActionPartType.LoopForward:
			break;

		case EnemyActionPartType.Jump:
			this.isStayGrounded						= true;
			handler.RegisterRotateYForNextAnimation( process_part[ this.current_part_index ].turnDegree );
			break;

		default:
			break;
		}
	}
	#endregion support thing for moving loop move.
}
