/*
 * Runs one player's action state machine. ActionSelector stores a local request in
 * reserved_action. ActionSelectorOther does the same for an action received from elsewhere, after
 * first letting the executor react to it. UpdateAction or UpdateAction_OtherPart then decides each
 * frame whether to start the reserved action, branch into it from the running action, or cancel.
 * SetActCtrlInfo builds one ActCtrlInfo and one ActCtrlInput and shares them with the executor,
 * branch, motion and charge UI objects it creates, so it and SetReferences must run before any
 * update. While an action runs, each update plays its motion, runs the executor's per-action logic
 * or an abyss drive method, and ends the action once motion time is used up and the executor
 * allows the end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Geo.Common;

namespace ActionControl
{
	/// <summary>
	/// As an operation unit this reports type ActCtrlsManager and is public. SetReferences pulls
	/// its sibling units from the same player controller.
	/// </summary>
	public class ActCtrlsManager : IActCtrlsManager, IPlayerOperationUnit
	{
		readonly PlayerController player_controller;
		/// <summary>
		/// Chooses between own-player handling (camera, button panels, charge UI) and the handling
		/// used for other players. Examples are change_camera_aim_state, change_player_arms_type
		/// and finish_action.
		/// </summary>
		readonly bool is_own_player;

		/// <summary>
		/// Set by SetActCtrlInfo, not by SetReferences.
		/// </summary>
		IArmsController arms_controller;
		IPlayerMove player_move;
		IPlayerStamina player_stamina;
		/// <summary>
		/// player_bullet and player_stamina are null-checked where used. player_move and
		/// target_controller are used directly, so SetReferences must have run first.
		/// </summary>
		IPlayerBullet player_bullet;
		IPlayerTargetController target_controller;

		/// <summary>
		/// When false, ActionSelector refuses requests unless the player is grounded.
		/// startup_action and init_action_state set it back to true.
		/// </summary>
		bool enable_aerial = true;
		bool enable_mot_change = true;

		/// <summary>
		/// Gates StartUp and Branch in decide_update_type and in control_branch_run. DisableBranch
		/// clears it, and every startup or reset sets it again.
		/// </summary>
		bool enable_branch = true;

		/// <summary>
		/// While set, update_action skips control_branch_reserve, so button input cannot replace
		/// the reserved action. check_action_finish also keeps the current action running while it
		/// is set. A kicked branch or a state reset clears it.
		/// </summary>
		bool exist_extra_branch;

		/// <summary>
		/// The pending action. ACTION_NONE means nothing is pending. It is cleared after a
		/// successful start or branch, on finish and by StopAction.
		/// </summary>
		ACTIONS reserved_action = ACTIONS.ACTION_NONE;
		bool flag_cancel_action;
		/// <summary>
		/// Starts at float.MinValue, so Time.time minus it is huge and the first shot always passes
		/// the 0.3 s check.
		/// </summary>
		float last_shoot_time = float.MinValue;

		ActCtrlInfo ctrl_info;
		ActCtrlExecutor executor;
		ActCtrlBranch branch;
		ActCtrlInput input;
		ActCtrlMotion motion;

		/// <summary>
		/// True from startup_action until init_action_state.
		/// </summary>
		public bool isActionRunning{ get; private set; }

		/// <summary>
		/// When true and the executor holds an abyss drive method, motion, per-frame logic, finish
		/// check and input window come from the abyss drive data instead of the normal action data.
		/// </summary>
		bool is_playing_abyss_drive;

		ChargeActionUISelector charge_ui_selector;

		/// <summary>
		/// A one-slot send queue. request_sending_action overwrites it, so only the last request
		/// made before send_action_at_update runs in UpdateAction is passed on.
		/// </summary>
		bool is_sending_action_requested;
		ACTIONS sending_request_action = ACTIONS.ACTION_NONE;

		public ActCtrlsManager( PlayerController _player_controller, bool _is_own_player )
		{
			this.player_controller = _player_controller;
			this.is_own_player = _is_own_player;
		}

		public OperationUnitType OperationUnitType
		{
			get{ return OperationUnitType.ActCtrlsManager; }
		}

		public bool IsPublic
		{
			get{ return true; }
		}

		public void SetReferences()
		{
			player_move = player_controller.GetOperationUnit<IPlayerMove> (OperationUnitType.PlayerMove);
			player_stamina = player_controller.GetOperationUnit<IPlayerStamina> (OperationUnitType.PlayerStamina);
			player_bullet = player_controller.GetOperationUnit<IPlayerBullet> (OperationUnitType.PlayerBullet);
			target_controller = player_controller.GetOperationUnit<IPlayerTargetController> (OperationUnitType.TargetController);
		}

		public bool isOwnPlayer{ get { return is_own_player; } }

		/// <summary>
		/// True only while a charge shot runs with an Assault or ShotGun gun.
		/// </summary>
		public bool isShootableGunsUnique {
			get {
				if( ctrl_info.currAction == ACTIONS.ACTION_CHARGESHOOT ) {
					if( player_controller.gunType == GUN_TYPE.Assault ||
					    player_controller.gunType == GUN_TYPE.ShotGun ) {
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Narrower than isShootableGunsUnique: Assault only, and false before SetActCtrlInfo has
		/// created ctrl_info.
		/// </summary>
		public bool isBlowbackShot {
			get {
				if( ctrl_info		  != null &&
				    ctrl_info.currAction  == ACTIONS.ACTION_CHARGESHOOT &&
				    player_controller.gunType == GUN_TYPE.Assault ) {
					return true;
				}
				return false;
			}
		}

		public bool hasReservedBullet {
			get {
				if( player_bullet == null ) {
					return false;
				} else {
					// An edit id of 0 means no bullet is reserved.
					return !(player_bullet.reservedBulletEditId == 0);
				}
			}
		}

		/// <summary>
		/// Set by ActionSelector when it accepts a request and cleared by init_action_state.
		/// Whenever it is false, each update begins with finish_action(true), so the idle state is
		/// reset every frame until a request is accepted.
		/// </summary>
		public bool isValid { get; private set; }

		public int currentOptionalInteger {
			get {
				// Returns 0 until SetActCtrlInfo has created ctrl_info.
				return ctrl_info == null ? 0 : ctrl_info.ConvertToOptinalInteger();
			}
		}

		public ActCtrlInfo Info {
			get {
				return ctrl_info;
			}
		}

		public void AddDeltaPosition( Vector3 _delta_position )
		{
			// Needs SetReferences to have resolved player_move.
			player_move.AddDeltaPosition( _delta_position );
		}

		public void SetDirectionPlayerMove( MOVE_DIRECTION _new_direction )
		{
			// Needs SetActCtrlInfo to have created ctrl_info.
			ctrl_info.inputDirection = _new_direction;
		}

		public void EnableAerialAction()
		{	
			enable_aerial = true;
		}

		public void EnableBranch()
		{
			enable_branch = true;
		}

		public void DisableBranch()
		{
			enable_branch = false;
		}

		/// <summary>
		/// Accepts a request only after these checks pass in order: model data, ctrl_info, motion
		/// readiness, timeline data, shot throttle, and the aerial rule. Acceptance only stores the
		/// action. The start or branch happens in the next UpdateAction.
		/// </summary>
		public void ActionSelector( ACTIONS _action )
		{

			if( player_controller.hasModelData == false ) {
				return;
			}

            if ( ctrl_info == null) {
				return;
			} else if(!motion.isReadyToPlay) {
				return;
			}

			if(!player_controller.finishLoadingTimelineData) {
				return;
			}

			// Example: a shot at 10.0 s stores 10.0, so a shot at 10.2 s (0.2 < 0.3) is dropped
			// and one at 10.35 s passes. A shot that passes here records its time even if the
			// aerial check below then refuses it.
			if( _action == ACTIONS.ACTION_SHOOT ) {
				if( (Time.time - last_shoot_time) < 0.3f ) {
					return;
				}
				last_shoot_time = Time.time;
			}

			bool isGrounded = ( player_controller.LocationState == PlayerLocationState.Grounded );
			if( !isGrounded && (enable_aerial == false) ) {
				return;
			}

			isValid = true;
			reserved_action = _action;
			// Avoidance actions take the current move direction now. In aim mode it is the
			// direction that follows the synced rotation.
			if( ACTIONSComparer.IsAvoidanceAction(_action) ) {
				MOVE_DIRECTION move_dir;
				if( player_controller.isAimMode == true ) {
					move_dir = player_controller.moveDirectionWithSyncRotation;
				} else {
					move_dir = player_controller.moveDirection;
				}
				SetDirectionPlayerMove( move_dir );
			}
		}

		/// <summary>
		/// Does nothing before SetActCtrlInfo. The switch lets the executor react to control-only
		/// actions. is_valid_ACTIONS then stops charge cancel, charge finish, startup release and
		/// pursuit from becoming reserved actions. Any other action first asks the executor to
		/// cancel the current one for being overwritten.
		/// </summary>
		public void ActionSelectorOther( ACTIONS _action, int _combo_count , int _optional_integer, bool _is_abyss_drive )
		{
			if( executor == null ) {
				return;
			}

			switch( _action ) {
				case ACTIONS.ACTION_CHARGE_CANCEL:
					executor.SetChargeCancel( true );
					break;
				case ACTIONS.ACTION_CHARGE_FINISH:
					executor.SetChargeFinish( true );
					break;
				case ACTIONS.ACTION_CHANGE_ARMS_BLADE_TO_GUN:
					// No executor call here, but the action still goes through the selection
					// below.
					break;
				case ACTIONS.ACTION_CHARGE_STARTUP_RELEASE:
					executor.NotifyReleaseInputHold();
					break;
				case ACTIONS.ACTION_PURSUIT:
					executor.NotifyPursuit( _combo_count );
					break;
				default:
					executor.ExecCancelActionAtOverwriteAction( ctrl_info.currAction, _action, player_controller.armsMode );
					break;
			}

			if( !is_valid_ACTIONS( _action ) ) {
				return;
			}

			// During an Assault charge shot, incoming plain shots and quick shots are dropped.
			if( player_controller.gunType == GUN_TYPE.Assault &&
			    ctrl_info.currAction == ACTIONS.ACTION_CHARGESHOOT ) {

				if( _action == ACTIONS.ACTION_SHOOT ||
				    _action == ACTIONS.ACTION_NORMALATTACK_QUICKSHOT ) {
					return;
				}
			}

			// ActionSelector can refuse the action, for example when there is no model data,
			// timeline data is not loaded, the shot is inside the 0.3 s throttle, or the player is
			// airborne while aerial actions are off. In that case isValid keeps its earlier value
			// and nothing else here is applied.
			bool was_valid = isValid;
			isValid = false;
			ActionSelector( _action );

			if( !isValid ) {
				isValid = was_valid;
				return;
			}

			// If the received action does not fit the current arms mode, this logs it and toggles
			// the arms mode so the form set below matches the action.
			if( !ACTIONSComparer.IsSupportedActionArmsMode( _action, player_controller.armsMode ) ) {
				BugReportManager.SaveLogFile( "Not Supported Action[" + _action.ToString( ) + "] ArmsModeType[" + player_controller.armsMode.ToString( ) + "] PlayerId:" + player_controller.PlayerId.ToString( ) );
				change_player_arms_type( ) ;
			}
			// Snaps the arms form to armsMode with no transition, so the received action plays
			// with the right weapon shape.
			if( player_controller.armsMode == GameParameter.ArmsModeType.Blade ) {
				arms_controller.ChangeArmsFormDirectly( ArmsMotion.ARMS_FORM.Blade );
			} else {
				arms_controller.ChangeArmsFormDirectly( ArmsMotion.ARMS_FORM.Gun );
			}
			// Hammer steps are marked boosted. finish_action then reverts the arms gimmick when
			// the step ends.
			if( player_controller.bladeType == BLADE_TYPE.Hammer ) {
				if( _action == ACTIONS.ACTION_STEP_FORWARD ||
				    _action == ACTIONS.ACTION_STEP_BACKWARD ||
				    _action == ACTIONS.ACTION_STEP_RIGHT ) {
					ctrl_info.isBoosted = true;
				}
			}
			// The sender's abyss drive flag is honoured only when an abyss drive is set on the
			// executor.
			is_playing_abyss_drive = executor.isSetAbyssDrive ? _is_abyss_drive : false;
			ctrl_info.comboCount = _combo_count;
			// The received combo count, part data and branch timing override the local values, so
			// this player follows the sender's state.
			ctrl_info.SetPartDataFromOptionalInteger( _action, _optional_integer);
			branch.SetBranchTiming( _action, _combo_count );

		}

		/// <summary>
		/// Builds the shared objects. ctrl_info and input come first because the others take them.
		/// branch also needs executor. Calling it again replaces every object and loses their
		/// state.
		/// </summary>
		public void SetActCtrlInfo( BLADE_TYPE _blade_type, GUN_TYPE _gun_type, IArmsController _arms_controller, IPuppeteer _puppeteer ) 
		{
			arms_controller = _arms_controller;

			InitData init_data = ActCtrlInfoUtility.GetUniqueState( _blade_type );
			ctrl_info = new ActCtrlInfo( init_data );

			input = new ActCtrlInput( );

			executor = new ActCtrlExecutor( ctrl_info, input, this, player_controller, arms_controller );
			branch = new ActCtrlBranch( this, ctrl_info, input, executor, player_controller );
			motion = new ActCtrlMotion( ctrl_info, _puppeteer, player_controller );
			charge_ui_selector = new ChargeActionUISelector( player_controller, ctrl_info, input );

		}

		public void SetAbyssDrive( AbyssDriveActionData _abyss_drive_data )
		{
			// With original control, an update method type is looked up from the basic action and
			// the abyss drive id. Otherwise null is stored as the method.
			bool is_original_control = _abyss_drive_data.IsOriginalControl( );
			if( is_original_control ) {
				// The argument order must match a constructor of the looked-up type, or
				// Activator.CreateInstance throws.
				object[] argument = new object[] { ctrl_info, input, this, player_controller, arms_controller };

				Type type = AbyssDriveMethodsUtility.GetAbyssDriveUpdateMethodType( _abyss_drive_data.BasicAction , _abyss_drive_data.AbyssDriveID );

				// The as cast gives null if the created object is not an AbyssDriveMethodBase.
				AbyssDriveMethodBase abyss_drive_update_method = Activator.CreateInstance( type, argument )as AbyssDriveMethodBase;
				_abyss_drive_data.SetAbyssDriveMethod( abyss_drive_update_method );
			} else {
				_abyss_drive_data.SetAbyssDriveMethod( null );
			}

			executor.SetAbyssDrive( _abyss_drive_data );
			branch.SetAbyssDriveData( _abyss_drive_data );
		}

		public void ReleaseAbyssDrive()
		{
			// Only the executor is checked, because executor and branch are created together in
			// SetActCtrlInfo.
			if( executor != null ) {
				executor.RemoveAbyssDrive( );
				branch.RemoveAbyssDriveData( );
			}
			is_playing_abyss_drive = false;
		}

		/// <summary>
		/// With _is_before_kick the combo count is one ahead, because the action being checked has
		/// not been kicked yet. Example: comboCount 2 asks the executor about combo 3.
		/// </summary>
		bool is_AbyssDrive( ACTIONS _action, bool _is_before_kick ) 
		{
			int _combo_count = ctrl_info.comboCount;
			if( _is_before_kick ) {
				_combo_count++;
			}
			return executor.IsAbyssDrive( _action, _combo_count );
		}

		public bool IsCurrentAbyssDrive( )
		{
			if( ctrl_info == null ) {
				return false;
			} else {
				return is_AbyssDrive( ctrl_info.currAction, false );
			}
		}

		/// <summary>
		/// One local frame runs these steps in order: reset if no request is accepted, filter input
		/// by the receive window, detect a hold, start, branch or cancel, run the running action,
		/// send any queued action, and finish.
		/// </summary>
		public void UpdateAction( ButtonEventState _button_state, ActionButtons.ACTION_BUTTONS _button, bool _is_input_neutral )
		{
			if( isValid == false ) {
				finish_action( true );
			}

			bool can_set_input = true;
			// While an action runs, button input counts only inside its receive window. Outside
			// it, an Idel/None input is set instead so a press cannot queue a branch.
			if( isActionRunning ) {
				can_set_input = CheckCanSetInput( motion.GetPassedTime(), ctrl_info.currAction );
			}
			if( can_set_input ) {
				input.SetInput( _button_state, _button );
			} else {
				input.SetInput( ButtonEventState.Idel, ActionButtons.ACTION_BUTTONS.None );
			}

			bool isGrounded = ( player_controller.LocationState == PlayerLocationState.Grounded );
			// A hold is checked only when grounded, with branching enabled, and when no hold is
			// active yet. A detected hold replaces whatever action was reserved.
			if( enable_branch && isGrounded && ( input.isHoldAction == false ) && input.IsExistHoldAction( _button ) ) {
					input.CheckHoldInput( );
					if( input.isHoldAction ) {
						reserved_action = executor.SelectHoldAction( );
						
					}
			}

			ActionUpdateType type = decide_update_type( );
			// While a loop motion event runs, nothing starts, branches or cancels this frame.
			if( player_controller.IsRunLoopMotionEvent == true ) {
				type = ActionUpdateType.Unchanged;
			}
			update_action( type, _is_input_neutral );

			// A cancel finishes without resetting motion and skips the running and sending steps.
			if( flag_cancel_action == true ) {
				finish_action( false );
				return;
			}

			bool finish_check = false;
			if( isActionRunning ) {
				update_motion( );

				run_registered_method( );

				charge_ui_selector.UpdateUI();
				
				finish_check = check_action_finish( );
			}

			// Runs after update_action, so the combo count sent is the one after any start or
			// branch this frame.
			if(  is_sending_action_requested ) {
				send_action_at_update();
			}

			// Finishing comes last so the send above still reads this action's combo count.
			if( finish_check ) {
				finish_action( true );
			}
		}

		/// <summary>
		/// Reserves a branch chosen by other code rather than by buttons. The exist_extra_branch
		/// flag guards it from being overwritten, and from the action ending, until it is kicked.
		/// </summary>
		public void ReserveExtraBranch( ACTIONS _extra_branch )
		{
			MOVE_DIRECTION _direction = MOVE_DIRECTION.Neutral;
			reserved_action = branch.ReserveBranch( _extra_branch, ref _direction );
			exist_extra_branch = true;
		}

		/// <summary>
		/// If branching is disabled the result is Unchanged. Otherwise it is StartUp when idle or
		/// Branch when running. When idle and the reserved action's location no longer matches the
		/// ground state, Cancel overrides both.
		/// </summary>
		ActionUpdateType decide_update_type( )
		{
			ActionUpdateType type = ActionUpdateType.Unchanged;
			if( enable_branch ) {
				if( isActionRunning == false ) {
					type = ActionUpdateType.StartUp;
				} else {
					type = ActionUpdateType.Branch;
				} 
			}

			if( check_action_cancel( ) && ( isActionRunning == false ) ) {
				type = ActionUpdateType.Cancel;
			}

			return type;
		}

		enum ActionUpdateType
		{
			StartUp,
			Branch,
			Cancel,
			Unchanged,
		}

		/// <summary>
		/// A sealed reserved action is never started or branched into. Only when a start or branch
		/// succeeds are the follow-up effects applied and the reservation cleared.
		/// </summary>
		void update_action( ActionUpdateType _type, bool _is_input_neutral )
		{
			bool enable_changing = false;
			if( is_sealed_action(reserved_action) ) {
				_type = ActionUpdateType.Unchanged;
			}

			switch( _type )
			{
				case ActionUpdateType.StartUp:
					enable_changing = control_startup( );
					break;
				case ActionUpdateType.Branch:
					if( exist_extra_branch == false ) {
						control_branch_reserve( );
					}
					enable_changing = control_branch_run( );
					break;
				case ActionUpdateType.Cancel:
					control_cancel( );
					break;
			}

			if( enable_changing ) {
				// The player turns to the target only when there is no stick input, so a stick
				// direction is not overridden.
				if( _is_input_neutral ) {
					look_target( );
				}

				// Queued before change_camera_aim_state, which can overwrite the queue with its
				// own action.
				request_sending_action( reserved_action );

				change_camera_aim_state( reserved_action);

				switch( reserved_action ) {
					case ACTIONS.ACTION_SHOOT: ShotBullet( ); break;
					case ACTIONS.ACTION_JUMP_SHOT: 
						ShotBullet();
						player_controller.IncreaseAirShotCount( );
						break;
					case ACTIONS.ACTION_JUMP_STEP: player_controller.IncreaseAirStepCount( ); break;
					// control_startup returns true for a jump without selecting it as an action.
					// The current action is finished here and the jump is handed to the player
					// controller.
					case ACTIONS.ACTION_JUMP: 
						finish_action( true );
						player_controller.StartJump( );
						break;
				}
				use_stamina( );

				reserved_action = ACTIONS.ACTION_NONE;
			}

		}

		/// <summary>
		/// Only the listed attack, step and eat actions turn the player toward the last locked-on
		/// target. All other actions return at once.
		/// </summary>
		void look_target()
		{
			
			switch( reserved_action ) {
				case ACTIONS.ACTION_NORMALATTACK:
				case ACTIONS.ACTION_STRONGATTACK:
				case ACTIONS.ACTION_HAMMER_CRUSH:
				case ACTIONS.ACTION_TELEFRAG_BOOST:
				case ACTIONS.ACTION_SPECIALATTACK:
				case ACTIONS.ACTION_COUNTERATTACK:
				case ACTIONS.ACTION_NORMALATTACK_QUICKDASH:
				case ACTIONS.ACTION_EAT:
				case ACTIONS.ACTION_CHARGE_STARTD:
				case ACTIONS.ACTION_SHOOT_HOLD:
				case ACTIONS.ACTION_STEP_FORWARD:
				case ACTIONS.ACTION_STEP_BACKWARD:
				case ACTIONS.ACTION_STEP_RIGHT:
				case ACTIONS.ACTION_DODGE_SPEAR:
				case ACTIONS.ACTION_PURSUIT:
					break;
				default:
					return;
			}
			
			FieldObjectId lock_on_enemy = target_controller.lastTargetObjectId;
			if( lock_on_enemy != Geo.Common.FieldObjectId.InvalidFieldObjectId ) {
				LockonTarget target = LockonTargetManager.FindTarget( lock_on_enemy );
				if( null != target ) {
					Vector3 toward_direction = target.transform.position - 
						player_controller.transform.position;
					// Zeroing y keeps the turn to a yaw around the vertical axis.
					toward_direction.y = 0;
					Quaternion target_lookRot = Quaternion.LookRotation( 
						toward_direction );
					player_move.RequestRotation(target_lookRot);
					player_move.UpdateStickMoveRot();
				}
			}
		}

		/// <summary>
		/// Returns true when the reserved action has started, or for a jump that can start. On
		/// failure an active hold, an air step or air shot over its limit, or a blocked jump is
		/// stopped. A failed non-hold validity check leaves the reservation pending.
		/// </summary>
		bool control_startup( )
		{
			ACTION_LOCATION location = get_player_location( );
				
			bool is_valid = input.CheckValid( player_controller.bladeType, player_controller.gunType, reserved_action, location );
			if( is_valid == false ) {
				if( input.isHoldAction ) {
					StopAction();
				}
				return false;
			}

			if ( reserved_action == ACTIONS.ACTION_JUMP_STEP && player_controller.isEnableAirStep == false ) {
				StopAction();
				return false;
			}
				
			if ( reserved_action == ACTIONS.ACTION_JUMP_SHOT && player_controller.isEnableAirShot == false ) {
				StopAction();
				return false;
			}

			if( reserved_action == ACTIONS.ACTION_JUMP ) {
				if( player_controller.IsEnableJump( ) == false ) {
					StopAction();
					return false;
				}
				return true;
			}

			// Evaluated before SelectAction, with the combo count one ahead for the action about
			// to start.
			is_playing_abyss_drive = is_AbyssDrive( reserved_action, true );
			ctrl_info.SelectAction( reserved_action, player_controller.bladeType );

			startup_action( );
						
			switch( reserved_action ) {
				case ACTIONS.ACTION_CHARGE_STARTD: player_controller.PlaySystemVoice( SystemVoiceId.StartChargeEat ); break;
			}
			
			// The receive window is set from the combo count that startup_action just wrote.
			set_input_receive_timing( ctrl_info.currAction, ctrl_info.comboCount );
			ctrl_info.isComboStarted = true;
			return true;
		}

		void control_branch_reserve( )
		{
			// The next action comes from the branch tables for the current button and hold state.
			// ReserveBranch may still swap it, and the direction it writes is not used here.
			ACTIONS next_reserve_action = branch.GetNextAction( input.button, input.isHoldAction );
			ACTION_LOCATION location = get_player_location( );
			
			bool is_valid = input.CheckValid( player_controller.bladeType, player_controller.gunType, next_reserve_action, location );
			if( is_valid == false ) {
				return;
			}

			if ( next_reserve_action == ACTIONS.ACTION_JUMP_STEP && player_controller.isEnableAirStep == false ) {
				return;
			}

			MOVE_DIRECTION move_dir = MOVE_DIRECTION.Neutral;
			reserved_action = branch.ReserveBranch( next_reserve_action, ref move_dir );
		}

		/// <summary>
		/// Returns true when the reserved action has been kicked as a branch. It is blocked when
		/// branching is off, an arms change is requested, or the branch timing or conditions are
		/// not met.
		/// </summary>
		bool control_branch_run(  )
		{
			if( enable_branch == false ) {
				return false;
			}

			if(player_controller.isRequestedArmsChange) {
				return false;
			}

			branch.SetBranchTiming( reserved_action, ctrl_info.comboCount );
			ActCtrlBranch.BranchCheckResult result = branch.CheckEnableBranch( );
			if( result.enableBranch == false ) {
				return false;
			}


			// An advanced branch may spawn and play an effect on the player's transform, placed
			// with the shown offset.
			if( result.isAdvanced ) {
				if( result.emitEffect == true) {
					int EffectId = EffectManager.Instance.GenerateEffect(
						new EffectManager.GenerateEffectParam(
						FieldObjectId.CreateFieldObjectIdFromPlayerId(player_controller.PlayerId),
						"ef_c_spaction02", player_controller.transform, new Vector3(0, 80, 0)));
					
					EffectManager.Instance.Play( EffectId );
				}
			}

			is_playing_abyss_drive 	= is_AbyssDrive( reserved_action, true );

			kick_next_reserved_action_both();
			
			set_input_receive_timing( ctrl_info.currAction, ctrl_info.comboCount );

			// A jump restarts the combo from 0.
			if( reserved_action == ACTIONS.ACTION_JUMP ) {
				ctrl_info.comboCount = 0;
			}

			init_move_motion_state();


			return true;
		}

		void control_cancel( )
		{
			flag_cancel_action = true;
		}

		/// <summary>
		/// Any state other than Grounded or Aerial maps to Both.
		/// </summary>
		ACTION_LOCATION get_player_location( )
		{
			switch( player_controller.LocationState ) {
				case PlayerLocationState.Grounded:
					return ACTION_LOCATION.Grounded;
				case PlayerLocationState.Aerial:
					return ACTION_LOCATION.Aerial;
				default:
					return ACTION_LOCATION.Both;
			}
		}
		/// <summary>
		/// Acts only on the three arms-change actions. For the own player the camera toggles aim or
		/// zoom, zoom only if equipment allows it, and aim mode follows the camera. Leaving aim
		/// queues ACTION_CHANGE_ARMS_BLADE_TO_GUN in place of the action queued earlier. For other
		/// players that action means aim off, and the other two mean aim on.
		/// </summary>
		void change_camera_aim_state( ACTIONS _action )
		{
			if( _action != ACTIONS.ACTION_ARMS_CHANGE_BLADE_TO_GUN &&
				_action != ACTIONS.ACTION_ARMS_CHANGE_GUN_TO_BLADE &&
				_action != ACTIONS.ACTION_CHANGE_ARMS_BLADE_TO_GUN ){
				return;
			}

			if( is_own_player == true ) {
				PlayerCamera camera = SingletonMonoBehaviour<GameManager>.Instance.playerCamera;
				if( _action == ACTIONS.ACTION_ARMS_CHANGE_BLADE_TO_GUN ) {
					camera.AimEvent();
				} else {
					EquipItemCollection equip_item_collection = SingletonMonoBehaviour<GameManager>.Instance.playerEquipItemCollection;
					if( ! equip_item_collection.CanAimZoomMode() ) {
						return;
					}
					camera.ZoomEvent();
				}

				player_controller.SwitchAimMode( camera.IsAimMode );

				if( camera.IsAimMode == false ) {
					request_sending_action( ACTIONS.ACTION_CHANGE_ARMS_BLADE_TO_GUN );
				}
			} else {
				bool is_aim_mode = !( _action == ACTIONS.ACTION_CHANGE_ARMS_BLADE_TO_GUN );
				player_controller.SwitchAimMode( is_aim_mode );
			}

		}

		void request_sending_action( ACTIONS _action )
		{
			// ACTION_NONE never replaces a queued action.
			if( _action == ACTIONS.ACTION_NONE ) {
				return;
			}
			sending_request_action = _action;
			is_sending_action_requested = true;
		}

		void clear_sending_request_state( )
		{
			is_sending_action_requested = false;
			sending_request_action = ACTIONS.ACTION_NONE;
		}

		void send_action_at_update( )
		{
			bool is_abyss_drive = false;

			is_abyss_drive = is_AbyssDrive( sending_request_action, false );
			// The abyss drive check uses the current combo count, with no increment, because the
			// action has already been kicked.
			player_controller.ReserveSendPlayerAction( sending_request_action, ctrl_info.comboCount, is_abyss_drive );

			clear_sending_request_state( );
		}

		/// <summary>
		/// The cost comes from the blade table, keyed also by combo count, or from the gun table.
		/// Step and arms-change step use their own reduce types, and everything else uses Common.
		/// </summary>
		void use_stamina( )
		{
			int value = 0;

			if( player_controller.armsMode == GameParameter.ArmsModeType.Blade ) {
				value = Singleton< PlayerBasicActionDataManager >.Instance.GetBladeActionUseStamina
					( ctrl_info.currAction, player_controller.bladeType, ctrl_info.comboCount );
			} else {
				value = Singleton< PlayerBasicActionDataManager >.Instance.GetGunActionUseStamina
					( ctrl_info.currAction, player_controller.gunType );
			}

			StaminaReduceType type = StaminaReduceType.Common;
			switch( ctrl_info.currAction ) {
				case ACTIONS.ACTION_STEP:
				case ACTIONS.ACTION_JUMP_STEP:
				case ACTIONS.ACTION_STEP_ALL_WAY:
					type = StaminaReduceType.Step;
					break;
				case ACTIONS.ACTION_ARMS_CHANGE_STEP:
					type = StaminaReduceType.ArmsChangeStep;
					break;
			}
			player_controller.UseStamina( type, value );
		}

		/// <summary>
		/// Fires only when a bullet is reserved and the OP cost can be paid. Both failure cases
		/// cancel the shot and play the empty voice.
		/// </summary>
		public bool ShotBullet( )
		{
			if( hasReservedBullet ) {
				if( player_controller.UseOPWithBullet( ) ) {
					player_controller.ShotBullet( );
					player_controller.PlaySystemVoice( SystemVoiceId.Bullet_Shot );
					return true;
				} else {
					player_controller.CancelShotBullet( );
					player_controller.PlaySystemVoice( SystemVoiceId.Bullet_Empty );
					return false;
				}
			}
			player_controller.CancelShotBullet(  );
			player_controller.PlaySystemVoice(  SystemVoiceId.Bullet_Empty );
			return false;
		}

		/// <summary>
		/// Shared by the local branch path and the other-player path. It makes the reserved action
		/// current, runs the branch, and allows one motion change. In blade mode an unboosted
		/// action whose arms are not in blade form gets its gimmick reverted.
		/// </summary>
		void kick_next_reserved_action_both()
		{
			ctrl_info.SelectAction( reserved_action, player_controller.bladeType );
			branch.InitState();
			branch.ExecBranch();
			enable_mot_change 		= true;
			exist_extra_branch 		= false;
			motion.ClearMemorizedEffects();
			
			if( ( player_controller.armsMode == GameParameter.ArmsModeType.Blade ) &&
				 !ctrl_info.isBoosted && ( arms_controller.GetCurrentForm() != ArmsMotion.ARMS_FORM.Blade )) {
				arms_controller.RevertArmsGimmick( player_controller.bladeType , 1.0f );
			}
		}

		#region Other Player

		MOVE_DIRECTION move_dir_OtherPart;
		float stick_dir_OtherPart;
		/// <summary>
		/// Both yaw fields start at float.MaxValue and are compared for equality, so no yaw is
		/// applied until a rotation value arrives.
		/// </summary>
		float degree_y_OtherPart = float.MaxValue;
		float degree_y_applied_OtherPart = float.MaxValue;

		/// <summary>
		/// Update for other players. No button input or receive window is used, and reserved
		/// actions come from ActionSelectorOther.
		/// </summary>
		public void UpdateAction_OtherPart()
		{
			if( isValid == false ) {
				finish_action( true );
			}

			update_control_OtherPart( );

			if( !isActionRunning ) {
				return;
			}

			update_motion( );
			run_registered_method( );

			bool finish_check = check_action_finish( );
			if( finish_check ) {
				finish_action( true );
			}
		}

		/// <summary>
		/// The executor gets the rotation now. The packet yaw is kept and applied only when an
		/// action finishes or is reset.
		/// </summary>
		public void RequestRotation_OtherPart( ref Quaternion _q_rot, float _rot_degree_y_pkt )
		{
			if( executor == null ) {
				return;
			}
			executor.RequestRotation( ref _q_rot );
			degree_y_OtherPart = _rot_degree_y_pkt;
		}

		public void ApplyRotateY_OtherPart()
		{
			if( is_own_player ) {
				return;
			}
			// Applies each new yaw once.
			if( degree_y_OtherPart == degree_y_applied_OtherPart ) {
				return;
			}
			Quaternion rotation = Quaternion.Euler( 0f, degree_y_OtherPart, 0f );
			IPlayerMove move = player_controller.GetOperationUnit<IPlayerMove> (OperationUnitType.PlayerMove);
			move.RequestRotation( rotation );
			degree_y_applied_OtherPart = degree_y_OtherPart;
		}

		/// <summary>
		/// Starts the reserved action when idle, or branches into it when running, without the
		/// local validity, timing or stamina checks. A jump or a location cancel ends handling
		/// here.
		/// </summary>
		void update_control_OtherPart( )
		{
			if( reserved_action == ACTIONS.ACTION_NONE ) {
				return;
			}

			if( reserved_action == ACTIONS.ACTION_JUMP ) {
				if( player_controller.IsEnableJump( ) ) {
					finish_action( true );
					player_controller.StartJump( );
				}
				return;
			}

			if( check_action_cancel( ) && ( isActionRunning == false ) ) {
				finish_action( false );
				return;
			}

			if( !isActionRunning ) {
				ctrl_info.SelectAction( reserved_action, player_controller.bladeType );
				change_camera_aim_state( reserved_action );
				startup_action( );
			} else {
				update_control_action_run_OtherPart( reserved_action );
			}

			// If startup did not leave an action running, the reservation is kept for the next
			// frame.
			if( !isActionRunning ) {
				return;
			}

			kick_next_reserved_action_both( );
			reserved_action = ACTIONS.ACTION_NONE;
		}

		/// <summary>
		/// The move direction is used once and then reset to Neutral. The stick angle is passed to
		/// the branch only for non-avoidance actions.
		/// </summary>
		void update_control_action_run_OtherPart( ACTIONS _action )
		{
			if( !is_valid_ACTIONS( _action ) ) {
				return;
			}

			MOVE_DIRECTION move_dir = move_direction_OtherPart;
			reserved_action = branch.ReserveBranch( _action, ref move_dir );
			move_dir_OtherPart = MOVE_DIRECTION.Neutral;

			if( ACTIONSComparer.IsAvoidanceAction( reserved_action ) ) {
				return;
			}
			branch.SetStickDirEulerAngle_OtherPart( stick_dir_OtherPart );
		}

		public void SetMoveDirectionOtherPart( MOVE_DIRECTION _move_dir )
		{
			move_dir_OtherPart = _move_dir;
		}

		MOVE_DIRECTION move_direction_OtherPart {
			get {
				return move_dir_OtherPart;
			}
		}

		public void SetStickDirectionOtherPart( float _angle )
		{
			stick_dir_OtherPart = _angle;
		}

		#endregion

		/// <summary>
		/// Restarts motion once after a start or branch. A negative passed time means no usable
		/// time yet, so ctrl_info is not updated.
		/// </summary>
		void update_motion( )
		{
			if( enable_mot_change ) {
				change_motion( );
			}

			float passed_time = motion.GetPassedTime( );
			if( passed_time < 0f ) {
				return;
			}
			ctrl_info.UpdatePassedTime( passed_time );
		}

		/// <summary>
		/// Uses the abyss drive motion id, speed and fade for the current motion number when an
		/// abyss drive method applies. Otherwise the normal motion is used. Clearing
		/// enable_mot_change keeps this to once per action or branch.
		/// </summary>
		void change_motion( )
		{
			if( is_playing_abyss_drive && executor.ExistsAbyssDriveMethod() ) {
				int motion_id = executor.GetAbyssDriveMotionID( ctrl_info.currAction, ctrl_info.motionNo );
				float motion_speed = executor.GetAbyssDriveMotionSpeed( ctrl_info.currAction, ctrl_info.motionNo );
				float fade_time = executor.GetAbyssDriveMotionFadeTime( ctrl_info.currAction, ctrl_info.motionNo );
				motion.SetAlternativeMotion( motion_id, motion_speed, fade_time );
			} else {
				motion.SetNormalMotion( );
			}
			motion.PlayMotion( );
			enable_mot_change = false;
		}

		void run_registered_method( )
		{
			if( is_playing_abyss_drive && executor.ExistsAbyssDriveMethod() ) {
				executor.ExecAbyssDriveAction( );
			} else {
				executor.ExecAction( ctrl_info.currAction, player_controller.armsMode );
			}

			// Grounded actions turn gravity back on each frame after the executor runs.
			if( ctrl_info.location == ACTION_LOCATION.Grounded ) {
				player_controller.SwitchGravityState( true );
			}
		}

		/// <summary>
		/// Marks the action running and locks stamina recovery until init_action_state unlocks it.
		/// An Assault shot keeps gravity and movement, and every other action turns both off.
		/// </summary>
		void startup_action( )
		{
			isActionRunning = true;
			if( player_stamina != null ) {
				player_stamina.LockRecovery();
			}
			enable_aerial = true;
			enable_mot_change = true;
			EnableBranch();
			executor.InitState();

			if( ctrl_info.currAction != ACTIONS.ACTION_SHOOT || player_controller.gunType != GUN_TYPE.Assault ) {
				player_controller.SwitchGravityState( false );
				player_controller.SwitchEnableMove( false );
			}

			motion.ClearMemorizedEffects();
			init_move_motion_state();
			charge_ui_selector.InitState();

			// Other players and APCs keep the combo count they received. Only local control takes
			// the starting combo count from the tables.
			if( player_controller.isOtherPlayerOrApc ) {
				return;
			}

			ctrl_info.comboCount = PlayerBasicActionDataManager.GetComboCount_Start( player_controller.bladeType, ctrl_info.currAction );
			if( ctrl_info.currAction == ACTIONS.ACTION_NORMALATTACK_QUICKDASH && player_controller.bladeType == BLADE_TYPE.Hammer ) {
				ctrl_info.isBoosted = true;
			}
		}

		/// <summary>
		/// Every action except step, jump and landing motions puts the player into the Stand move
		/// state and resets the moving time.
		/// </summary>
		void init_move_motion_state( )
		{
			switch( ctrl_info.currAction ) {
				case ACTIONS.ACTION_STEP:
				case ACTIONS.ACTION_ARMS_CHANGE_STEP:
				case ACTIONS.ACTION_JUMP:
				case ACTIONS.ACTION_JUMP_FALL:
				case ACTIONS.ACTION_JUMP_LANDING:
				case ACTIONS.ACTION_STEP_ALL_WAY:
					return;
				default:
					player_controller.ChangeMoveStateAndResetMovingTime( PlayerController.MOVE_STATE.Stand );
					return;
			}
		}

		/// <summary>
		/// An action ends only when its motion time is used up, or its length is negative, and the
		/// executor or abyss drive method allows the end. Example: length 1.2 and passed time 1.25
		/// lead to asking the executor.
		/// </summary>
		bool check_action_finish( )
		{
			if( !isActionRunning ) {
				return true;
			}

			if( exist_extra_branch ) {
				return false;
			}

			bool is_finish = false;
			if( ctrl_info.passedTime >= ctrl_info.motionLength || ctrl_info.motionLength < 0f ) {
				if( is_playing_abyss_drive && executor.ExistsAbyssDriveMethod()) {
					is_finish = executor.GetEnableAbyssDriveEnd();
				} else {
					is_finish = executor.GetEnableActionEnd();
				}
			}

			return is_finish;
		}

		/// <summary>
		/// Toggles blade and gun, changes the arms form to match, and for the own player switches
		/// the button panels.
		/// </summary>
		void change_player_arms_type( )
		{
			switch( player_controller.armsMode ) {
				case GameParameter.ArmsModeType.Blade:
					player_controller.ChangeArmsType( GameParameter.ArmsModeType.Gun );
					arms_controller.ChangeArmsForm( ArmsMotion.ARMS_FORM.Gun );
					if( is_own_player == true ) {
						SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.SetPanels(UIBtlSpritesManager.PageType.GUN);
					}
					break;
				case GameParameter.ArmsModeType.Gun : 
					player_controller.ChangeArmsType( GameParameter.ArmsModeType.Blade );
					arms_controller.ChangeArmsForm( ArmsMotion.ARMS_FORM.Blade );
					if( is_own_player == true ) {
						SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.SetPanels(UIBtlSpritesManager.PageType.BLADE);
					}
					break;
			}
		}

		/// <summary>
		/// Arms-change actions complete their mode switch only here, when they end. Motion is reset
		/// unless _motion_switch is false, nothing is current, or an Assault shot ended.
		/// </summary>
		void finish_action( bool _motion_switch )
		{
			if( ctrl_info.currAction == ACTIONS.ACTION_SHIELDCHANGE_BLADE_TO_GUN ||
				ctrl_info.currAction == ACTIONS.ACTION_ARMS_CHANGE_STEP ) {
				change_player_arms_type();
			}
			if( ctrl_info.isBoosted ) {
				arms_controller.RevertArmsGimmick( player_controller.bladeType , 1.0f );
			}

			if( _motion_switch && ( ctrl_info.currAction != ACTIONS.ACTION_NONE ) &&
				!(ctrl_info.currAction == ACTIONS.ACTION_SHOOT && player_controller.gunType == GUN_TYPE.Assault)) {
				motion.ResetMotion();
			} 

			player_controller.ResetStateAtActionFinish();

			reserved_action = ACTIONS.ACTION_NONE;

			init_action_state();

			branch.InitState();

			motion.ClearMemorizedEffects();

			// A pending yaw for another player is applied once the action ends.
			ApplyRotateY_OtherPart();

			if (!isOwnPlayer) {
				executor.SetChargeCancel (false);
				executor.SetChargeFinish (false);
			}
		}

		/// <summary>
		/// A cancel happens only when a Grounded or Aerial action no longer matches the ground
		/// state. Actions marked Both never cancel here.
		/// </summary>
		bool check_action_cancel( )
		{
			bool is_cancel_action = false;
			bool isGrounded = ( player_controller.LocationState == PlayerLocationState.Grounded );
			if( isGrounded ) {
				if( ctrl_info.location == ACTION_LOCATION.Aerial ) {
					is_cancel_action = true;
				}
			} else {
				if( ctrl_info.location == ACTION_LOCATION.Grounded ) {
					is_cancel_action = true;	
				}
			}

			return is_cancel_action;
		}

		/// <summary>
		/// Clears the per-action flags, unlocks stamina recovery and turns gravity back on. Because
		/// isValid is cleared too, each update keeps resetting until a new request is accepted.
		/// </summary>
		void init_action_state()
		{
			if( ctrl_info != null ) {
				ctrl_info.InitActCtrlInfo();
			}
			isActionRunning = false;
			if( player_stamina != null ) {
				player_stamina.UnlockRecovery();
			}
			isValid = false;
			flag_cancel_action = false;
			enable_aerial = true;
			enable_mot_change = true;
			EnableBranch();
			exist_extra_branch = false;
			is_playing_abyss_drive = false;
			input.ResetHoldDatas( );

			player_controller.SwitchGravityState( true );
		}

		/// <summary>
		/// Leaves the action at once without finish_action, so no arms-type switch or motion reset
		/// happens. Gravity, movement and the arms form are restored directly.
		/// </summary>
		public void StopActionForDamage( )
		{
			player_controller.SwitchGravityState( true );
			player_controller.SwitchEnableMove( true );
			motion.ClearMemorizedEffects( );
			if( isOwnPlayer ) {
				charge_ui_selector.ChargeUIExit( );
			}
			init_action_state( );
			executor.InitState( );


			if( player_controller.armsMode == GameParameter.ArmsModeType.Blade ) {
				arms_controller.ChangeArmsForm( ArmsMotion.ARMS_FORM.Blade );
			} else {
				arms_controller.ChangeArmsForm( ArmsMotion.ARMS_FORM.Gun );
			}
		}

		public void StopAction()
		{
			// When idle this only drops the pending reservation.
			if( !isActionRunning) {
				reserved_action = ACTIONS.ACTION_NONE;
				return;
			}
			finish_action( true );

		}

		public void EnableMotionChange( ) {
			enable_mot_change = true;
		}

		/// <summary>
		/// True only when idle with a jump still reserved.
		/// </summary>
		public bool isJumpWithNoActions {
			get {
				if( isActionRunning ) {
					return false;
				}

				if( reserved_action == ACTIONS.ACTION_JUMP) {
					return true;
				}

				return false;
			}
		}

		public void ResetActionState()
		{
			init_action_state();
			branch.InitState();

			ApplyRotateY_OtherPart();
		}

		public void RePlayMotion(float _fade_span)
		{
			motion.RePlayMotion( _fade_span );
		}

		/// <summary>
		/// These four actions are handled by the executor in ActionSelectorOther and never become
		/// reserved actions.
		/// </summary>
		static bool is_valid_ACTIONS( ACTIONS _action )
		{
			switch( _action )
			{
				case ACTIONS.ACTION_CHARGE_CANCEL:
				case ACTIONS.ACTION_CHARGE_FINISH:
				case ACTIONS.ACTION_CHARGE_STARTUP_RELEASE:
				case ACTIONS.ACTION_PURSUIT:
				{
					return false;
				}
				default:
				{
					return true;
				}
			}
		}
		/// <summary>
		/// Only charge start and eat actions accept the success flag.
		/// </summary>
		public bool NotifySuccessEatAction()
		{
			if(ctrl_info == null){
				return false;
			}
			if( ctrl_info.currAction != ACTIONS.ACTION_CHARGE_STARTD && ctrl_info.currAction != ACTIONS.ACTION_EAT ){
				return false;
			}
			ctrl_info.isSuccessEat = true;
			return true;
		}

		public GameParameter.GuardLevel CurrentGuardState()
		{
			// Only guard and ring-in actions guard. The level comes from the arms controller for
			// the equipped shield type.
			if( ctrl_info.currAction != ACTIONS.ACTION_GUARD && 
			    ctrl_info.currAction != ACTIONS.ACTION_RINGIN )
			{
				return GameParameter.GuardLevel.Nothing;
			}
			var shield_type = player_controller.shieldType;
			var ret = arms_controller.CurrentShieldMotionType(shield_type);
			return ret;
		}

		public void NotifySuccessGuardAction(GameParameter.DamageLevel _damage_level)
		{
			if(ctrl_info == null){
				return;
			}
			if( ctrl_info.currAction == ACTIONS.ACTION_GUARD ||
				ctrl_info.currAction == ACTIONS.ACTION_RINGIN ) {
				ctrl_info.isSuccessGuard = true;
				
				bool big_knockback = false;
				// Damage levels not listed leave big_knockback false.
				switch(_damage_level)
				{
				case GameParameter.DamageLevel.Small:
				case GameParameter.DamageLevel.Medium:
				case GameParameter.DamageLevel.LargeEnhance:
				case GameParameter.DamageLevel.Special:
				case GameParameter.DamageLevel.SpecialEnhanceLevel1:
					big_knockback = false;
					break;
				case GameParameter.DamageLevel.Large:
				case GameParameter.DamageLevel.LargeEnhanceLevel2:
				case GameParameter.DamageLevel.SpecialEnhanceLevel2:
				case GameParameter.DamageLevel.SpecialEnhanceLevel3:
					big_knockback = true;
					break;
				}
				ctrl_info.isGuardBigKnockback= big_knockback;
			}
		}

		/// <summary>
		/// Looks up the attack branch timing for the current and reserved actions at the current
		/// combo count.
		/// </summary>
		public float GetCurrentBranchTiming(){
			return branch.branchTimings.GetBranchTimingAttack( player_controller.armsMode, 
			                                                   ctrl_info.currAction, 
			                                                   reserved_action, 
			                                                   ctrl_info.comboCount);
		}

		public bool isCurrentChangeAction {
			get {
				return	( ctrl_info.currAction == ACTIONS.ACTION_SHIELDCHANGE_BLADE_TO_GUN ) ||
					( ctrl_info.currAction == ACTIONS.ACTION_ARMS_CHANGE_SPECIAL )   ||
					( ctrl_info.currAction == ACTIONS.ACTION_ARMS_CHANGE_STEP );
			}
		}

		#region Sealed Actions

		/// <summary>
		/// SealAction skips duplicates, so a single Remove fully releases an action. A sealed
		/// action can still be reserved, but update_action never starts it.
		/// </summary>
		List<ACTIONS> list_sealed_actions = new List<ACTIONS>();
		public void ReleaseAllSealedActions()
		{
			list_sealed_actions.Clear();
		}

		public void ReleaseSealedAction( ACTIONS _action )
		{
			if(!is_sealed_action(_action)){
				return;
			}
			list_sealed_actions.Remove( _action );
		}

		public void SealAction( ACTIONS _action )
		{
			if( is_sealed_action( _action ) ) {
				return;
			}
			list_sealed_actions.Add( _action );
		}
		
		bool is_sealed_action(ACTIONS _action)
		{
			return list_sealed_actions.Contains( _action );
		}

		#endregion


		#region About Input Reflect

		/// <summary>
		/// The window during which button input counts while an action runs. A negative bound
		/// closes it. Both are 0 until the first set, and 0 to 0 is always closed.
		/// </summary>
		float input_recreive_span_start;
		float input_recreive_span_end;

		/// <summary>
		/// Guard, ring-in, shoot hold, active holds, Assault shots and charge shots, ShotGun charge
		/// shots, and abyss drives with an input type always accept input. Otherwise the passed
		/// time must lie strictly inside the window. Example: with a window of 0.4 to 0.9, 0.5
		/// passes but 0.4 does not.
		/// </summary>
		public bool CheckCanSetInput( float _passed_time, ACTIONS _action )
		{
			if( _action == ACTIONS.ACTION_GUARD ||
			    _action == ACTIONS.ACTION_RINGIN ||
			    _action == ACTIONS.ACTION_SHOOT_HOLD ) {
				return true;
			} else if( input.isHoldAction ) {
				return true;
			}

			if( player_controller.gunType == GUN_TYPE.Assault ) {
				if( _action == ACTIONS.ACTION_CHARGESHOOT ||
					_action == ACTIONS.ACTION_SHOOT ) {
					return true;
				}
			}

			if( player_controller.gunType == GUN_TYPE.ShotGun ) {
				if( _action == ACTIONS.ACTION_CHARGESHOOT ){
					return true;
				}
			}

			if( is_playing_abyss_drive && executor.ExistsAbyssDriveMethod() ) 
				{
					if( executor.GetAbyssDriveInputType() != AbyssDriveInputType.AbyssDriveInputType_None )
				{
				return true;
					}
			}

		
			bool ret = false;
			
			if( input_recreive_span_start < 0f ||
				input_recreive_span_end < 0f ) {
				return ret;
			}

			if( input_recreive_span_start < _passed_time &&
				_passed_time < input_recreive_span_end ) {
				ret = true;
			}

			return ret;
		}

		void set_input_receive_timing( ACTIONS _action, int _combo_count )
		{
			float start_time = 0f;
			float end_time = 0f;

			// Abyss drive windows come from the equipped drive's action data for the combo count.
			// If that data is missing, 0 to 0 is set, which closes the window.
			if( is_playing_abyss_drive && executor.ExistsAbyssDriveMethod() ) {
				AbyssDriveDataMaster master = Singleton<AbyssDriveDataManager>.Instance.GetMaster( player_controller.equipedAbyssDriveID.WithoutLevelId );
				PlayerActionDataMaster action_master = master.GetActionMaster( _combo_count );
				if( action_master != null ) {
					start_time = action_master.inputStartTime;
					end_time = action_master.inputEndTime;
				}
			} else {
				switch( player_controller.armsMode ) {
					case GameParameter.ArmsModeType.Blade:
						BLADE_TYPE blade_type = player_controller.bladeType;
						start_time = Singleton<PlayerBasicActionDataManager>.Instance.GetInputStartTime( blade_type, _action, _combo_count );
						end_time = Singleton<PlayerBasicActionDataManager>.Instance.GetInputEndTime( blade_type, _action, _combo_count );
						break;
					case GameParameter.ArmsModeType.Gun:
						GUN_TYPE gun_type = player_controller.gunType;
						start_time = Singleton<PlayerBasicActionDataManager>.Instance.GetInputStartTime( gun_type, _action, _combo_count );
						end_time = Singleton<PlayerBasicActionDataManager>.Instance.GetInputEndTime( gun_type, _action, _combo_count );
						break;
				}
			}
			input_recreive_span_start = start_time;
			input_recreive_span_end = end_time;
		}
		#endregion

		#region Enable Move

		/// <summary>
		/// Actions during which the player may still move: charge boost in its start or loop part,
		/// Assault shot, and Spear quick dash.
		/// </summary>
		bool is_enable_move_action()
		{
			switch( ctrl_info.currAction ) {
				case ACTIONS.ACTION_CHARGE_BOOST:
					if( ctrl_info.chargePart == CHARGE_PART.ChargeStart || 
						ctrl_info.chargePart == CHARGE_PART.ChargeLoop ) {
						return true;
					}
					break;
				case ACTIONS.ACTION_SHOOT:
					if( player_controller.gunType == GUN_TYPE.Assault ) {
						return true;
					}
					break;
				case ACTIONS.ACTION_NORMALATTACK_QUICKDASH:
					if( player_controller.bladeType == BLADE_TYPE.Spear ) {
						return true;
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// Movement is always allowed when idle.
		/// </summary>
		public bool IsEnableMove()
		{
			if( !isActionRunning ) {
				return true;
			}

			if( is_enable_move_action() ) {
				return true;
			}

			return false;
		}

		#endregion
	}
}
