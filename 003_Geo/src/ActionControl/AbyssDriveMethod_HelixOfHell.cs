/*
 * Keeps a looping abyss drive at combo step 5 going by resending the N0_ATTACK step-5 action once
 * per loop-animation length while in Loop. InitState fetches the puppeteer and the length of the
 * loop motion, falling back to -1 without a puppeteer. The loop may end only after at least one
 * resend; then the own player ends it when the SlashVEat hold stops, sending MICHIBIKU_END, and
 * other players when the inherited released flag is set.
 */
using UnityEngine;
using Geo.Common;

namespace ActionControl
{
	/// <summary>
	/// 連地獄　コモンクラス
	/// </summary>
	public class AbyssDriveMethod_HelixOfHell : AbyssDriveMethodBase
	{
		const float INVALID_ONE_LOOP_LENGTH = -1.0f;

		IPuppeteer puppeteer;

		float one_loop_length = INVALID_ONE_LOOP_LENGTH;
		float passed_time_for_resending;

		bool done_minimum_loop;

		/// <summary>
		/// 初期化
		/// </summary>
		public AbyssDriveMethod_HelixOfHell(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, ArmsController _arms)
		: base(_info, _input, _action, _player, _arms)
		{}

		/// <summary>
		/// ステートの初期化
		/// </summary>
		public override void InitState()
		{
			base.InitState();

			if(puppeteer == null) { puppeteer = playerController.GetOperationUnit<IPuppeteer>(OperationUnitType.Puppeteer); }

			if(puppeteer != null)
			{
				// Index 2 selects the loop motion among the abyss drive motions built for
				// N0_ATTACK; its length becomes the resend period.
				int id_loop = MotionNamesUtility.CalcIDAbyssDrive(ACTIONS.N0_ATTACK, 2);
				one_loop_length = puppeteer.GetAnimationLength(id_loop);
			}
			else
			{
				one_loop_length = INVALID_ONE_LOOP_LENGTH;
			}

			passed_time_for_resending = 0.0f;
			done_minimum_loop = false;
		}

		/// <summary>
		/// アビスドライブをプレイヤー側に反映させる
		/// </summary>
		public override void AbyssDriveUpdate()
		{
			separate_motion_shifter();

			// Only at combo step 5 and only in Begin are branching blocked and input hold
			// activated.
			if(5 == actionInfo.comboCount
			&& SeparatedMotionsPart.Begin == motionPart
			)
			{
				actionController.DisableBranch();
				activate_input_hold();
			}

			if(SeparatedMotionsPart.Loop == motionPart)
			{
				playerController.LookAtInputDirection(); //入力方向を向く
				resend_action_packet(); //途中でツザキどーーん(ActionCodeC224J5)を行ってしまうので
			}
		}

		/// <summary>
		///モーションをつなげるためにアクションを再送する
		/// </summary>
		void resend_action_packet()
		{
			// Time starts counting only after the motion's elapsed time is positive.
			if(0.0f < actionInfo.passedTime)
			{
				passed_time_for_resending += Time.deltaTime;
			}

			if(passed_time_for_resending > one_loop_length)
			{
				playerController.ReserveSendPlayerAction(ACTIONS.N0_ATTACK, 5, true);
				// Keeps the overshoot: with a 1.2 s loop and 1.25 s counted, one packet is sent
				// and 0.05 s carries over.
				passed_time_for_resending %= one_loop_length;
				done_minimum_loop = true;
			}
		}

		/// <summary>
		/// ループモーションを終了するか否かの判別
		/// </summary>
		protected override bool check_finish_loop()
		{
			// Blocks ending before the first resend, so at least one full loop plays.
			if(false == done_minimum_loop) { return false; }

			bool should_end = false;
			if(actionController.isOwnPlayer)
			{
				should_end = check_for_own_player();
			}
			else
			{
				should_end = check_for_other_player();
			}

			if(should_end) { actionController.EnableBranch(); }

			return should_end;
		}

		/// <summary>
		/// 操作対象のアバターが入力する場合の終了判定
		/// </summary>
		bool check_for_own_player()
		{
			// Any other button or state counts as release and ends the loop immediately, after
			// sending the end action.
			bool is_hold_input = (actionInput.buttonState == ButtonEventState.IsPressed)
			|| (actionInput.buttonState == ButtonEventState.IsPressStarted);
			bool is_match_button = ActionButtons.ACTION_BUTTONS.SlashVEat == actionInput.button;

			if(is_hold_input && is_match_button) { return false; }

			playerController.ReserveSendPlayerAction(ACTIONS.MICHIBIKU_END, 5, true);
			return true;
		}

		/// <summary>
		/// 操作対象のアバター以外のアバターが入力する場合の終了判定
		/// </summary>
		bool check_for_other_player()
		{
			if(isReleasedHoldInput) { return true; } //入力してアクションが来た
			return false;
		}
	}
}
