/*
 * Runs a charge crush abyss drive. Begin blocks branching and End allows it again, clearing the
 * charge effects once they are still alive and at least 1 s has passed. Until End, each update
 * checks the hold (own player) or a received cancel (other players) and rotates the player. The
 * loop-finish check drains stamina for the own player, marks the charge complete after 1.1 s with
 * its effects, and then ends the loop on button release or the received finish flag. Effect
 * handles use -1 for none, so repeated removal is harmless.
 */
using UnityEngine;
using Geo.Common;
using Geo.Client;

namespace ActionControl
{
	/// <summary>
	/// チャージクラッシュ　コモンクラス
	/// </summary>
	public class AbyssDriveMethod_ChargeCrushCommon : AbyssDriveMethodBase
	{
		PlayerMotionTimelineID timeline_id;

		readonly string EFFECT_CHARGE_LOOP_HAND = "ef_ac_bb_chargecrash_Light"; //e.g. c112 アビスドライブ：チャージクラッシュ手のエフェクト
		readonly float CHARGE_ATTACK_COMP_SEC = 1.1f; //e.g. 1.1f 溜め攻撃完了までの時間
		readonly float CHARGE_ATTACK_LOOP_EFFECT_REMOVE_SEC = 1.0f; //e.g. 1.0f チャージアタックLoopエフェクトを消す時間
		readonly int CHARGE_ATTACK_LOOP_USE_STAMINA_VALUE = 1000; //e.g. 1000 チャージアタック溜め中にかかるスタミナの消費量
		readonly float CHARGE_ATTACK_LOOP_USE_STAMINA_SEC = 1.0f; //e.g. 1.0f チャージアタック溜め中にかかるスタミナの消費間隔

		/// <summary>
		/// Handles of the looping blade and hand effects; remove_charge_attack_loop_effect skips
		/// negative values and writes -1 back after removing.
		/// </summary>
		int effect_id_charge_attack_loop_blade;
		int effect_id_charge_attack_loop_hand;
		bool is_charge_comp;
		/// <summary>
		/// Only the fraction below one drain interval is kept between frames; InitState does not
		/// reset it, so a leftover fraction can carry into the next charge.
		/// </summary>
		float charge_attack_stamina_elapsed_sec; //チャージアタックループ中消費した秒換算

		/// <summary>
		/// 初期化
		/// </summary>
		public AbyssDriveMethod_ChargeCrushCommon(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, ArmsController _arms)
		: base(_info, _input, _action, _player, _arms)
		{
			motionPart = SeparatedMotionsPart.Begin;
		}

		/// <summary>
		/// ステートの初期化
		/// </summary>
		public override void InitState()
		{
			base.InitState();

			timeline_id = playerController.equipedAbyssDriveID;

			if(timeline_id == null)
			{
				return;
			}

			// Skipped when no drive is equipped; otherwise a new attempt starts uncharged and
			// without loop effects from the previous one.
			is_charge_comp = false;
			remove_charge_attack_loop_effect(ref effect_id_charge_attack_loop_blade);
			remove_charge_attack_loop_effect(ref effect_id_charge_attack_loop_hand);
		}

		/// <summary>
		/// アビスドライブをプレイヤー側に反映させる
		/// </summary>
		public override void AbyssDriveUpdate()
		{
			switch(motionPart)
			{
			case SeparatedMotionsPart.Begin:
				actionController.DisableBranch();
				break;
			case SeparatedMotionsPart.Loop:
				break;
			case SeparatedMotionsPart.End:
				// Uses the elapsed time of the End motion: with 1.0 s, effects stay for the first
				// second of End and are removed on the first update after it.
				if(0 <= effect_id_charge_attack_loop_blade
				&& CHARGE_ATTACK_LOOP_EFFECT_REMOVE_SEC <= actionInfo.passedTime
				)
				{
					remove_charge_attack_loop_effect(ref effect_id_charge_attack_loop_blade);
					remove_charge_attack_loop_effect(ref effect_id_charge_attack_loop_hand);
				}

				actionController.EnableBranch();
				break;
			}

			// Here the shifter runs after the switch, so a part change made this frame is acted on
			// by the switch only in the next update.
			separate_motion_shifter();

			if(motionPart != SeparatedMotionsPart.End)
			{
				check_holding_or_cancel_charge();
				RotatePlayerCtrl();
			}
		}

		/// <summary>
		/// ログイン側に依存せず、チャージアタック中のボタンが離されたことをチェックする
		/// </summary>
		public bool is_charge_finish_control_and_other
		{
			get
			{
				// The own player reads the local button state; every other player depends on the
				// inherited isChargedFinish flag instead of input.
				if(actionController.isOwnPlayer) { return ButtonEventState.IsPressCanceled == actionInput.buttonState; }
				else { return isChargedFinish; }
			}
		}

		/// <summary>
		/// チャージアタック中のボタンが押され続けているかチェックする
		/// </summary>
		void check_holding_or_cancel_charge()
		{
			if(actionController.isOwnPlayer)
			{
				// Holding counts only while the loop-motion event is not running and the button is
				// pressed or just pressed; anything else makes the own player send
				// CHARGE_ATTACK_CANCEL and stop.
				bool is_hold_n_action =
					false == playerController.IsRunLoopMotionEvent
				&& (ButtonEventState.IsPressed == actionInput.buttonState
				|| ButtonEventState.IsPressStarted == actionInput.buttonState
				);

				if(is_hold_n_action) { return; }

				playerController.ReserveSendPlayerAction(ACTIONS.CHARGE_ATTACK_CANCEL, 0, false);
			}
			else if(false == isCanceledCharge) { return; }

			// Reached by the own player after a cancel was sent, or by another player once
			// isCanceledCharge is set.
			actionController.StopAction();
			remove_charge_attack_loop_effect(ref effect_id_charge_attack_loop_blade);
			remove_charge_attack_loop_effect(ref effect_id_charge_attack_loop_hand);
		}

		/// <summary>
		/// ループモーションを終了する（からのチャージ終了する）か否かの判別
		/// </summary>
		protected override bool check_finish_loop()
		{
			// Cleared on every check, so the action cannot end through that flag while the charge
			// loop runs.
			enableActionEnd = false;

			if(actionController.isOwnPlayer)
			{
				charge_attack_stamina_elapsed_sec += Time.deltaTime;

				if(CHARGE_ATTACK_LOOP_USE_STAMINA_SEC <= charge_attack_stamina_elapsed_sec)
				{
					// The cast truncates the number of whole intervals before scaling: 2.3 s
					// elapsed with a 1.0 s interval gives 2 × 1000 = 2000 stamina, leaving 0.3 s
					// for the next check.
					int count_reduce_stamina = (int)(charge_attack_stamina_elapsed_sec / CHARGE_ATTACK_LOOP_USE_STAMINA_SEC) * CHARGE_ATTACK_LOOP_USE_STAMINA_VALUE;
					charge_attack_stamina_elapsed_sec = charge_attack_stamina_elapsed_sec % CHARGE_ATTACK_LOOP_USE_STAMINA_SEC;
					playerController.UseStamina(StaminaReduceType.Charge, count_reduce_stamina);
				}
			}

			if(false == is_charge_comp)
			{
				// Completion is tested against the motion's elapsed time; the frame that completes
				// still returns false, so finishing needs at least one more check.
				if(CHARGE_ATTACK_COMP_SEC <= actionInfo.passedTime)
				{
					is_charge_comp = true;
					play_charge_attack_comp_effect();
				}

				return false;
			}

			// Only reached after completion, so releasing earlier never finishes the loop here.
			if(is_charge_finish_control_and_other)
			{
				if(actionController.isOwnPlayer)
				{
					playerController.ReserveSendPlayerAction(ACTIONS.CHARGE_ATTACK_FINISH, 0, false);
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// 溜め攻撃完了エフェクトを再生
		/// </summary>
		void play_charge_attack_comp_effect()
		{
			// The loop effects are removed first so the new handles don't leave earlier instances
			// behind; the completion effect's handle is not stored by this class.
			remove_charge_attack_loop_effect(ref effect_id_charge_attack_loop_blade);
			remove_charge_attack_loop_effect(ref effect_id_charge_attack_loop_hand);

			int comp_effect_id = playerController.GenerateEffectAttached("ef_ac_bb_chargecrash_Light_NOBA", "Sword_offset", Vector3.zero, Quaternion.identity);
			effect_id_charge_attack_loop_blade = playerController.GenerateEffectAttached("ef_ac_bb_chargecrash", "Sword_offset", Vector3.zero, Quaternion.identity);
			effect_id_charge_attack_loop_hand = playerController.GenerateEffectAttached(EFFECT_CHARGE_LOOP_HAND, "Sword_offset", Vector3.zero, Quaternion.identity);

			EffectManager.Instance.Play(comp_effect_id);
			EffectManager.Instance.Play(effect_id_charge_attack_loop_blade);
			EffectManager.Instance.Play(effect_id_charge_attack_loop_hand);
		}

		/// <summary>
		/// チャージアタックLoop中エフェクトの削除
		/// </summary>
		void remove_charge_attack_loop_effect(ref int _check_id)
		{
			// The ref parameter lets the caller's field itself be set to -1.
			if(_check_id < 0) { return; }

			EffectManager.Instance.Remove(_check_id);
			_check_id = -1;
		}
	}
}
