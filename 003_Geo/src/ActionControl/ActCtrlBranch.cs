/*
 * Decides whether the running action may branch into the next. GetNextAction maps a button to a
 * candidate action and checks it against the branch table: the abyss drive data when that drive
 * controls itself, otherwise the basic action data for the blade or gun. ReserveBranch stores the
 * chosen action, SetBranchTiming sets the normal and advanced timings for the combo step, and
 * CheckEnableBranch compares the motion's elapsed time with them whenever it is called. ExecBranch
 * then applies the branch, and InitState clears the timings and the reservation.
 */
using Geo.Client;
using Geo.Common;
using UnityEngine;

namespace ActionControl
{
	/// <summary>
	/// ActCtrlBranch
	/// </summary>
	public class ActCtrlBranch
	{
		/// <summary>
		/// For a Buster air heavy attack, branching closes at 0.41 s of the motion instead of
		/// staying open.
		/// </summary>
		const float BusterAirHeabyAttackStepTiming = 0.41f; //バスターの空中ヘビーモーション中の発生タイミング
		/// <summary>
		/// Immutable result of one CheckEnableBranch call; isAdvanced tells the caller the advanced
		/// window was consulted.
		/// </summary>
		public class BranchCheckResult
		{
			public readonly bool enableBranch;
			public readonly bool isAdvanced;
			public readonly bool emitEffect;

			public BranchCheckResult(bool _enable_branch, bool _is_advanced, bool _emit_effect)
			{
				enableBranch = _enable_branch;
				isAdvanced = _is_advanced;
				emitEffect = _emit_effect;
			}
		}

		public readonly BranchTimings branchTimings;

		readonly ActCtrlsManager manager;
		readonly ActCtrlInfo info;
		readonly ActCtrlExecutor executor;
		readonly PlayerController player;
		/// <summary>
		/// ACTIONS.Max stands for no reserved action.
		/// </summary>
		ACTIONS reserved_action = ACTIONS.Max;
		/// <summary>
		/// Zero or negative timings never open a branch.
		/// </summary>
		float branch_time;
		float advanced_branch_time;
		bool is_reserving_next;
		/// <summary>
		/// Yaw received for a non-own player; the dirty flag makes
		/// update_direction_control_and_other apply it once.
		/// </summary>
		float stick_dir_euler_angle_OtherPart;
		bool bis_dirty_euler_angle_OtherPart;

		//--------------

		AbyssDriveActionData abyss_drive_data;

		//--------------

		bool IsBusterAirHeavyAttack{ get{ return player.bladeType == BLADE_TYPE.Buster && info.currAction == ACTIONS.H_ATTACK; } }

		//--------------

		/// <summary>
		/// クラスインスタンスを生成
		/// </summary>
		public ActCtrlBranch(ActCtrlsManager _manager, ActCtrlInfo _info, ActCtrlInput _input, ActCtrlExecutor _executor, PlayerController _player)
		{
			manager = _manager;
			info = _info;
			executor = _executor;
			player = _player;
			branchTimings = new BranchTimings(player.bladeType, player.gunType);
			return;
		}

		/// <summary>
		/// ステートの初期化
		/// </summary>
		public void InitState()
		{
			// Clears the reservation too, so a branch reserved in an earlier state cannot fire
			// later.
			branch_time = 0.0f;
			advanced_branch_time = 0.0f;
			is_reserving_next = false;
			reserved_action = ACTIONS.Max;
			executor.InitState();
		}

		/// <summary>
		/// アビスドライブのデータを設定
		/// </summary>
		public void SetAbyssDriveData(AbyssDriveActionData _abyss_drive_data) { abyss_drive_data = _abyss_drive_data; }
		/// <summary>
		/// アビスドライブのデータを消去
		/// </summary>
		public void RemoveAbyssDriveData() { abyss_drive_data = null; }

		/// <summary>
		/// BT(branch timing)の算出
		/// </summary>
		public void SetBranchTiming(ACTIONS _action, int _combo_count)
		{
			// The drive check uses the current action, while the timing lookup uses the next
			// action.
			bool is_abyss_drive = false;
			if(null != abyss_drive_data) { is_abyss_drive = abyss_drive_data.IsAbyssDrive(info.currAction, _combo_count); }

			if(is_abyss_drive && abyss_drive_data.IsOriginalControl())
			{
				branch_time = abyss_drive_data.GetBranchTiming(_action, _combo_count);
				advanced_branch_time = abyss_drive_data.GetAdvancedBranchTiming(_combo_count);
			}
			else
			{
				branch_time = branchTimings.GetBranchTimingAttack(player.armsMode, info.currAction, _action, _combo_count);
				// For non-Blade modes the advanced timing is not recomputed, so it keeps its
				// previous value, which is zero after InitState.
				if(Geo.Common.GameParameter.ArmsModeType.Blade == player.armsMode)
				{
					advanced_branch_time = branchTimings.GetAdvancedBranchTiming(info.currAction, _combo_count);
				}
			}

			return;
		}

		/// <summary>
		/// BT(branch timing)の再チェック
		/// </summary>
		public BranchCheckResult CheckEnableBranch()
		{
			// A branch needs a positive timing and a reservation. The advanced window is tried
			// only when the normal check fails; in that case is_advanced is set true whether or
			// not the advanced check passes.
			bool enable_branch = false;
			bool is_advanced = false;
			float passed_time = info.passedTime; //このモーションに入ってから経過した時間

			if(0.0f < branch_time
			&& is_reserving_next
			)
			{
				bool possible_advanced_branch = check_possible_advanced_branch();
				enable_branch = check_branch(passed_time);

				if(possible_advanced_branch && enable_branch == false)
				{
					enable_branch = check_advanced_branch(passed_time);
					is_advanced = true;
				}
			}

			// A dodge with backward input never branches, overriding both windows.
			if(ACTIONSComparer.IsAvoidanceAction(info.currAction)
			&& MOVE_DIRECTION.Backward == info.inputDirection
			)
			{
				enable_branch = false;
				is_advanced = false;
			}

			bool emit_effect = true;
			switch(player.bladeType)
			{
			case BLADE_TYPE.Buster:
				// Reserving EXTEND_BLADE on a Buster suppresses the branch effect.
				if(ACTIONS.EXTEND_BLADE == reserved_action) { emit_effect = false; }
				break;
			}

			var check_result = new BranchCheckResult(enable_branch, is_advanced, emit_effect);
			return check_result;
		}

		bool check_advanced_branch(float _time)
		{
			bool is_enable_branch = false;

			if(0.0f < advanced_branch_time)
			{
				// Counts only when earlier than the normal timing: with normal 0.6, advanced 0.3
				// and 0.4 s elapsed, the normal check fails but this passes.
				is_enable_branch = (_time > advanced_branch_time) && (advanced_branch_time < branch_time);
			}

			return is_enable_branch;
		}

		bool check_branch(float _time)
		{
			bool is_enable_branch = false;

			if(branch_time < 0.0f) { return false; }

			// With branch_time 0.3 the window is (0.3, 0.41): 0.35 s passes, 0.45 s fails; at 0.41
			// or more it is a plain after-time check.
			if(IsBusterAirHeavyAttack && branch_time < BusterAirHeabyAttackStepTiming)
			{
				is_enable_branch = (branch_time < _time) && (_time < BusterAirHeabyAttackStepTiming);
			}
			else
			{
				is_enable_branch = (_time > branch_time);
			}

			return is_enable_branch;
		}

		/// <summary>
		/// 次のアクションを予約する
		/// </summary>
		public ACTIONS ReserveBranch(ACTIONS _action, ref MOVE_DIRECTION _outin_move_dir)
		{
			reserved_action = ACTIONS.Max;
			is_reserving_next = true;
			reserved_action = _action;
			// Kept because the dodge helper first overwrites the out parameter with Neutral but
			// still needs the buffered direction for other players.
			MOVE_DIRECTION saved_direction = _outin_move_dir;
			if(ACTIONSComparer.IsAvoidanceAction(_action))
			{
				bool bis_grounded_at_this_moment = player.LocationState == PlayerLocationState.Grounded;
				reserve_work_on_action_dodge(bis_grounded_at_this_moment, out _outin_move_dir, saved_direction);
			}

			return reserved_action;
		}

		/// <summary>
		/// 回避アクションの予約における処理
		/// </summary>
		/// <param name="_bis_grounded_at_this_moment">この瞬間、接地状態であるか</param>
		/// <param name="_outin_move_dir">この瞬間時、向きベクトル</param>
		/// <param name="_in_move_dir">バッファして置きたい入力時、向きベクトル</param>
		void reserve_work_on_action_dodge(bool _bis_grounded_at_this_moment, out MOVE_DIRECTION _outin_move_dir, MOVE_DIRECTION _in_move_dir)
		{
			// Airborne players, own or other, always return Neutral.
			_outin_move_dir = MOVE_DIRECTION.Neutral;

			if(manager.isOwnPlayer)
			{
				if(_bis_grounded_at_this_moment)
				{
					// The own player uses the current stick direction, while other players use the
					// direction buffered at input time.
					MOVE_DIRECTION outin_dir = player.moveDirection; //現在入力されている方向。内部で数値が最新に更新される
					manager.SetDirectionPlayerMove(outin_dir); //アクションでフレームを損した状態で正しいアニメーをさせたい。
					_outin_move_dir = outin_dir;
				}
				else
				{
					player.LookAtInputDirection(); //入力方向に向く
				}
			}
			else
			{
				if(_bis_grounded_at_this_moment)
				{
					manager.SetDirectionPlayerMove(_in_move_dir);
				}
			}

			return;
		}

		/// <summary>
		/// 接続したアクションを実行する
		/// </summary>
		public void ExecBranch()
		{
			// The own player updates through the executor; other players just take the combo count
			// as the motion number.
			if(player.isOwnPlayer) { executor.UpdateDatasForBranch(); }
			else { info.motionNo = info.comboCount; }

			update_direction_control_and_other();
			// Every branch passes false here, the opposite of what the abyss drive Loop parts
			// pass.
			player.SwitchGravityState(false);
			return;
		}

		/// <summary>
		/// 枝分かれする時に、スティックの方向を向くようTriggerする用
		/// </summary>
		public void SetStickDirEulerAngle_OtherPart(float _euler_angle)
		{
			stick_dir_euler_angle_OtherPart = _euler_angle;
			bis_dirty_euler_angle_OtherPart = true;
			return;
		}

		void update_direction_control_and_other()
		{
			// Dodges get their direction when reserved, so no turn is applied here.
			if(ACTIONSComparer.IsAvoidanceAction(info.currAction)) { return; }

			//入力されたスティックの方向を向いて欲しいユーザだけ
			if(manager.isOwnPlayer)
			{
				player.LookAtInputDirection();
				return;
			}
			else if(false == bis_dirty_euler_angle_OtherPart) { return; }

			// Only yaw is applied, taken from the received stick angle.
			Quaternion setter_target_pos = Quaternion.Euler(0.0f, stick_dir_euler_angle_OtherPart, 0.0f);
			IOthersPlayerBase puppeteer_that = player.GetOperationUnit<IOthersPlayerBase>(OperationUnitType.UniqueOperation);
			puppeteer_that.SetRotationDirect(ref setter_target_pos);
			bis_dirty_euler_angle_OtherPart = false;
			return;
		}

		/// <summary>
		/// 次のアクションを決定
		/// </summary>
		public ACTIONS GetNextAction(ActionButtons.ACTION_BUTTONS _button, bool _is_hold)
		{
			ACTIONS next_action = ACTIONS.Max;
			bool enable_branch = false;
			ACTIONS next_action_temp = convert_to_actions(_button, _is_hold);

			// A self-controlled abyss drive decides branching from its own data by combo count;
			// otherwise the basic data is looked up per blade or gun type.
			if(manager.IsCurrentAbyssDrive() && abyss_drive_data.IsOriginalControl())
			{
				enable_branch = abyss_drive_data.IsEnableBranch(info.comboCount, next_action_temp);
			}
			else
			{
				switch(player.armsMode)
				{
				case Geo.Common.GameParameter.ArmsModeType.Blade:
					enable_branch = PlayerBasicActionDataManager.Instance.GetBranchFlag(player.bladeType, info.currAction, next_action_temp, info.comboCount);
					break;
				case Geo.Common.GameParameter.ArmsModeType.Gun:
					enable_branch = PlayerBasicActionDataManager.Instance.GetBranchFlag(player.gunType, info.currAction, next_action_temp, info.comboCount);
					break;
				}
			}

			if(enable_branch) { next_action = next_action_temp; }
			return next_action;
		}

		ACTIONS convert_to_actions(ActionButtons.ACTION_BUTTONS _button, bool _is_hold)
		{
			// Max means no action; the table check then refuses it as the next action.
			ACTIONS emit_action = ACTIONS.Max; //表示上のアクションＩＤ（実際はアクションで再生されるものが異なる場合も往々にしてある）

			bool bis_grounded = player.LocationState == PlayerLocationState.Grounded;

			//通常時ジャンプボタン入力.
			if(_button == ActionButtons.ACTION_BUTTONS.Jump)
			{
				if(player.IsEnableJump()) { emit_action = ACTIONS.JUMP; }
				return emit_action;
			}

			//通常時長押し.
			if(_is_hold)
			{
				switch(_button)
				{
				case ActionButtons.ACTION_BUTTONS.SlashVEat:
					emit_action = info.isComboStarted ? ACTIONS.N_CHARGE_BEGIN : ACTIONS.N_CHARGE_BEGIN_IMMEDIATE;
					break;
				}

				return emit_action;
			}

			// From a dodge, grounded players get charged or first-step attacks, airborne players
			// the air attacks.
			if(ACTIONSComparer.IsAvoidanceAction(info.currAction))
			{
				switch(_button)
				{
				case ActionButtons.ACTION_BUTTONS.SlashHCharge : emit_action = bis_grounded ? ACTIONS.H_CHARGE_ATTACK : ACTIONS.H_ATTACK; break;
				case ActionButtons.ACTION_BUTTONS.SlashVEat : emit_action = bis_grounded ? ACTIONS.N1_ATTACK : ACTIONS.N_ATTACK; break;
				case ActionButtons.ACTION_BUTTONS.BladeUnique : emit_action = ACTIONS.EXTEND_BLADE; break;
				case ActionButtons.ACTION_BUTTONS.Guard : emit_action = ACTIONS.GUARD; break;
				}

				return emit_action;
			}
			else if(ACTIONS.AVOID_BACKSTEP == info.currAction)
			{
				// From a backstep only the two slash buttons map, both to air attacks.
				switch(_button)
				{
				case ActionButtons.ACTION_BUTTONS.SlashHCharge : emit_action = ACTIONS.H_ATTACK; break;
				case ActionButtons.ACTION_BUTTONS.SlashVEat : emit_action = ACTIONS.N_ATTACK; break;
				default: break;
				}

				return emit_action;
			}

			if(bis_grounded)
			{
				switch(_button)
				{
				case ActionButtons.ACTION_BUTTONS.SlashHCharge : emit_action = info.isBoosted ? ACTIONS.BOOST_H_1 : ACTIONS.H0_ATTACK; break;
				case ActionButtons.ACTION_BUTTONS.SlashVEat : emit_action = info.isBoosted ? ACTIONS.BOOST_V_1 : ACTIONS.N0_ATTACK; break;
				// Boost takes priority; otherwise a Long blade pressing the unique button during
				// EXTEND_BLADE gets DASH_ATTACK.
				case ActionButtons.ACTION_BUTTONS.BladeUnique : emit_action = info.isBoosted ? ACTIONS.BOOST_U_1 : ((player.bladeType == BLADE_TYPE.Long && info.currAction == ACTIONS.EXTEND_BLADE) ? ACTIONS.DASH_ATTACK : ACTIONS.EXTEND_BLADE); break;
				case ActionButtons.ACTION_BUTTONS.Dodge : emit_action = ACTIONS.AVOID_ROLLING; break;
				case ActionButtons.ACTION_BUTTONS.Guard : emit_action = ACTIONS.GUARD; break;
				}

				return emit_action;
			}

			// In the air only H_ATTACK, EXTEND_BLADE and N_ATTACK can chain; any other current
			// action gives Max. Dodge maps to a backstep only for a Buster.
			switch(info.currAction)
			{
			case ACTIONS.H_ATTACK :
			case ACTIONS.EXTEND_BLADE :
				switch(_button)
				{
				case ActionButtons.ACTION_BUTTONS.SlashHCharge : emit_action = ACTIONS.H_ATTACK; break;
				case ActionButtons.ACTION_BUTTONS.SlashVEat : emit_action = ACTIONS.N_ATTACK; break;
				case ActionButtons.ACTION_BUTTONS.Guard : emit_action = ACTIONS.CANCEL_EXTEND_BLADE; break;
				case ActionButtons.ACTION_BUTTONS.Dodge :
					if(player.bladeType == BLADE_TYPE.Buster) { emit_action = ACTIONS.AVOID_BACKSTEP; }
					break;
				}
				break;
			case ACTIONS.N_ATTACK :
				switch(_button)
				{
				case ActionButtons.ACTION_BUTTONS.SlashHCharge : emit_action = ACTIONS.H0_ATTACK; break;
				case ActionButtons.ACTION_BUTTONS.SlashVEat : emit_action = ACTIONS.N0_ATTACK; break;
				case ActionButtons.ACTION_BUTTONS.BladeUnique : emit_action = ACTIONS.EXTEND_BLADE; break;
				case ActionButtons.ACTION_BUTTONS.Dodge : emit_action = ACTIONS.AVOID_ROLLING; break;
				case ActionButtons.ACTION_BUTTONS.Guard : emit_action = ACTIONS.GUARD; break;
				}
				break;
			}

			return emit_action;
		}

		bool check_possible_advanced_branch()
		{
			bool is_possible_advanced_branch = false;

			// Buster allows early guard or cancel-extend unless the current action is already one
			// of them; Short allows early roll, jump or backstep. Other blades never take the
			// advanced window.
			switch(player.bladeType)
			{
			case BLADE_TYPE.Buster:
				switch(reserved_action)
				{
				case ACTIONS.GUARD:
				case ACTIONS.CANCEL_EXTEND_BLADE:
					if(info.currAction != ACTIONS.GUARD
					&& info.currAction != ACTIONS.CANCEL_EXTEND_BLADE
					)
					{
						is_possible_advanced_branch = true;
					}
					break;
				}
				break;
			case BLADE_TYPE.Short:
				switch(reserved_action)
				{
				case ACTIONS.AVOID_ROLLING:
				case ACTIONS.JUMP:
				case ACTIONS.AVOID_BACKSTEP:
					is_possible_advanced_branch = true;
					break;
				}
				break;
			}

			return is_possible_advanced_branch;
		}
	}
}
