using System;
using UnityEngine;
using Geo.Common;
using Geo.Common.GameParameter;

#if false // stands also in IEnemyStateTask.cs; that copy is built: EnemyStateHandler calls TargetPosition, UpdateProgressTime, CommonRunPrev, CommonRunAfter and SetActRequestParam, which only that copy declares, and StateTaskAction has no Param, HasAdditionalMoveWithValue, isStayGrounded or OnGrounded
public interface IEnemyStateTask {
	EnemyStateParam Param { get; }

	bool IsFinish { get; }

	EnemyActionID ActionId { get; }

	FieldObjectId TargetObjectId { get; }

	short ActionUniqueId { get; }

	bool HasAdditionalMoveWithValue( out Vector3 v );

	bool isStayGrounded { get; }

	bool IsCollideWall { get; }

	void Init();

	void Run();

	void OnAnimationEnd();

	void OnGrounded();

	void OnFinishTask();

	void OnCancelTask();
}
#endif

/// <summary>
/// Base for one enemy action. The handler and param stay null if either constructor argument is
/// null, and every accessor that checks them then falls back to an invalid or zero value.
/// </summary>
public abstract class EnemyStateTask : IEnemyStateTask {
	private EnemyStateHandler handler				= null;
	private EnemyStateParam param					= null;
	private bool b_request_finish					= false;

	private float move_speed_meter_sec				= 0.0f;
	private float move_speed_meter_sec_y			= 0.0f;

	private Vector3 add_move_vec					= Vector3.zero;
	private bool is_grounded						= true;

	private float task_time							= 0.0f;

	#region set IEnmeyStateTask impliment

	public EnemyStateTask( EnemyStateHandler _handler, EnemyStateParam _param ) {
		// Both must be present or neither is stored, so a task never holds a param without a
		// handler.
		if( _handler == null || _param == null ) return;
		handler				= _handler;
		param				= _param;
	}

	public EnemyStateParam Param {
		get {
			return param;
		}
	}

	public bool IsFinish {
		get {
			return b_request_finish;
		}

		protected set {
			b_request_finish = value;
		}
	}

	/// <summary>
	/// Every task reports wall collision, and no override exists here.
	/// </summary>
	public bool IsCollideWall {
		get {
			return true;
		}
	}

	public EnemyActionID ActionId {
		get {
			if( param == null ) return EnemyActionID.Invalid;
			return this.param.ActionId;
		}
	}

	public FieldObjectId TargetObjectId {
		get {
			if( param != null ) return param.TargetObjectId;
			return FieldObjectId.InvalidFieldObjectId;
		}
	}

	public Int16 ActionUniqueId {
		get {
			if( param != null ) return this.param.ActionUniqueId;
			return 0;
		}
	}

	/// <summary>
	/// With no param the task targets where the enemy already stands, or the zero vector when no
	/// handler is held.
	/// </summary>
	public Vector3 TargetPosition {
		get {
			if( this.param != null ) return this.param.TargetPosition;
			if( this.handler == null ) return Vector3.zero;
			return this.enemyCurrentPosition;
		}
	}

	protected void PlayAnimation( int _part_index, bool _is_loop ) {
		if( handler == null || param == null ) return;
		this.handler.PlayAnimation( param.ActionId, _part_index, _is_loop );
	}

	protected float animSpeed {
		get {
			return handler.animSpeed;
		}

		set {
			// Negative speeds are clamped to zero, so the animation can be paused but not
			// reversed.
			if( value < 0.0f ) value = 0.0f;
			handler.animSpeed = value;
		}
	}

	protected float currentYDegree {
		get {
			return handler.currentYDegree;
		}
	}

	public bool isMoving {
		get {
			return ( 0.0f < this.move_speed_meter_sec );
		}
	}

	public float moveSpeedMeterSec {
		get {
			return this.move_speed_meter_sec;
		}

		// Negative values are ignored rather than clamped, so the previous speed is kept.
		protected set {
			if( value < 0.0f ){
				return;
			}
			this.move_speed_meter_sec = value;
		}
	}

	/// <summary>
	/// A zero vector counts as no extra move, so a caller cannot request a zero-length push.
	/// </summary>
	public bool HasAdditionalMoveWithValue( out Vector3 _v_add ) {
		_v_add = Vector3.zero;
		if( this.add_move_vec == Vector3.zero ) return false;
		_v_add = this.add_move_vec;
		return true;
	}

	protected void SetAdditionalMoveVec( ref Vector3 _v_add ) {
		this.add_move_vec = _v_add;
	}

	public void ResetAdditionalMoveVec() {
		this.add_move_vec = Vector3.zero;
	}

	public bool isStayGrounded {
		get {
			return this.is_grounded;
		}

		protected set {
			this.is_grounded = value;
		}
	}

	public float moveSpeedMeterSecY {
		get {
			return this.move_speed_meter_sec_y;
		}

		protected set {
			this.move_speed_meter_sec_y = value;
		}
	}

	public void DirectRotateY_Degree( float _addRotDegree ) {
		if( _addRotDegree != 0.0f ) handler.DirectRotateY_Degree( _addRotDegree );
	}

	public bool SetActRequestParam( EnemyActRequestParam _actReqCmdParam ) {
		// Null input and a task without param are both reported as handled, so the caller never
		// retries.
		if( _actReqCmdParam == null ) return true;
		if( param == null ) return true;

		OnEnemyActRequestParam( _actReqCmdParam );
		return true;
	}

	/// <summary>
	/// Accumulates frame time, so it must be called once per frame for taskTime to be meaningful.
	/// </summary>
	public void UpdateProgressTime() {
		this.task_time += Time.deltaTime;
	}

	public float taskTime {
		get {
			return this.task_time;
		}
	}

	public EnemyID enemyID {
		get {
			return handler.GetEnemyID();
		}
	}

	public int popId {
		get {
			return handler.EnemyPopId;
		}
	}

	public Vector3 enemyCurrentPosition {
		get {
			return handler.GetEnemyPosition();
		}
	}

	public Vector3 enemyFrontVector {
		get {
			return handler.FrontVector;
		}
	}

	public bool isRemovePathPoint {
		get {
			if( this.param == null ) return false;
			return this.param.IsRemovePathPoint;
		}
	}
	#endregion set IEnmeyStateTask impliment

	#region public support api
	public virtual void Init() {}

	public virtual void Run() {}

	public virtual void OnAnimationEnd() {}

	public virtual void OnGrounded() {}

	protected virtual void OnTargetHoming() {}

	protected virtual void OnRotateOperationEnd() {}

	protected virtual void OnEnemyActRequestParam( EnemyActRequestParam _actReqCmdParam ) {}

	public virtual void OnFinishTask() {}

	public virtual void OnCancelTask() {}

	public void CommonRunPrev() {
	}

	public void CommonRunAfter() {
	}
	#endregion public support api

	#region provate support api
	protected void DestroyEnemyController() {
		handler.DestroyEnemyController();
	}

	protected void set_visible( bool _visible ) {
		handler.SetVisible( _visible );
	}

	protected void set_color( Color _color ) {
		handler.SetColor( _color );
	}
	#endregion private support api
}
